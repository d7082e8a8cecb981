// Stand-in for RxCommonUI's Valletra.WPF.Windows.Interop: the Win32 calls the program and RcAudio
// make (user32, kernel32, shell32), the folder picker, the structures they pass, and the splash
// screen shown before WPF starts.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using Forms = System.Windows.Forms;

namespace Valletra.WPF.Windows.Interop
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        public ushort Year;
        public ushort Month;
        public ushort DayOfWeek;
        public ushort Day;
        public ushort Hour;
        public ushort Minute;
        public ushort Second;
        public ushort Milliseconds;
    }

    public static class Win32
    {
        [Flags]
        public enum EXECUTION_STATE : uint
        {
            ES_CONTINUOUS = 0x80000000
        }

        [Flags]
        public enum SHGFI : uint
        {
            SMALLICON = 0x000000001,
            ICON = 0x000000100
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("kernel32.dll")]
        public static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern uint GetWindowsDirectory(StringBuilder lpBuffer, uint uSize);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern nint SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FileTimeToLocalFileTime(ref FILETIME lpFileTime, ref FILETIME lpLocalFileTime);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FileTimeToSystemTime(ref FILETIME lpFileTime, ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// Lets the user pick a folder. Returns its path, or null when the user cancels;
        /// displayName gets the folder's own name.
        /// </summary>
        public static string SelectFolder(string description, out string displayName, Window owner)
        {
            displayName = null;
            using (Forms.FolderBrowserDialog dlg = new Forms.FolderBrowserDialog())
            {
                dlg.Description = description;
                Forms.DialogResult result = owner == null
                    ? dlg.ShowDialog()
                    : dlg.ShowDialog(new OwnerHandle(new WindowInteropHelper(owner).Handle));
                if (result != Forms.DialogResult.OK || string.IsNullOrEmpty(dlg.SelectedPath))
                {
                    return null;
                }
                string name = Path.GetFileName(dlg.SelectedPath.TrimEnd(Path.DirectorySeparatorChar));
                displayName = string.IsNullOrEmpty(name) ? dlg.SelectedPath : name;
                return dlg.SelectedPath;
            }
        }

        private class OwnerHandle : Forms.IWin32Window
        {
            private readonly IntPtr _Handle;

            public OwnerHandle(IntPtr handle)
            {
                _Handle = handle;
            }

            public IntPtr Handle
            {
                get { return _Handle; }
            }
        }
    }

    /// <summary>
    /// A plain borderless window with the program's name, shown from Main before the WPF
    /// application is built and closed once the program's own splash is up. It lives on the
    /// calling thread, whose message loop keeps it painted.
    /// </summary>
    public class UnmanagedSplashScreen
    {
        private Forms.Form _Form;

        public UnmanagedSplashScreen()
        {
        }

        public void Open()
        {
            if (_Form != null)
            {
                return;
            }
            Assembly entry = Assembly.GetEntryAssembly();
            Forms.Label label = new Forms.Label();
            label.Dock = Forms.DockStyle.Fill;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label.Font = new System.Drawing.Font(System.Drawing.SystemFonts.MessageBoxFont.FontFamily, 20f);
            label.Text = entry != null ? entry.GetName().Name : string.Empty;

            _Form = new Forms.Form();
            _Form.FormBorderStyle = Forms.FormBorderStyle.None;
            _Form.StartPosition = Forms.FormStartPosition.CenterScreen;
            _Form.ShowInTaskbar = false;
            _Form.TopMost = true;
            _Form.Size = new System.Drawing.Size(400, 150);
            _Form.Controls.Add(label);
            _Form.Show();
            _Form.Refresh();
        }

        public void Close()
        {
            if (_Form != null)
            {
                _Form.Close();
                _Form.Dispose();
                _Form = null;
            }
        }
    }
}
