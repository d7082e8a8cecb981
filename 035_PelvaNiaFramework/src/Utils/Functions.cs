using System.IO;
using System.Reflection;

namespace PelvaNia.Framework.Utils
{
    /// <summary>
    /// Screen and window facts that guide pages size themselves by.
    /// </summary>
    public static class Functions
    {
        public delegate void MainWindowSizeChangedDelgate(double mainWindowHeight, double mainWindowWidth);

        /// <summary>
        /// Raised by MainWindowSizeChanged, which the main window calls on every size change.
        /// </summary>
        public static event MainWindowSizeChangedDelgate OnMainWindowSizeChanged;

        /// <summary>
        /// Height of the primary screen in pixels, the same measure the main window sizes itself by.
        /// </summary>
        public static double ScreenHeight
        {
            get { return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height; }
        }

        public static double ScreenWidth
        {
            get { return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width; }
        }

        /// <summary>
        /// The OfflineContent folder beside the program, which holds the pages shown in place of
        /// online content, named like "Home_RightTP.html".
        /// </summary>
        public static string GetOfflineContentPath()
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "OfflineContent");
        }

        public static void MainWindowSizeChanged(double mainWindowHeight, double mainWindowWidth)
        {
            if (OnMainWindowSizeChanged != null)
            {
                OnMainWindowSizeChanged(mainWindowHeight, mainWindowWidth);
            }
        }
    }
}
