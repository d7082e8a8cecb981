/*
 * Provides one shared logger that echoes each message to Trace, to registered callbacks and, while
 * enabled, to a text file. The file is recreated each time logging is switched on. Begin and End
 * record tick counts that WriteWithTime reports as elapsed milliseconds.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ShareAPI
{
    public class LogHelper
    {
        public delegate void LogCallback(String log);
        bool m_IsEnabled;
        private static LogHelper m_log = new LogHelper();

        private LogCallback m_Callback = null;
        public void SetLogCallback(LogCallback callback)
        {
            // Callbacks are combined with +=, so registering the same one twice calls it twice per
            // message, and there is no way to remove one.
            m_Callback += callback;
        }

        public static LogHelper Inst()
        {
            return m_log;
        }

        int BeginTime;
        int EndTime;
        private FileStream m_file = null;
        private StreamWriter m_write = null;
        private LogHelper()
        {
        }
        /// <summary>
        /// Closes the writer and the file if the instance is finalized while logging is still on.
        /// </summary>
        ~LogHelper()
        {
            Save();
        }

        public void EnableLog(bool enable)
        {
            // Acting only on a change keeps a repeated EnableLog(true) from truncating the file
            // again.
            if(m_IsEnabled != enable)
            {
                m_IsEnabled = enable;
                if (m_IsEnabled)
                    Load();
                else
                    Save();
            }
        }

        private void Load()
        {
            // Closes any writer left open before the file is recreated; FileMode.Create empties an
            // existing log.
            Save();
            string file = "C:\\Log_ValletraShareOnline_YouTube.txt";
            try
            {
                m_file = new FileStream(file, FileMode.Create);
            }
            catch (Exception)
            {
                // If the file cannot be opened, m_write stays null and messages still reach Trace
                // and the callbacks.
                if (m_file != null)
                {
                    m_file.Close();
                }
                m_file = null;
            }
            if (m_file != null)
            {
                m_write = new StreamWriter(m_file);
            }
        }

        private void Save()
        {
            try
            {
                if (m_write != null)
                {
                    // Closing the writer flushes its buffered text to the file.
                    m_write.Close();
                    m_write = null;
                }
            }
            catch { }

            try
            {
                if (m_file != null)
                {
                    m_file.Close();
                    m_file = null;
                }
            }
            catch { }
        }

        public void Begin()
        {
            BeginTime = System.Environment.TickCount;
        }
        public void End()
        {
            EndTime = System.Environment.TickCount;
        }

        public void Write(string str)
        {
            if (String.IsNullOrEmpty(str))
                return;

            Trace.Write(str);
            if(m_Callback != null)
                m_Callback(str);

            if(m_write != null)
                m_write.Write(str + "\n");
        }

        public void WriteLine(string str)
        {
            if (String.IsNullOrEmpty(str))
                return;

            Trace.WriteLine(str);
            if (m_Callback != null)
                m_Callback(str);

            // A "\n" is added before WriteLine adds its own line ending, so each entry is followed
            // by a blank line.
            if (m_write != null)
                m_write.WriteLine(str + "\n");
        }

        public void WriteWithTime(string str)
        {
            if (String.IsNullOrEmpty(str))
                return;
            
            // Uses whichever Begin and End ran last: Begin at tick 1000 and End at 1250 append "
            // Spend Time:\t250ms". Without an End after the latest Begin, the figure comes from an
            // earlier interval or is negative.
            str += " Spend Time:\t" + (EndTime - BeginTime).ToString() + "ms\n";
            Trace.Write(str);

            if (m_Callback != null)
                m_Callback(str);

            if (m_write != null)
                m_write.WriteLine(str);
        }
    }
}
