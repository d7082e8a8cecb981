// Stand-in for the disc-burning engine's COM interop library (RCEngineLib): the engine, its
// drives, their discs and tracks. These machines have no recorder, so each drive is a virtual
// recorder named by a free drive letter whose disc content lives in a folder of its own
// (EnginePx.DiscRoot, one subfolder per drive letter).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace RCEngineLib
{
    public delegate void DriveEventHandler(DrivePx drive);

    public interface IEnginePx
    {
        DrivePx get_drive(int index);
    }

    public class EnginePx : IEnginePx
    {
        static readonly object s_lock = new object();
        static List<DrivePx> s_drives;
        static SynchronizationContext s_context;
        static DriveEventHandler s_newMedia, s_noMedia, s_reading;

        public EnginePx()
        {
            // Media events go to the thread that created the first engine, as a COM engine
            // created on the UI thread calls back on it.
            if (s_context == null)
            {
                s_context = SynchronizationContext.Current;
            }
        }

        /// <summary>
        /// The folder that holds one folder per drive, in place of the discs: the
        /// RCENGINE_DISC_ROOT environment variable, by default a folder under the temp folder.
        /// </summary>
        internal static string DiscRoot
        {
            get
            {
                return Environment.GetEnvironmentVariable("RCENGINE_DISC_ROOT")
                    ?? Path.Combine(Path.GetTempPath(), "RCEngineLib");
            }
        }

        /// <summary>One virtual recorder, holding a blank CD-RW, at the last letter no real drive uses.</summary>
        static List<DrivePx> Drives
        {
            get
            {
                lock (s_lock)
                {
                    if (s_drives == null)
                    {
                        s_drives = new List<DrivePx>();
                        for (char letter = 'Z'; letter >= 'D' && s_drives.Count == 0; letter--)
                        {
                            if (!Directory.Exists(letter + ":\\"))
                            {
                                s_drives.Add(new DrivePx(0, letter + ":\\"));
                            }
                        }
                    }
                    return s_drives;
                }
            }
        }

        public int DriveCount
        {
            get { return Drives.Count; }
        }

        public DrivePx get_drive(int index)
        {
            List<DrivePx> drives = Drives;
            return (index >= 0 && index < drives.Count) ? drives[index] : null;
        }

        /// <summary>The drive whose root ("Z:\" or "Z:") begins the given path.</summary>
        public DrivePx get_drive(string path)
        {
            return FindDrive(path);
        }

        public DrivePx this[int index]
        {
            get { return get_drive(index); }
        }

        public string WMADRMDllPath { get; set; }

        /// <summary>The capacity, in KB, that the engine assumes for a kind of disc.</summary>
        public long GetDefaultMediaSize(DefaultMediaSizeType type)
        {
            return DefaultSectors(type) * 2;
        }

        public event DriveEventHandler OnNewMedia
        {
            add { s_newMedia += value; }
            remove { s_newMedia -= value; }
        }

        public event DriveEventHandler OnNoMedia
        {
            add { s_noMedia += value; }
            remove { s_noMedia -= value; }
        }

        public event DriveEventHandler OnReading
        {
            add { s_reading += value; }
            remove { s_reading -= value; }
        }

        internal static DrivePx FindDrive(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                foreach (DrivePx drive in Drives)
                {
                    if (path.StartsWith(drive.Path.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                    {
                        return drive;
                    }
                }
            }
            return null;
        }

        internal static long DefaultSectors(DefaultMediaSizeType type)
        {
            switch (type)
            {
                case DefaultMediaSizeType.DefMediaDVDR_47: return 2295104;
                case DefaultMediaSizeType.DefMediaDVDDL_85: return 4173824;
                case DefaultMediaSizeType.DefMediaHDDVD_15G: return 7324218;
                case DefaultMediaSizeType.DefMediaBD_25G: return 12219392;
                default: return 333000; // 74 minutes of 75 sectors a second
            }
        }

        internal static void RaiseMedia(DrivePx drive, bool present)
        {
            DriveEventHandler handlers = present ? s_newMedia : s_noMedia;
            DriveEventHandler reading = present ? s_reading : null;
            Call(s_context, false, delegate
            {
                if (reading != null) reading(drive);
                if (handlers != null) handlers(drive);
            });
        }

        /// <summary>
        /// Calls event handlers on the given context (waiting for them when wait is set), or at once
        /// without one. As with a COM event source, a handler's exception does not reach the engine.
        /// </summary>
        internal static void Call(SynchronizationContext context, bool wait, Action handlers)
        {
            SendOrPostCallback call = delegate
            {
                try
                {
                    handlers();
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                }
            };
            if (context == null)
            {
                call(null);
            }
            else if (wait)
            {
                context.Send(call, null);
            }
            else
            {
                context.Post(call, null);
            }
        }
    }

    public class EnginePxClass : EnginePx
    {
    }

    public interface IDrivePx
    {
        int index { get; }
        string Path { get; }
        DiscPx get_Disc(DiscInfoType infoType);
    }

    /// <summary>
    /// A virtual recorder. It holds a disc whose content is the drive's folder; the
    /// tray can be opened and closed, and a running task makes the drive busy.
    /// </summary>
    public class DrivePx : IDrivePx
    {
        readonly object _lock = new object();
        DiscPx _disc;
        string _busyWith;

        internal DrivePx(int index, string path)
        {
            this.index = index;
            Path = path;
            SupportedMedia = (MediaPhysicalType)0xFFFFF;
            _disc = DiscPx.CreateBlank(MediaPhysicalType.mtCdRw);
        }

        public int index { get; private set; }

        /// <summary>The drive root, e.g. "Z:\".</summary>
        public string Path { get; private set; }

        public string Description
        {
            get { return "Virtual Recorder"; }
        }

        public string GetDescription(string language)
        {
            return string.Format("({0}) {1}", Path.TrimEnd('\\'), Description);
        }

        /// <summary>The folder that holds what is written on this drive's disc.</summary>
        internal string DiscFolder
        {
            get { return System.IO.Path.Combine(EnginePx.DiscRoot, Path.Substring(0, 1)); }
        }

        public MediaPhysicalType SupportedMedia { get; set; }

        public TrayStateType TrayState { get; private set; }

        /// <summary>False while a task is writing or reading; action then names what it does.</summary>
        public bool IsAvailable(out string action)
        {
            lock (_lock)
            {
                action = _busyWith ?? string.Empty;
                return _busyWith == null;
            }
        }

        /// <summary>The disc in the drive, or an invalid disc when the tray is open or empty.</summary>
        public DiscPx get_Disc(DiscInfoType infoType)
        {
            lock (_lock)
            {
                return (TrayState == TrayStateType.LoadableTrayStateType && _disc != null) ? _disc : new DiscPxClass();
            }
        }

        public DiscPx this[DiscInfoType infoType]
        {
            get { return get_Disc(infoType); }
        }

        /// <summary>Opens the tray; the disc stays in it but cannot be read. A busy drive keeps its tray shut.</summary>
        public void Eject(bool wait)
        {
            lock (_lock)
            {
                if (_busyWith != null || TrayState == TrayStateType.EjectableTrayStateType)
                {
                    return;
                }
                TrayState = TrayStateType.EjectableTrayStateType;
            }
            EnginePx.RaiseMedia(this, false);
        }

        /// <summary>Closes the tray, as a user does after putting a disc in.</summary>
        public void Close(bool wait)
        {
            lock (_lock)
            {
                if (TrayState == TrayStateType.LoadableTrayStateType)
                {
                    return;
                }
                TrayState = TrayStateType.LoadableTrayStateType;
            }
            if (_disc != null)
            {
                EnginePx.RaiseMedia(this, true);
            }
        }

        internal bool Reserve(string action)
        {
            lock (_lock)
            {
                if (_busyWith != null)
                {
                    return false;
                }
                _busyWith = action;
                return true;
            }
        }

        internal void Release()
        {
            lock (_lock)
            {
                _busyWith = null;
            }
        }

        /// <summary>The disc changed while it stayed in the drive (written or erased).</summary>
        internal void MediaChanged()
        {
            if (TrayState == TrayStateType.LoadableTrayStateType)
            {
                EnginePx.RaiseMedia(this, true);
            }
        }
    }

    public interface IDiscPx
    {
        bool Audio { get; }
        MediaLogicalType LogicalType { get; }
        int TrackCount { get; }
        TrackPx get_Track(int number);
        string title { get; }
        string artist { get; }
    }

    /// <summary>
    /// A disc: its kind (PhysicalType; none means no disc) and its state can be set. Sizes are
    /// in 2 KB sectors; audio tracks count 75 sectors a second.
    /// </summary>
    public class DiscPx : IDiscPx
    {
        const MediaPhysicalType CDs = MediaPhysicalType.mtCdRom | MediaPhysicalType.mtCdr | MediaPhysicalType.mtCdRw | MediaPhysicalType.CD_RWMedia_HS;
        const MediaPhysicalType DualLayer = MediaPhysicalType.mtDvdRomPpt | MediaPhysicalType.mtDvdRomOpt | MediaPhysicalType.mtDvdMr9 | MediaPhysicalType.mtDvdPr9;
        const MediaPhysicalType DVDs = DualLayer | MediaPhysicalType.mtDvdRom | MediaPhysicalType.mtDvdMr | MediaPhysicalType.mtDvdMrw
            | MediaPhysicalType.mtDvdPr | MediaPhysicalType.mtDvdPrw | MediaPhysicalType.mtDvdRam;
        const MediaPhysicalType HDs = MediaPhysicalType.mtHdDvdR | MediaPhysicalType.mtHdDvdRdl | MediaPhysicalType.mtHdDvdRom;
        const MediaPhysicalType BDs = MediaPhysicalType.mtBluRayR | MediaPhysicalType.mtBluRayRe | MediaPhysicalType.mtBlurayRom;
        const MediaPhysicalType Rewritable = MediaPhysicalType.mtCdRw | MediaPhysicalType.CD_RWMedia_HS | MediaPhysicalType.mtDvdMrw
            | MediaPhysicalType.mtDvdPrw | MediaPhysicalType.mtDvdRam | MediaPhysicalType.mtBluRayRe;

        MediaLogicalType? _logicalType;

        public DiscPx()
        {
            RWCompatible = true;
            title = artist = composer = titleJPN = artistJPN = composerJPN = VolumeLabel = string.Empty;
            Tracks = new List<TrackPx>();
        }

        /// <summary>A blank disc of the given kind with its full capacity free.</summary>
        public static DiscPx CreateBlank(MediaPhysicalType kind)
        {
            DiscPx disc = new DiscPxClass();
            disc.PhysicalType = kind;
            disc.Blank = true;
            disc.Erasable = (kind & Rewritable) != 0;
            disc.Free = disc.Capacity;
            return disc;
        }

        public MediaPhysicalType PhysicalType { get; set; }
        public bool Valid { get { return PhysicalType != MediaPhysicalType.NoMediaPhysical; } }
        public bool Blank { get; set; }
        public bool Erasable { get; set; }
        public bool RWCompatible { get; set; }
        public bool CD { get { return (PhysicalType & CDs) != 0; } }
        public bool DVD { get { return (PhysicalType & DVDs) != 0; } }
        public bool DVD9 { get { return (PhysicalType & DualLayer) != 0; } }
        public bool HD { get { return (PhysicalType & HDs) != 0; } }
        public bool BD { get { return (PhysicalType & BDs) != 0; } }

        /// <summary>Free and used sectors.</summary>
        public long Free { get; set; }
        public long Used { get; set; }
        public long FreeKB { get { return Free * 2; } }
        public long UsedKB { get { return Used * 2; } }
        public int UsedSeconds { get { return (int)(Used / 75); } }

        /// <summary>Sectors a blank disc of this kind holds.</summary>
        internal long Capacity
        {
            get
            {
                return EnginePx.DefaultSectors(BD ? DefaultMediaSizeType.DefMediaBD_25G : HD ? DefaultMediaSizeType.DefMediaHDDVD_15G
                    : DVD9 ? DefaultMediaSizeType.DefMediaDVDDL_85 : DVD ? DefaultMediaSizeType.DefMediaDVDR_47 : DefaultMediaSizeType.DefMediaCD74);
            }
        }

        public RecordType AtOnceType { get; set; }
        public string title { get; set; }
        public string artist { get; set; }
        public string VolumeLabel { get; set; }
        internal string composer { get; set; }
        internal string titleJPN { get; set; }
        internal string artistJPN { get; set; }
        internal string composerJPN { get; set; }

        public List<TrackPx> Tracks { get; private set; }
        public int TrackCount { get { return Tracks.Count; } }

        /// <summary>Track by number, counted from 1.</summary>
        public TrackPx get_Track(int number)
        {
            return (number >= 1 && number <= Tracks.Count) ? Tracks[number - 1] : null;
        }

        public bool Audio
        {
            get { return Tracks.Exists(t => t.TrackType == TrackType.trkAudio); }
        }

        /// <summary>Follows from the disc's state unless set.</summary>
        public MediaLogicalType LogicalType
        {
            get
            {
                if (_logicalType.HasValue) return _logicalType.Value;
                if (!Valid) return MediaLogicalType.mltNoDisc;
                if (Blank) return MediaLogicalType.mltBlankDisc;
                bool data = Tracks.Exists(t => t.TrackType != TrackType.trkAudio);
                if (Audio) return data ? MediaLogicalType.mltMixedMode : MediaLogicalType.mltAudio;
                return Free > 0 ? MediaLogicalType.mltAppendableDataDisc : MediaLogicalType.mltDataDisc;
            }
            set { _logicalType = value; }
        }

        public void GetCDText(out string title, out string performer, out string composer)
        {
            title = this.title; performer = artist; composer = this.composer;
        }

        public void GetCDTextJPN(out string title, out string performer, out string composer)
        {
            title = titleJPN; performer = artistJPN; composer = composerJPN;
        }

        /// <summary>Empties the disc: everything written is gone and the whole capacity is free.</summary>
        internal void Erase()
        {
            Free = Capacity;
            Used = 0;
            Blank = true;
            _logicalType = null;
            Tracks.Clear();
            title = artist = composer = titleJPN = artistJPN = composerJPN = VolumeLabel = string.Empty;
        }
    }

    public class DiscPxClass : DiscPx
    {
    }

    public interface ITrackPx
    {
        string title { get; }
        string artist { get; }
        string composer { get; }
        string genre { get; }
        int Length { get; }
        int Pregap { get; }
        string ISRC { get; }
        string FilePath { get; }
        TrackType TrackType { get; }
    }

    /// <summary>An audio track: its source file, length and pregap in sectors, and its CD-Text.</summary>
    public class TrackPx : ITrackPx
    {
        public TrackPx()
        {
            title = artist = composer = genre = titleJPN = artistJPN = composerJPN = ISRC = FilePath = string.Empty;
        }

        public string title { get; set; }
        public string artist { get; set; }
        public string composer { get; set; }
        public string genre { get; set; }
        internal string titleJPN { get; set; }
        internal string artistJPN { get; set; }
        internal string composerJPN { get; set; }
        public int Length { get; set; }
        public int Pregap { get; set; }
        public string ISRC { get; set; }
        public string FilePath { get; set; }
        public TrackType TrackType { get; set; }

        public void GetCDText(out string title, out string performer, out string composer)
        {
            title = this.title; performer = artist; composer = this.composer;
        }

        public void SetCDText(string title, string performer, string composer)
        {
            this.title = title ?? string.Empty; artist = performer ?? string.Empty; this.composer = composer ?? string.Empty;
        }

        public void GetCDTextJPN(out string title, out string performer, out string composer)
        {
            title = titleJPN; performer = artistJPN; composer = composerJPN;
        }

        public void SetCDTextJPN(string title, string performer, string composer)
        {
            titleJPN = title ?? string.Empty; artistJPN = performer ?? string.Empty; composerJPN = composer ?? string.Empty;
        }

        /// <summary>What is known of the track besides its CD-Text: the stand-in has no online
        /// lookup, so this is what was written with the track.</summary>
        public void GetLookupInfo(out string title, out string performer, out string genre, out string titleKatakana)
        {
            title = this.title; performer = artist; genre = this.genre; titleKatakana = titleJPN;
        }

        internal TrackPx Copy()
        {
            return (TrackPx)MemberwiseClone();
        }
    }

    public class TrackPxClass : TrackPx
    {
    }
}
