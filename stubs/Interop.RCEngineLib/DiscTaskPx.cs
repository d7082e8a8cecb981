// Stand-in for the disc-burning engine's COM interop library (RCEngineLib): the task base with
// its events, progress and error objects, and the insert-media and erase tasks. A started task
// works on a thread of its own and calls its events on the thread that started it when that
// thread has a synchronization context (as the UI thread does), else on its own thread.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace RCEngineLib
{
    public delegate void TaskEventHandler();
    public delegate void TaskCheckMediaEventHandler(DrivePx drive, out bool cancel);
    public delegate void TaskInsertMediaEventHandler(DrivePx drive, NeedMediaType mediaType, out bool cancel);
    public delegate void TaskPreEndEventHandler(ProjectResultType result);
    public delegate void TaskProgressEventHandler(TaskProgressPx progress);
    public delegate void TaskErrorEventHandler(TaskErrorPx error);

    public class TaskProgressPx
    {
        public int Percent { get; set; }
        /// <summary>Sectors a second, now and as asked for.</summary>
        public int CurrentSpeed { get; set; }
        public int TargetSpeed { get; set; }
        /// <summary>Seconds left.</summary>
        public int TimeLeft { get; set; }
        public ProgressPhaseType Phase { get; set; }
        /// <summary>The file or track being written, counted from 1.</summary>
        public int CurrentFile { get; set; }
        /// <summary>Sectors done and in all.</summary>
        public long Current { get; set; }
        public long total { get; set; }
        public long CurrentKB { get { return Current * 2; } }
        public long TotalKB { get { return total * 2; } }
    }

    public class TaskErrorPx
    {
        public ProjectResultType Error { get; set; }
        /// <summary>SCSI sense data; the folder recorders report none.</summary>
        public int Sense { get; set; }
        public int ASC { get; set; }
        public int ASCQ { get; set; }
        public int Command { get; set; }
    }

    public abstract class DiscTaskPx
    {
        SynchronizationContext _context;
        Thread _thread;
        volatile bool _cancel;
        Stopwatch _clock = new Stopwatch();
        string _action;
        bool _reserved;

        protected DiscTaskPx(string action)
        {
            _action = action;
        }

        public DrivePx drive { get; set; }
        public bool EjectWhenDone { get; set; }
        /// <summary>Kept for the caller; a folder recorder's tray is never locked after a task.</summary>
        public bool UnlockWhenDone { get; set; }
        public StartDiscTaskType CurrentPhase { get; protected set; }

        public event TaskEventHandler OnStart;
        public event TaskCheckMediaEventHandler OnCheckMedia;
        public event TaskInsertMediaEventHandler OnInsertMedia;
        public event TaskProgressEventHandler OnProgress;
        public event TaskPreEndEventHandler OnPreEnd;
        public event TaskEventHandler OnComplete;
        public event TaskErrorEventHandler OnError;
        public event TaskEventHandler OnCancelled;
        public event TaskEventHandler OnEnd;

        /// <summary>
        /// Checks what can be checked at once and starts the work; the outcome comes through the
        /// events (OnPreEnd, then OnComplete, OnCancelled or OnError, then OnEnd).
        /// </summary>
        public ProjectResultType Start(StartDiscTaskType type)
        {
            if (drive == null)
            {
                return ProjectResultType.TE_NoDrive;
            }
            if (_thread != null)
            {
                return ProjectResultType.TE_BURN_IN_PROGRESS;
            }
            string busyWith;
            if (!drive.IsAvailable(out busyWith))
            {
                return ProjectResultType.TE_DRIVE_BUSY;
            }
            ProjectResultType result = Prepare();
            if (result != ProjectResultType.OK)
            {
                return result;
            }
            _context = SynchronizationContext.Current;
            _cancel = false;
            CurrentPhase = StartDiscTaskType.StartStartDiscTask;
            _thread = new Thread(Run);
            _thread.IsBackground = true;
            _thread.Start();
            return ProjectResultType.OK;
        }

        public void cancel()
        {
            _cancel = true;
        }

        protected bool Cancelled
        {
            get { return _cancel; }
        }

        /// <summary>Checks done before the task starts; OK lets it start.</summary>
        protected abstract ProjectResultType Prepare();

        /// <summary>The work, on the task's thread.</summary>
        protected abstract ProjectResultType Work();

        void Run()
        {
            ProjectResultType result;
            Raise(delegate { if (OnStart != null) OnStart(); });
            try
            {
                result = Work();
            }
            catch (IOException)
            {
                result = ProjectResultType.prrErrorWriteFaultBad;
            }
            catch (UnauthorizedAccessException)
            {
                result = ProjectResultType.prrErrorWriteFaultBad;
            }
            finally
            {
                if (_reserved)
                {
                    drive.Release();
                    _reserved = false;
                }
            }
            if (result == ProjectResultType.OK && EjectWhenDone)
            {
                drive.Eject(false);
            }
            _thread = null;
            Raise(delegate { if (OnPreEnd != null) OnPreEnd(result); });
            if (result == ProjectResultType.OK)
            {
                Raise(delegate { if (OnComplete != null) OnComplete(); });
            }
            else if (result == ProjectResultType.TE_USER_CANCEL)
            {
                Raise(delegate { if (OnCancelled != null) OnCancelled(); });
            }
            else
            {
                TaskErrorPx error = new TaskErrorPx();
                error.Error = result;
                Raise(delegate { if (OnError != null) OnError(error); });
            }
            Raise(delegate { if (OnEnd != null) OnEnd(); });
        }

        /// <summary>Calls an event where the task was started from.</summary>
        protected void Raise(Action call)
        {
            EnginePx.Call(_context, true, call);
        }

        /// <summary>
        /// Waits until the drive holds a disc that suits: what misses is asked for through
        /// OnInsertMedia, after which the tray is closed as the user does; a suiting disc is
        /// offered to OnCheckMedia. Returns OK, or TE_USER_CANCEL when the user gives up.
        /// </summary>
        protected ProjectResultType WaitForMedia(Func<DiscPx, NeedMediaType> missing)
        {
            while (!_cancel)
            {
                drive.Close(true);
                DiscPx disc = drive.get_Disc(DiscInfoType.DiscInfoCurrent);
                NeedMediaType need = missing(disc);
                bool cancel = true;
                if (need == 0)
                {
                    cancel = false;
                    Raise(delegate { if (OnCheckMedia != null) OnCheckMedia(drive, out cancel); });
                    return cancel ? ProjectResultType.TE_USER_CANCEL : ProjectResultType.OK;
                }
                // With nobody to ask, nothing else will be put in.
                Raise(delegate { if (OnInsertMedia != null) OnInsertMedia(drive, need, out cancel); });
                if (cancel)
                {
                    break;
                }
            }
            return ProjectResultType.TE_USER_CANCEL;
        }

        /// <summary>Makes the drive busy for the writing or reading part; false if another task has it.</summary>
        protected bool ReserveDrive()
        {
            _clock = Stopwatch.StartNew();
            _reserved = drive.Reserve(_action);
            return _reserved;
        }

        protected void Progress(ProgressPhaseType phase, int file, long done, long all)
        {
            TaskProgressPx progress = new TaskProgressPx();
            double seconds = Math.Max(_clock.Elapsed.TotalSeconds, 0.001);
            progress.Phase = phase;
            progress.CurrentFile = file;
            progress.Current = done;
            progress.total = all;
            progress.Percent = all > 0 ? (int)(done * 100 / all) : 100;
            progress.CurrentSpeed = progress.TargetSpeed = (int)(done / seconds);
            progress.TimeLeft = done > 0 ? (int)((all - done) * seconds / done) : 0;
            Raise(delegate { if (OnProgress != null) OnProgress(progress); });
        }

        /// <summary>Empties the drive's folder, in place of the disc's surface.</summary>
        protected void ClearDiscFolder()
        {
            DirectoryInfo folder = new DirectoryInfo(drive.DiscFolder);
            if (folder.Exists)
            {
                folder.Delete(true);
            }
            folder.Create();
        }
    }

    /// <summary>
    /// A task that writes a disc: it needs a blank disc of a kind that holds the project, or an
    /// erasable one that the user has erased when asked.
    /// </summary>
    public abstract class RecordDiscTaskPx : DiscTaskPx
    {
        protected RecordDiscTaskPx() : base("Recording")
        {
        }

        /// <summary>Writes a project larger than the disc's free space (a folder has room for it).</summary>
        public bool Overburn { get; set; }

        /// <summary>The media to ask for, or 0 when the disc suits. audio: only a CD will do.</summary>
        protected NeedMediaType MissingBlankMedia(DiscPx disc, long sectors, bool audio)
        {
            NeedMediaType kind = audio ? NeedMediaType.CD_ONLY
                : sectors <= EnginePx.DefaultSectors(DefaultMediaSizeType.DefMediaCD74) ? NeedMediaType.CD
                : sectors <= EnginePx.DefaultSectors(DefaultMediaSizeType.DefMediaDVDR_47) ? NeedMediaType.DVD_ONLY
                : sectors <= EnginePx.DefaultSectors(DefaultMediaSizeType.DefMediaDVDDL_85) ? NeedMediaType.DVD9
                : NeedMediaType.BD_25;
            bool suits = disc.Valid && disc.Blank && (drive.SupportedMedia & disc.PhysicalType) != 0
                && (disc.CD || !audio) && (disc.PhysicalType & (MediaPhysicalType.mtCdRom | MediaPhysicalType.mtDvdRom
                | MediaPhysicalType.mtDvdRomPpt | MediaPhysicalType.mtDvdRomOpt | MediaPhysicalType.mtHdDvdRom | MediaPhysicalType.mtBlurayRom)) == 0;
            return suits ? 0 : NeedMediaType.PROMPT_BLANK_MEDIA | kind;
        }

        /// <summary>Marks the disc as written and closed.</summary>
        protected void CloseDisc(DiscPx disc, long sectors)
        {
            disc.Blank = false;
            disc.Used = sectors;
            disc.Free = 0;
            disc.AtOnceType = RecordType.ttRecordDiscAtOnce;
        }
    }

    public abstract class InsertMediaTaskPx
    {
        /// <summary>
        /// Closes the tray (the user has put a disc in) and tells whether the drive now holds the
        /// media asked for: OK, or prrErrorOpenDisc when it does not.
        /// </summary>
        public ProjectResultType InsertMedia(DrivePx drive, NeedMediaType mediaType)
        {
            drive.Close(true);
            DiscPx disc = drive.get_Disc(DiscInfoType.DiscInfoCurrent);
            bool suits = disc.Valid;
            if ((mediaType & NeedMediaType.MediaMusic) != 0)
            {
                suits &= disc.Audio;
            }
            if ((mediaType & NeedMediaType.PROMPT_BLANK_MEDIA) != 0)
            {
                suits &= disc.Blank;
            }
            return suits ? ProjectResultType.OK : ProjectResultType.prrErrorOpenDisc;
        }
    }

    public class InsertMediaTaskPxClass : InsertMediaTaskPx
    {
    }

    /// <summary>Erases (or formats) a rewritable disc: afterwards it is blank and its folder empty.</summary>
    public abstract class EraseDiscTaskPx : DiscTaskPx
    {
        protected EraseDiscTaskPx() : base("Erasing")
        {
        }

        /// <summary>Invalid when the disc in the drive cannot be erased.</summary>
        protected override ProjectResultType Prepare()
        {
            DiscPx disc = drive.get_Disc(DiscInfoType.DiscInfoCurrent);
            return (disc.Valid && disc.Erasable) ? ProjectResultType.OK : ProjectResultType.Invalid;
        }

        protected override ProjectResultType Work()
        {
            if (!ReserveDrive())
            {
                return ProjectResultType.TE_DRIVE_BUSY;
            }
            DiscPx disc = drive.get_Disc(DiscInfoType.DiscInfoCurrent);
            Progress(ProgressPhaseType.ProgressPhaseWrite, 1, 0, disc.Used);
            ClearDiscFolder();
            disc.Erase();
            Progress(ProgressPhaseType.ProgressPhaseWrite, 1, 1, 1);
            drive.MediaChanged();
            return ProjectResultType.OK;
        }
    }

    public class EraseDiscTaskPxClass : EraseDiscTaskPx
    {
    }
}
