// Stand-in for RxCommonUI's Valletra.WPF.Utils.Help: opens the compiled help (.chm, "file.chm::/topic"
// form, through the Windows help viewer hh.exe) and the tutorial pages that sit with the program.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Valletra.WPF.Utils
{
    public static class Help
    {
        /// <summary>The program's main help file, opened when no file is named.</summary>
        private const string MainHelpFile = "RC_Online_Help.chm";
        private const string TopicSeparator = "::/";

        /// <summary>
        /// Help files are looked for in the Help folder beside the program, then beside the
        /// program itself.
        /// </summary>
        private static readonly string[] HelpFolders =
        {
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help"),
            AppDomain.CurrentDomain.BaseDirectory
        };

        private static readonly string TutorialFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tutorials");

        public static bool LaunchHelp()
        {
            return LaunchHelp(MainHelpFile);
        }

        /// <summary>
        /// Opens "file.chm" or "file.chm::/topic.html" (an empty file part means the main help
        /// file). Returns false when the file is not there or the viewer cannot be started.
        /// </summary>
        public static bool LaunchHelp(string helpPath)
        {
            string file = helpPath ?? string.Empty;
            string topic = string.Empty;
            int separator = file.IndexOf(TopicSeparator, StringComparison.Ordinal);
            if (separator >= 0)
            {
                topic = file.Substring(separator + TopicSeparator.Length);
                file = file.Substring(0, separator);
            }
            if (file.Length == 0)
            {
                file = MainHelpFile;
            }

            foreach (string folder in HelpFolders)
            {
                string path = Path.Combine(folder, file);
                if (File.Exists(path))
                {
                    string target = topic.Length == 0 ? path : "ms-its:" + path + TopicSeparator + topic;
                    return Start("hh.exe", "\"" + target + "\"");
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the tutorials folder.
        /// </summary>
        public static bool LaunchTutorial()
        {
            return Directory.Exists(TutorialFolder) && Start(TutorialFolder, null);
        }

        /// <summary>
        /// Opens one tutorial page from the tutorials folder in the default browser.
        /// </summary>
        public static bool LaunchTutorial(string page)
        {
            string path = Path.Combine(TutorialFolder, page);
            return File.Exists(path) && Start(path, null);
        }

        private static bool Start(string fileName, string arguments)
        {
            try
            {
                Process.Start(new ProcessStartInfo(fileName, arguments ?? string.Empty) { UseShellExecute = true });
                return true;
            }
            catch (Win32Exception)
            {
                return false;
            }
        }
    }
}
