/*
 * Sends trace text to a separate viewer window by passing a fixed-layout message through
 * WM_COPYDATA. The public Error, Critical and Info methods choose a level and pass control to
 * TraceFormat, which looks up the viewer window, builds the message text and may append user and
 * machine lines. TraceSend then packs level, component name and text into an unmanaged buffer,
 * sends it and frees it. The only shared state is the static component name. Calling
 * SetComponentName before the first trace sets it; otherwise the first send derives it from a
 * module name and keeps it.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Framework.UTrace
{
    /// <summary>
    /// Values are bit flags combined with |. In the trace path only the User and Machine bits
    /// change the text sent.
    /// </summary>
    public enum ETraceInfo
    {
        eTraceInfoNone              = 0x00000000, // dec 0
        eTraceInfoUser              = 0x00000001, // dec    1    0001
        eTraceInfoMachine           = 0x00000002, // dec    2    0002
        eTraceInfoLine              = 0x00000004, // dec    4    0004
        eTraceInfoFile              = 0x00000008, // dec    8    0008
        eTraceInfoMethod            = 0x00000020, // dec   32    0020
        eTraceInfoLineFile          = eTraceInfoLine | eTraceInfoFile, // 12
        eTraceInfoMethodLineFile    = eTraceInfoMethod | eTraceInfoLineFile, // 44
    }

    public class TraceOut
    {
        /// <summary>
        /// With WM_COPYDATA, another process's window receives a block of bytes that the system
        /// copies on its behalf. The lParam points to a COPYDATASTRUCT describing that block.
        /// </summary>
        const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// The level crosses to the viewer as the enum's integer value: eTraceOff 0, eTraceError 1,
        /// eTraceCritical 2, eTraceSimple 3. Reordering members changes what the viewer sees.
        /// </summary>
        public enum ETraceLevel
        {
            eTraceOff,
            eTraceError,
            eTraceCritical,
            eTraceSimple,
        }

        // Send WM_COPYDATA.
        [DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        static extern IntPtr FindWindow(
            [MarshalAs(UnmanagedType.LPTStr)] string lpClassName,      // class name
            [MarshalAs(UnmanagedType.LPTStr)] string lpWindowName);    // window name

        [DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        static extern int SendMessage(
            IntPtr hwnd,
            int wMsg,
            int wParam,
           [In] ref COPYDATASTRUCT lParam);

        /// <summary>
        /// Matches the Win32 COPYDATASTRUCT field order. dwData is a caller value (here the
        /// signature), cbData is the byte count and lpData points to the bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        struct UTraceSecrets
        {
            public const int iSignature                 = 0x55543130;
            public const int iSizeTraceComponentName    = 64;
            public const int iSizeTraceMessage          = 1024;
            public const string strTraceWindowClassName = "Cyrofen Corporation::Trace::1.0";
            public const int lTraceMessageVersion       = (0x00000001<<16)|0x00000001;
            public const int lMessageSignature          = 0x08141994;
        }

        /// <summary>
        /// The layout is fixed for the receiver: 12 header bytes, then 64 ANSI bytes of component
        /// name at offsets 12 to 75, then 1024 bytes of message from offset 76. That makes 1100
        /// bytes in all. ByValTStr keeps at most SizeConst minus one characters plus a terminator.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        struct UTraceMessage
        {
            [FieldOffset( 0)] int m_iSize;
            [FieldOffset( 4)] int m_iSignature;
            [FieldOffset( 8)] int m_eTraceLevel;
            [FieldOffset(12), MarshalAs(UnmanagedType.ByValTStr, SizeConst=UTraceSecrets.iSizeTraceComponentName)]
            string m_straComponent;
            [FieldOffset(76), MarshalAs(UnmanagedType.ByValTStr, SizeConst=UTraceSecrets.iSizeTraceMessage)]
            string m_straMessage;

            public UTraceMessage(ETraceLevel level, string component, string message)
            {
                m_straComponent = component;
                m_straMessage   = message;
                // Byte count sent to the viewer: the 12-byte header, the 64-byte component field,
                // the message characters that fit in the message field and one terminator. For
                // example, the message "abc" gives 12 + 64 + 3 + 1 = 80 bytes.
                m_iSize         = 12 + UTraceSecrets.iSizeTraceComponentName + Math.Min(message.Length, UTraceSecrets.iSizeTraceMessage - 1) + 1;
                m_iSignature    = UTraceSecrets.iSignature;
                m_eTraceLevel   = (int) level;
            }

            public int GetSize() { return m_iSize; }
            public int GetSignature() { return m_iSignature; }
        }


        /// <summary>
        /// An empty string means no name has been chosen yet. TraceSend then fills it in once and
        /// every later message reuses it.
        /// </summary>
        static string   m_strComponentName = "";


        public static void SetComponentName(string strComponentName)
        {
            m_strComponentName = strComponentName;
        }


        /// <summary>
        /// The Error, Critical and Info overloads differ only in the level they pass. The ones
        /// without an ETraceInfo argument pass eTraceInfoMethodLineFile, which TraceFormat's switch
        /// leaves without any appended lines.
        /// </summary>
        public static void Error(string format, params Object[] arg)
        {
            TraceFormat(ETraceLevel.eTraceError, ETraceInfo.eTraceInfoMethodLineFile, format, arg);
        }

        public static void Error(Exception ex) 
        {
            TraceFormat(ETraceLevel.eTraceError, ETraceInfo.eTraceInfoMethodLineFile, ex);
        }

        public static void Error(ETraceInfo eLogInfo, string format, params Object[] arg)
        {
            TraceFormat(ETraceLevel.eTraceError, eLogInfo, format, arg);
        }

        public static void Error(ETraceInfo eLogInfo, Exception ex) 
        {
            TraceFormat(ETraceLevel.eTraceError, eLogInfo, ex);
        }

        public static void Critical(string format, params Object[] arg)
        {
            TraceFormat(ETraceLevel.eTraceCritical, ETraceInfo.eTraceInfoMethodLineFile, format, arg);
        }

        public static void Critical(Exception ex) 
        {
            TraceFormat(ETraceLevel.eTraceCritical, ETraceInfo.eTraceInfoMethodLineFile, ex);
        }

        public static void Critical(ETraceInfo eLogInfo, string format, params Object[] arg)
        {
            TraceFormat(ETraceLevel.eTraceCritical, eLogInfo, format, arg);
        }

        public static void Critical(ETraceInfo eLogInfo, Exception ex) 
        {
            TraceFormat(ETraceLevel.eTraceCritical, eLogInfo, ex);
        }

        public static void Info(string format, params Object[] arg)
        {
            TraceFormat(ETraceLevel.eTraceSimple, ETraceInfo.eTraceInfoMethodLineFile, format, arg);
        }

        public static void Info(Exception ex) 
        {
            TraceFormat(ETraceLevel.eTraceSimple, ETraceInfo.eTraceInfoMethodLineFile, ex);
        }

        public static void Info(ETraceInfo eLogInfo, string format, params Object[] arg)
        {
            TraceFormat(ETraceLevel.eTraceSimple, eLogInfo, format, arg);
        }

        public static void Info(ETraceInfo eLogInfo, Exception ex) 
        {
            TraceFormat(ETraceLevel.eTraceSimple, eLogInfo, ex);
        }

        /// <summary>
        /// The window lookup comes first, so when no viewer is running the call returns before
        /// String.Format runs. Format errors are therefore not raised then.
        /// </summary>
        static void TraceFormat(ETraceLevel eLevel, ETraceInfo eInfo, string format, params Object[] arg)
        {
            IntPtr hTraceApp = FindTraceApplication();
            if(hTraceApp == System.IntPtr.Zero)
                return;

            string   strMessage = String.Format(format, arg);
            // None and MethodLineFile leave the text unchanged, and every other value goes to
            // AttachMiscTraceInfo. For example, User|Machine (3) appends both lines, while
            // LineFile (12) appends nothing because neither bit is set.
            switch(eInfo)
            {
                case (ETraceInfo.eTraceInfoNone):
                    break;
                case (ETraceInfo.eTraceInfoMethodLineFile):     // set to default trace info
                    break;
                default:                                        // otherwise dont' look any farther than user/machine info
                    AttachMiscTraceInfo(ref strMessage, eInfo);
                    break;
            }
            TraceSend(hTraceApp, eLevel, strMessage);
        }


        /// <summary>
        /// Each bit is tested on its own, with the user line added before the machine line. For
        /// user "ann" the text "x" becomes "x\n\t User: ann".
        /// </summary>
        static void AttachMiscTraceInfo(ref string strMessage, ETraceInfo eInfo)
        {
            if ((eInfo & ETraceInfo.eTraceInfoUser) == ETraceInfo.eTraceInfoUser)
                strMessage +=(String.Format("\n\t User: {0}", Environment.UserName));
            if ((eInfo & ETraceInfo.eTraceInfoMachine) == ETraceInfo.eTraceInfoMachine)
                strMessage +=(String.Format("\n\t Machine: {0}", Environment.MachineName));
        }

        static void AttachStackTraceInfo(ref string strMessage, ETraceInfo eInfo)
        {
            StackTrace st = new StackTrace();
            StackFrame sf = st.GetFrame(3);
            System.Reflection.MethodBase currentMethod = sf.GetMethod();

            if ((eInfo & ETraceInfo.eTraceInfoMethod) == ETraceInfo.eTraceInfoMethod)
                strMessage +=(String.Format("\n\t  Method: {0}::{1}", currentMethod.ReflectedType.Name, currentMethod.Name));
            if ((eInfo & ETraceInfo.eTraceInfoFile) == ETraceInfo.eTraceInfoFile)
                if (sf.GetFileName() != null)
                    strMessage +=(String.Format("\n\t File: {0}", sf.GetFileName()));
            if ((eInfo & ETraceInfo.eTraceInfoLine) == ETraceInfo.eTraceInfoLine)
                if (sf.GetFileLineNumber() > 0)
                    strMessage +=(String.Format("\n\t Line: {0}", sf.GetFileLineNumber()));
        }

        
        /// <summary>
        /// The exception overloads follow the same lookup, switch and send steps, using text built
        /// from the exception instead of a format string.
        /// </summary>
        static void TraceFormat(ETraceLevel eLevel, ETraceInfo eInfo, Exception ex)
        {
            IntPtr hTraceApp = FindTraceApplication();
            if(hTraceApp == System.IntPtr.Zero)
                return;

            // Message, Source and StackTrace are joined by spaces. A null Source or StackTrace
            // formats as an empty string.
            string   strMessage = String.Format("Exception: {0} {1} {2}", ex.Message, ex.Source, ex.StackTrace);
            switch(eInfo)
            {
                case (ETraceInfo.eTraceInfoNone):
                    break;
                case (ETraceInfo.eTraceInfoMethodLineFile): // set to default trace info
                    break;
                default:                                        // otherwise dont' look any farther than user/machine info
                    AttachMiscTraceInfo(ref strMessage, eInfo);
                    break;
            }
            TraceSend(hTraceApp, eLevel, strMessage);
        }

        static void TraceSend(IntPtr hTraceApp, ETraceLevel eLevel, string strMessage)
        {
            // Counting TraceSend as frame 0 and TraceFormat as frame 1, frame 2 is the public
            // Error, Critical or Info method. Its module's name becomes the component name for
            // this and all later messages.
            if (m_strComponentName.Length == 0)
            {
                StackTrace st = new StackTrace();
                StackFrame sf = st.GetFrame(2);
                System.Reflection.MethodBase currentMethod = sf.GetMethod();
                System.Reflection.Module currentModule = currentMethod.Module;
                m_strComponentName = currentModule.Name;
            }
            
            UTraceMessage message = new UTraceMessage(eLevel, m_strComponentName, strMessage);

            COPYDATASTRUCT cds;
            cds.lpData      = new System.IntPtr(0);
            cds.dwData      = new System.IntPtr(0);
            cds.cbData      = 0;
            
            // The buffer is sized for the whole 1100-byte structure, though cbData may announce
            // fewer bytes.
            cds.lpData = Marshal.AllocHGlobal(Marshal.SizeOf(message));
            try
            {
                // The system copies only cbData bytes. The viewer therefore receives the header,
                // the component field and the used part of the message field; "abc" sends 80 of
                // the 1100 bytes.
                cds.cbData = message.GetSize();
                cds.dwData = (IntPtr) message.GetSignature();
                Marshal.StructureToPtr(message, cds.lpData, true);

                // SendMessage does not return until the viewer has handled the message, so the
                // buffer can be released right after. The finally block also releases it if
                // packing or sending throws.
                SendMessage(hTraceApp, WM_COPYDATA, 0, ref cds);
            }
            finally
            {
                Marshal.FreeHGlobal(cds.lpData);
            }
        }

        /// <summary>
        /// FindWindow matches on the window class, and a null title accepts any title. The result
        /// is IntPtr.Zero when no such window exists. The lookup runs on every trace, so a viewer
        /// started later begins receiving messages.
        /// </summary>
        protected static IntPtr FindTraceApplication()
        {
            IntPtr hTraceApp = FindWindow(UTraceSecrets.strTraceWindowClassName, null);
            return hTraceApp;
        }

    }
}

namespace UTrace
{
    /// <summary>
    /// The same trace under the short name most callers write (UTrace.TraceOut, or TraceOut with
    /// "using UTrace;"); every member is inherited from Framework.UTrace.TraceOut.
    /// </summary>
    public class TraceOut : Framework.UTrace.TraceOut
    {
    }
}
