using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Text;
using System.Runtime.InteropServices;
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;

namespace RcAudio
{
    /// <summary>
    /// This class is called from start to end we will need the length from wmv to calculate the time for burning images
    /// So make sure that we have this information
    /// </summary>
    public class TrackInfoItem
    {

        private String _Length;         // Length "00:00"
        private String _Performer;      // Artist
        private String _Composer;       // Composer
        private String _Artist;         // Artist
        private String _PreGap;         // Pregap
        private String _ISRC;           // ISRC
        private String _SourceFilePath; // Source Path
        private BitmapSource _SmallIcon; // Appication icon
        private Boolean _IsDirectory;   // Is directory
        private DateTime _WriteDateTime; // Last write date/time
        private String _FileSizeString;  // File size
        private String _MediaPath;       // Media path

        //This member was added for enabling secondary sort for columns.
        private String _File;

        private ITrackPx _track;
        
        //We are using these constants for calculation
        public const int HUNDRED_NANO_SEC_PER_SEC = 10000000;
        public const int SECONDS_PER_HOUR = 3600;
        public const int SECONDS_PER_MIN = 60;
        public const int MINUTES_PER_HOUR = 60;


        //Files we added in programm

        public TrackInfoItem(ITrackPx track)
        {
            _Init();
            _track = track;
        }

        public TrackInfoItem(String strDirectory)
        {
            _Init();

            _IsDirectory    = true;
            _SourceFilePath = strDirectory;
        }

        /// <summary>
        /// initialize all variables for CD-Text properties
        /// </summary>
        public TrackInfoItem()
        {
            _Init();
        }



        public string DisplayName
        {
            get
            {
                if (_track != null)
                {
                    // An empty title falls back to the file name without its folder and extension;
                    // a name with no dot is shown whole.
                    if (_track.title.Length > 0)
                    {
                        return _track.title;
                    }

                    String fileName = _track.FilePath.Substring(_track.FilePath.LastIndexOf(@"\") + 1);
                    int dotIndex = fileName.LastIndexOf(".");
                    return (dotIndex >= 0) ? fileName.Substring(0, dotIndex) : fileName;
                }
                else if (_IsDirectory)
                {
                    return _SourceFilePath.Substring(_SourceFilePath.LastIndexOf(@"\") + 1);
                }

                // Items built with neither a track nor a directory show their MediaPath, which
                // stays null until it is set.
                return _MediaPath;
            }
        }

        /// <summary>
        /// This is our length we realy need to calcualte it after imported
        /// </summary> length "hh:mm:ss"
        public String Length
        {
            get
            {
                // Computed once from the track and cached; a value set through the setter wins.
                // Needs a track, so items without one must have Length set before it is read.
                if (_Length == null)
                    _Length = AudioHelper.FormatTime(_track.Length);
                return _Length;
            }
            set { _Length = value; }
        }

        /// <summary>
        /// CD Text Performer or Artist
        /// </summary>
        public String Performer
        {
            get
            {
                // The first read caches the track's artist; later changes on the track are not
                // picked up.
                if (_Performer == null)
                    _Performer = _track.artist;
                return _Performer;
            }
            set { _Performer = value; }
        }

        /// <summary>
        /// CD Text Composer
        /// </summary>
        public String Composer
        {
            get
            {
                if (_Composer == null)
                    _Composer = _track.composer;
                return _Composer;
            }
            set { _Composer = value; }
        }

        /// <summary>
        /// Artist
        /// </summary>
        public String Artist
        {
            get
            {
                // Reads the same track field as Performer but keeps its own cache and has no
                // setter, so editing Performer does not change Artist.
                if (_Artist == null)
                    _Artist = _track.artist;
                return _Artist;
            }
        }

        /// <summary>
        /// Pregap of a Track
        /// </summary>
        public String PreGap
        {
            get
            {
                if (_PreGap == null)
                {
                    // The track stores the pregap in sectors; the text shown is the value in
                    // seconds from DiscTaskHelper.SectorsToSeconds.
                    _PreGap = String.Format("{0}", DiscTaskHelper.SectorsToSeconds(_track.Pregap));
                }
                return _PreGap;
            }
            set { _PreGap = value; }
        }

        /// <summary>
        /// ISRC-Code
        /// </summary> ISRC
        public String ISRC
        {
            get
            {
                if (_ISRC == null)
                {
                    StringBuilder _strISRC = new StringBuilder();
                    // A null ISRC on the track becomes an empty string, so once computed this
                    // property never returns null unless null is set.
                    if (_track.ISRC != null)
                    {
                        _strISRC.Append(_track.ISRC);
                    }
                    else
                    {
                        _strISRC.Append("");
                    }
                    _ISRC = _strISRC.ToString();
                }

                return _ISRC;
            }
            set { _ISRC = value; }
        }

        /// <summary>
        /// path of this file
        /// </summary>
        public String SourceFilePath
        {
            get
            {
                // Directory items already hold their path from the constructor, so only track
                // items reach the track here.
                if (_SourceFilePath == null)
                {
                    _SourceFilePath = _track.FilePath;
                }

                return _SourceFilePath;
            }
            set { _SourceFilePath = value; }
        }

        /// <summary>
        /// Date and Time of las write access
        /// </summary>
        public DateTime WriteDateTime
        {
            get { return _WriteDateTime; }
            set { _WriteDateTime = value; }
        }

        /// <summary>
        /// path of this file
        /// </summary>
        public String MediaPath
        {
            get { return _MediaPath; }
            set { _MediaPath = value; }
        }

        /// <summary>
        /// So, File Size
        /// </summary>
        public String Size
        {
            get
            {
                return _FileSizeString;
            }
            set { _FileSizeString = value; }
        }


        [StructLayout(LayoutKind.Sequential)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            /// <summary>
            /// The fixed sizes must match the native structure; Marshal.SizeOf below passes this
            /// layout's size as cbFileInfo.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public String szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public String szTypeName;
        };

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes,
           ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        //This File Information Flag charm's the call with the Mask for the Application Icon
        private enum SHGFI : int
        {
            /// <summary>get icon</summary>
            Icon = 0x000000100,
            /// <summary>get display name</summary>
            DisplayName = 0x000000200,
            /// <summary>get type name</summary>
            TypeName = 0x000000400,
            /// <summary>get attributes</summary>
            Attributes = 0x000000800,
            /// <summary>get icon location</summary>
            IconLocation = 0x000001000,
            /// <summary>return exe type</summary>
            ExeType = 0x000002000,
            /// <summary>get system icon index</summary>
            SysIconIndex = 0x000004000,
            /// <summary>put a link overlay on icon</summary>
            LinkOverlay = 0x000008000,
            /// <summary>show icon in selected state</summary>
            Selected = 0x000010000,
            /// <summary>get only specified attributes</summary>
            Attr_Specified = 0x000020000,
            /// <summary>get large icon</summary>
            LargeIcon = 0x000000000,
            /// <summary>get small icon</summary>
            SmallIcon = 0x000000001,
            /// <summary>get open icon</summary>
            OpenIcon = 0x000000002,
            /// <summary>get shell size icon</summary>
            ShellIconSize = 0x000000004,
            /// <summary>pszPath is a pidl</summary>
            PIDL = 0x000000008,
            /// <summary>use passed dwFileAttribute</summary>
            UseFileAttributes = 0x000000010,
            /// <summary>apply the appropriate overlays</summary>
            AddOverlays = 0x000000020,
            /// <summary>Get the index of the overlay in the upper 8 bits of the iIcon</summary>
            OverlayIndex = 0x000000040,
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            [MarshalAs(UnmanagedType.U2)]
            public short Year;
            [MarshalAs(UnmanagedType.U2)]
            public short Month;
            [MarshalAs(UnmanagedType.U2)]
            public short DayOfWeek;
            [MarshalAs(UnmanagedType.U2)]
            public short Day;
            [MarshalAs(UnmanagedType.U2)]
            public short Hour;
            [MarshalAs(UnmanagedType.U2)]
            public short Minute;
            [MarshalAs(UnmanagedType.U2)]
            public short Second;
            [MarshalAs(UnmanagedType.U2)]
            public short Milliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool FileTimeToSystemTime(
            [In] ref System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime, out SYSTEMTIME lpSystemTime);

        [DllImport("kernel32.dll")]
        static extern bool FileTimeToLocalFileTime(
            [In] ref System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime,
            out System.Runtime.InteropServices.ComTypes.FILETIME lpLocalFileTime);

        [DllImport("user32.dll")]
        public static extern Boolean DestroyIcon(IntPtr hIcon);

        public BitmapSource SmallIcon
        {
            get
            {
                // The icon is fetched once per item and cached; a failed lookup leaves it null and
                // is retried on the next read.
                if (_SmallIcon == null && SourceFilePath != null)
                {
                    BitmapSizeOptions bmSizeOptions = BitmapSizeOptions.FromWidthAndHeight(16, 16);

                    SHFILEINFO fileInfo = new SHFILEINFO();
                    // With SHGFI.Icon the return value is only tested for zero (failure); the icon
                    // handle itself comes back in fileInfo.hIcon.
                    IntPtr hImageList = SHGetFileInfo(SourceFilePath,
                                                      0,
                                                      ref fileInfo,
                                                      (uint)Marshal.SizeOf(fileInfo),
                                                      (uint)(SHGFI.Icon | SHGFI.SmallIcon));

                    if (hImageList != IntPtr.Zero)
                    {
                        if (fileInfo.hIcon != IntPtr.Zero)
                        {
                            _SmallIcon = Imaging.CreateBitmapSourceFromHIcon(
                                fileInfo.hIcon,
                                new Int32Rect(0, 0, 16, 16),
                                bmSizeOptions
                            );
                            // The handle is owned by the caller once SHGetFileInfo returns it; the
                            // bitmap already holds a copy, so it is released right away to avoid
                            // leaking a GDI handle per item.
                            DestroyIcon(fileInfo.hIcon);
                        }
                    }
                }
                return _SmallIcon;
            }
            set { _SmallIcon = value; }
        }
        public Boolean IsDirectory
        {
            get { return _IsDirectory; }
        }

        //This property was added for enabling secondary sort for columns.
        public String File
        {
            get { return _File; }
            set { _File = value; }
        }


        public String FilePath
        {
            get
            {
                // Unlike SourceFilePath this does not cache, so it follows the track's current
                // path.
                return (_track != null) ? _track.FilePath : _SourceFilePath;
            }
        }

        public ITrackPx Track
        {
            get { return _track; }
        }
        private void _Init()
        {
            _IsDirectory = false;
            _track       = null;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
