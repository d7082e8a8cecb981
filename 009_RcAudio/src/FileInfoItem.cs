/*
 * Wraps an engine file record for display in a file browser. It turns the split write time and
 * size into a local DateTime and a formatted size string, and it treats any media path ending in a
 * backslash as a directory. Display name and small icon are derived lazily on first read. A static
 * constructor loads two shared 16×16 icons once: a folder icon taken from the Windows directory
 * through the shell, and a packaged file image. These serve as fallbacks for entries without a
 * source path. Shell icon handles are turned into bitmaps and then destroyed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using RcAudio;
using Valletra.WPF.Windows.Interop;
using Win32 = Valletra.WPF.Windows.Interop.Win32;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using FileAttributeType = RCEngineLib.FileAttributeType;
using Rectangle = System.Windows.Rect;
using PelvaNia.Framework;
using Valletra.RCPlugin.RcBurnSupport;
using System.Runtime.CompilerServices;

namespace RcAudio
{
    /// <summary>
    /// A file object containing icon and name information used in
    /// the FileBrowseWidget
    /// </summary>
    public class FileInfoItem
    {
        /// <summary>
        /// Null until DisplayName is first read or set.
        /// </summary>
        private string _DisplayName;
        private string _SourceFilePath;
        /// <summary>
        /// Cached icon; it stays null when no icon is found.
        /// </summary>
        private BitmapSource _SmallIcon;
        private bool _IsDirectory;
        /// <summary>
        /// Keeps DateTime's default value when the time conversion fails.
        /// </summary>
        private DateTime _WriteDateTime;
        private long _FileSize;
        /// <summary>
        /// Null for directories.
        /// </summary>
        private string _FileSizeString;
        private string _MediaPath;
        private FileAttributeType _Attributes;

        /// <summary>
        /// Shared by every item; stays null if the static constructor fails to load it.
        /// </summary>
        private static BitmapSource _FolderIcon = null;
        private static BitmapSource _FileIcon = null;

        /// <summary>
        /// Destroys the HIcon passed in
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        #region Constructor

        /// <summary>
        /// Only run once for shell icons (Folder and File)
        /// </summary>
        static FileInfoItem()
        {
            // Errors are traced rather than thrown, because an exception from a static constructor
            // leaves the whole type unusable; on failure the icons simply stay null.
            try
            {
                if (_FolderIcon == null)
                {
                    BitmapSizeOptions sizeOptions = BitmapSizeOptions.FromWidthAndHeight(16, 16);
                    SHFILEINFO shinfo = new SHFILEINFO();

                    // 260 characters is the classic Windows path limit, which sizes the buffer for
                    // GetWindowsDirectory.
                    StringBuilder Path = new StringBuilder(260);

                    // Get the folder where windows is installed...
                    Win32.GetWindowsDirectory(Path, 260);

                    // Retrieve the handle to the icon.
                    if (Win32.SHGetFileInfo(Path.ToString(), 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), Win32.SHGFI.ICON | Win32.SHGFI.SMALLICON) != 0)
                    {

                        // Check the handle 
                        if (shinfo.hIcon != IntPtr.Zero)
                        {
                            // The shell's icon for the Windows folder serves as the generic folder
                            // icon.
                            _FolderIcon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                                    shinfo.hIcon,
                                                    new Int32Rect(0, 0, 16, 16),
                                                    sizeOptions);

                            // SHGetFileInfo leaves the icon handle to the caller, so it is
                            // destroyed once the bitmap has been built from it.
                            DestroyIcon(shinfo.hIcon);
                        }
                    }
                }

                if (_FileIcon == null)
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    // OnLoad decodes the image fully at EndInit, so the bitmap keeps no hold on
                    // the resource stream; decoding at 16×16 matches the folder icon.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.DecodePixelWidth = 16;
                    bi.DecodePixelHeight = 16;
                    bi.UriSource = new Uri("pack://application:,,,/RcAudio;component/Resources/Art/FileIcon.png");
                    bi.EndInit();

                    _FileIcon = bi;
                }
            }
            catch (Exception exc)
            {
                UTrace.TraceOut.Error(exc);
            }
        }

        public FileInfoItem(RCEngineLib.FileInfoPx info)
        {
            _MediaPath = info.MediaPath;
            // A trailing backslash marks a directory, so "Music\" is a directory while
            // "Music\a.mp3" is not.
            _IsDirectory = _MediaPath.EndsWith("\\");
            _SourceFilePath = info.SourcePath;
            _Attributes = info.Attributes;
            FILETIME fileTime;

            fileTime.dwHighDateTime = info.WriteTimeHi;
            fileTime.dwLowDateTime = info.WriteTimeLo;

            // The low part is cast to uint so that a value with its top bit set is not
            // sign-extended. For example, high 1 and low 0 give 4,294,967,296 bytes.
            _FileSize =
                (uint)info.FileSizeLo |
                ((long)info.FileSizeHi << 32);

            if (_IsDirectory)
            {
                _FileSizeString = null;
            }
            else
            {
                // Integer division truncates to whole kilobytes, so 1,536 bytes become 1.
                _FileSizeString = DiscTaskHelper.FormatKB(_FileSize / 1024, 2);
            }

             FILETIME localFileTime = new FILETIME();

             SYSTEMTIME sysTime = new SYSTEMTIME();

             // The stored UTC time is converted to local time and then split into calendar fields,
             // which drops the milliseconds. If either call fails, nothing is assigned.
             if (Win32.FileTimeToLocalFileTime(ref fileTime, ref localFileTime) &&
                 Win32.FileTimeToSystemTime(ref localFileTime, ref sysTime))
             {
                 _WriteDateTime = new DateTime(
                    sysTime.Year,
                    sysTime.Month,
                    sysTime.Day,
                    sysTime.Hour,
                    sysTime.Minute,
                    sysTime.Second);
             }
        }
        #endregion

        public void UseDefaultName()
        {
            string fullPath = _MediaPath;

            // The trailing backslash is stripped so GetFileName returns the folder name:
            // "C:\Music\" gives "Music".
            if (IsDirectory)
                fullPath = fullPath.Substring(0, fullPath.Length - 1);

            _DisplayName = System.IO.Path.GetFileName(fullPath);
        }

        #region DisplayName

        public string DisplayName
        {
            get
            {
                if (_DisplayName == null)
                {
                    UseDefaultName();
                }

                return _DisplayName;
            }
            set
            {
                // NOTE: Set method added so imports can
                // set the display name to a desired value
                _DisplayName = value;
            }
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return DisplayName;
        }
        #endregion

        #region SourceFilePath
        public string SourceFilePath
        {
            get
            {
                return _SourceFilePath;
            }
        }
        #endregion

        #region WriteDateTime
        public DateTime WriteDateTime
        {
            get
            {
                return _WriteDateTime;
            }
        }
        #endregion
        
        #region MediaPath
        public string MediaPath
        {
            get
            {
                return _MediaPath;
            }
        }
        #endregion

        #region SmallIcon
        public BitmapSource SmallIcon
        {
            get
            {
                // The lookup runs on first read rather than in the constructor. Only a found icon
                // is cached, so a null result is looked up again on the next read.
                if (_SmallIcon == null)
                {
                    // With a source path, the shell supplies the icon of that actual file.
                    if (!string.IsNullOrEmpty(_SourceFilePath))
                    {
                        BitmapSizeOptions sizeOptions = BitmapSizeOptions.FromWidthAndHeight(16, 16);
                        SHFILEINFO shinfo = new SHFILEINFO();

                        // Retrieve the handle to the icon.
                        if (Win32.SHGetFileInfo(_SourceFilePath, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), Win32.SHGFI.ICON | Win32.SHGFI.SMALLICON) != 0)
                        {
                            // Check the handle 
                            if (shinfo.hIcon != IntPtr.Zero)
                            {
                                _SmallIcon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                    shinfo.hIcon,
                                    new Int32Rect(0, 0, 16, 16),
                                    sizeOptions);

                                DestroyIcon(shinfo.hIcon);
                            }
                        }
                    }
                    else
                    {
                        // Without a source path, entries with the system attribute get the shared
                        // folder or file icon by kind. Entries carrying both volume attributes get
                        // the folder icon, and any other entry keeps no icon.
                        if ((Attributes & FileAttributeType.FA_SYSTEM) == FileAttributeType.FA_SYSTEM)
                        {
                            if (IsDirectory)
                            {
                                _SmallIcon = _FolderIcon;
                            }
                            else
                            {
                                _SmallIcon = _FileIcon;
                            }
                        }
                        else if ((Attributes & FileAttributeType.FA_VOLUME_LABEL) == FileAttributeType.FA_VOLUME_LABEL &&
                            (Attributes & FileAttributeType.FA_VOLUME_ID) == FileAttributeType.FA_VOLUME_ID)
                        {
                            _SmallIcon = _FolderIcon;
                        }
                    }
                }

                return _SmallIcon;
            }
        }
        #endregion

        #region SizeString
        public string SizeString
        {
            get
            {
                return _FileSizeString;
            }
        }
        #endregion

        #region IsDirectory
        public bool IsDirectory
        {
            get
            {
                return _IsDirectory;
            }
        }
        #endregion

        #region Attributes

        public FileAttributeType Attributes
        {
            get
            {
                return _Attributes;
            }
        }

        #endregion
        
    }
}
