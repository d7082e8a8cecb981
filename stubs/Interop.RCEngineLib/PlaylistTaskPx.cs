// Stand-in for the disc-burning engine's COM interop library (RCEngineLib): the data disc task
// with its file container. The container is a tree of media paths ("\" is the root, a folder's
// path ends in "\"); the playlist items are the root's entries in order. Burning copies the tree,
// the extra files, the boot image and a playlist of the files (in item order) into the drive's
// folder, and reads them back to compare when asked to verify.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RCEngineLib
{
    public delegate void PlaylistCheckProgressEventHandler(int percent, out bool cancel);
    public delegate void PlaylistFileErrorEventHandler(FileErrorType reason, FileInfoPx file, out bool cancel);

    /// <summary>A file or folder of the container; a folder's MediaPath ends in "\".</summary>
    public class FileInfoPx
    {
        internal readonly List<FileInfoPx> Children = new List<FileInfoPx>();

        internal FileInfoPx(string mediaPath, string sourcePath, bool folder)
        {
            MediaPath = mediaPath;
            SourcePath = sourcePath ?? string.Empty;
            Name = mediaPath.TrimEnd('\\');
            Name = Name.Substring(Name.LastIndexOf('\\') + 1);
            long size = 0;
            DateTime written = DateTime.Now;
            if (!folder && File.Exists(SourcePath))
            {
                FileInfo info = new FileInfo(SourcePath);
                size = info.Length;
                written = info.LastWriteTime;
                Attributes = (FileAttributeType)info.Attributes;
            }
            else if (Directory.Exists(SourcePath))
            {
                written = Directory.GetLastWriteTime(SourcePath);
            }
            if (folder)
            {
                Attributes = (FileAttributeType)FileAttributes.Directory;
            }
            FileSizeLo = (int)size;
            FileSizeHi = (int)(size >> 32);
            long time = written.ToFileTimeUtc();
            WriteTimeLo = (int)time;
            WriteTimeHi = (int)(time >> 32);
        }

        public string MediaPath { get; private set; }
        public string SourcePath { get; private set; }
        public string Name { get; private set; }
        public FileAttributeType Attributes { get; internal set; }
        public int WriteTimeHi { get; internal set; }
        public int WriteTimeLo { get; internal set; }
        public int FileSizeHi { get; private set; }
        public int FileSizeLo { get; private set; }

        internal bool IsFolder
        {
            get { return MediaPath.EndsWith("\\"); }
        }

        internal long Size
        {
            get { return (uint)FileSizeLo | ((long)FileSizeHi << 32); }
        }

        /// <summary>Sectors (2 KB) the files below take, each file rounded up to whole sectors.</summary>
        internal long Sectors
        {
            get
            {
                long sectors = IsFolder ? 0 : (Size + 2047) / 2048;
                foreach (FileInfoPx child in Children)
                {
                    sectors += child.Sectors;
                }
                return sectors;
            }
        }

        internal IEnumerable<FileInfoPx> Files()
        {
            foreach (FileInfoPx child in Children)
            {
                if (!child.IsFolder) yield return child;
                foreach (FileInfoPx file in child.Files()) yield return file;
            }
        }
    }

    public class FileContainerPx
    {
        readonly FileInfoPx _root = new FileInfoPx("\\", null, true);
        readonly Dictionary<int, IEnumerator<FileInfoPx>> _finds = new Dictionary<int, IEnumerator<FileInfoPx>>();
        int _nextFind = 1;

        internal FileInfoPx Root
        {
            get { return _root; }
        }

        /// <summary>Adds files, and folders with all they hold, into the folder at mediaPath.</summary>
        public void AddFiles(string mediaPath, string[] sourcePaths)
        {
            FileInfoPx folder = Folder(mediaPath, true);
            foreach (string source in sourcePaths)
            {
                string name = Path.GetFileName(source.TrimEnd(Path.DirectorySeparatorChar));
                if (File.Exists(source) || Directory.Exists(source))
                {
                    Put(folder, name, source, folder.Children.Count);
                }
            }
        }

        /// <summary>Adds one file under the given media path (its folders are made as needed).</summary>
        public void AddFile(string sourcePath, string mediaPath)
        {
            int cut = mediaPath.LastIndexOf('\\');
            Put(Folder(mediaPath.Substring(0, cut + 1), true), mediaPath.Substring(cut + 1), sourcePath, int.MaxValue);
        }

        /// <summary>Makes the folder at mediaPath, with its attributes and write time (a FILETIME's halves).</summary>
        public void AddFolder(string mediaPath, int attributes, int writeTimeLo, int writeTimeHi)
        {
            FileInfoPx folder = Folder(mediaPath, true);
            folder.Attributes = (FileAttributeType)attributes;
            folder.WriteTimeLo = writeTimeLo;
            folder.WriteTimeHi = writeTimeHi;
        }

        public void RemoveAllFiles()
        {
            _root.Children.Clear();
        }

        /// <summary>Folders, files and their size in KB (each file rounded up to whole 2 KB sectors).</summary>
        public void GetCounts(out int folders, out int files, out int sizeKB)
        {
            folders = files = 0;
            Count(_root, ref folders, ref files);
            sizeKB = (int)(_root.Sectors * 2);
        }

        /// <summary>The entry at mediaPath; one with an empty name when there is none.</summary>
        public void GetFileInfo(string mediaPath, out FileInfoPx info)
        {
            info = Find(mediaPath) ?? new FileInfoPx("\\", null, true);
        }

        /// <summary>Starts listing the folder at mediaPath; false when it holds nothing.</summary>
        public bool FindFirstFile(string mediaPath, out FileInfoPx info, out int handle)
        {
            FileInfoPx folder = Find(mediaPath);
            IEnumerator<FileInfoPx> entries = (folder != null ? folder.Children : new List<FileInfoPx>()).GetEnumerator();
            lock (_finds)
            {
                handle = _nextFind++;
                _finds[handle] = entries;
            }
            if (!FindNextFile(handle, out info))
            {
                FindClose(handle);
                return false;
            }
            return true;
        }

        public bool FindNextFile(int handle, out FileInfoPx info)
        {
            IEnumerator<FileInfoPx> entries;
            lock (_finds)
            {
                _finds.TryGetValue(handle, out entries);
            }
            info = (entries != null && entries.MoveNext()) ? entries.Current : null;
            return info != null;
        }

        public void FindClose(int handle)
        {
            lock (_finds)
            {
                _finds.Remove(handle);
            }
        }

        /// <summary>
        /// Puts a file or folder named name into folder at position. A source folder comes with all
        /// it holds, no source makes an empty folder; an entry of that name is replaced.
        /// </summary>
        internal FileInfoPx Put(FileInfoPx folder, string name, string source, int position)
        {
            bool isFolder = string.IsNullOrEmpty(source) || Directory.Exists(source);
            FileInfoPx entry = new FileInfoPx(folder.MediaPath + name + (isFolder ? "\\" : string.Empty), source, isFolder);
            int old = folder.Children.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            if (old >= 0)
            {
                folder.Children.RemoveAt(old);
            }
            folder.Children.Insert(Math.Max(0, Math.Min(position, folder.Children.Count)), entry);
            if (isFolder && !string.IsNullOrEmpty(source))
            {
                foreach (string child in Directory.GetFileSystemEntries(source))
                {
                    Put(entry, Path.GetFileName(child), child, int.MaxValue);
                }
            }
            return entry;
        }

        internal FileInfoPx Find(string mediaPath)
        {
            FileInfoPx entry = _root;
            foreach (string part in (mediaPath ?? string.Empty).Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                entry = entry.Children.Find(c => string.Equals(c.Name, part, StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    return null;
                }
            }
            return entry;
        }

        FileInfoPx Folder(string mediaPath, bool create)
        {
            FileInfoPx folder = _root;
            foreach (string part in mediaPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                FileInfoPx next = folder.Children.Find(c => c.IsFolder && string.Equals(c.Name, part, StringComparison.OrdinalIgnoreCase));
                folder = next ?? (create ? Put(folder, part, null, int.MaxValue) : null);
                if (folder == null)
                {
                    return null;
                }
            }
            return folder;
        }

        static void Count(FileInfoPx folder, ref int folders, ref int files)
        {
            foreach (FileInfoPx child in folder.Children)
            {
                if (child.IsFolder)
                {
                    folders++;
                    Count(child, ref folders, ref files);
                }
                else
                {
                    files++;
                }
            }
        }
    }

    public abstract class PlaylistTaskPx : RecordDiscTaskPx
    {
        readonly FileContainerPx _container = new FileContainerPx();
        readonly List<KeyValuePair<string, string>> _extraFiles = new List<KeyValuePair<string, string>>();

        public event TaskEventHandler OnFileCheckStart;
        public event PlaylistCheckProgressEventHandler OnFileCheckProgress;
        public event PlaylistFileErrorEventHandler OnFileError;
        public event TaskEndEventHandler OnFileCheckEnd;

        public FileContainerPx fileContainer
        {
            get { return _container; }
        }

        /// <summary>The name of the playlist file written at the disc's root; none when empty.</summary>
        public string PlaylistName { get; set; }
        public string VolumeLabel { get; set; }
        public FileSystemTypePx FileSystemBD { get; set; }
        public FileSystemTypePx FileSystemHD { get; set; }
        public FileSystemTypePx FileSystemDVD { get; set; }
        public FileSystemTypePx FileSystemCD { get; set; }
        public RecordModeType RecordModeBD { get; set; }
        public RecordModeType RecordModeHD { get; set; }
        public RecordModeType RecordModeDVD { get; set; }
        public RecordModeType RecordModeCD { get; set; }
        /// <summary>
        /// The boot image of a bootable disc, or none; the disc's folder holds it as [BOOT]\Boot.img.
        /// </summary>
        public string BootImage { get; set; }
        /// <summary>Whether the written files are read back and compared with their sources.</summary>
        public bool Verify { get; set; }
        /// <summary>KB missing on the disc when the last burn failed with TE_NoDestSpace.</summary>
        public long TaskKBSizeFromTooFullError { get; private set; }

        public int ItemCount
        {
            get { return _container.Root.Children.Count; }
        }

        public FileInfoPx GetItem(int index)
        {
            return _container.Root.Children[index];
        }

        /// <summary>
        /// Puts a file or folder at the root, at position. An empty source makes an empty folder.
        /// NameMatch when the root has that name already, FileNotFound when the source is missing.
        /// </summary>
        public ProjectResultType AddItem(string name, string sourcePath, int position)
        {
            if (_container.Find(name) != null)
            {
                return ProjectResultType.ProjectResultType_NameMatch;
            }
            if (!string.IsNullOrEmpty(sourcePath) && !File.Exists(sourcePath) && !Directory.Exists(sourcePath))
            {
                return ProjectResultType.ProjectResultType_FileNotFound;
            }
            _container.Put(_container.Root, name, sourcePath, position);
            return ProjectResultType.ProjectResultType_Success;
        }

        public void RemoveItem(int index)
        {
            _container.Root.Children.RemoveAt(index);
        }

        public void ReorderItem(int from, int to)
        {
            FileInfoPx item = GetItem(from);
            _container.Root.Children.RemoveAt(from);
            _container.Root.Children.Insert(to, item);
        }

        public void SwapItems(int first, int second)
        {
            List<FileInfoPx> items = _container.Root.Children;
            FileInfoPx item = items[first];
            items[first] = items[second];
            items[second] = item;
        }

        public void ClearItems()
        {
            _container.RemoveAllFiles();
        }

        /// <summary>A file written at the disc's root besides the project (e.g. autorun.inf).</summary>
        public void AddExtraFile(string name, string sourcePath)
        {
            _extraFiles.Add(new KeyValuePair<string, string>(name, sourcePath));
        }

        public void ClearExtraFiles()
        {
            _extraFiles.Clear();
        }

        /// <summary>KB the project takes on the disc, extra files included.</summary>
        public long TaskKBSize
        {
            get { return Sectors() * 2; }
        }

        long Sectors()
        {
            long sectors = _container.Root.Sectors;
            foreach (KeyValuePair<string, string> extra in _extraFiles)
            {
                sectors += File.Exists(extra.Value) ? (new FileInfo(extra.Value).Length + 2047) / 2048 : 0;
            }
            if (!string.IsNullOrEmpty(BootImage) && File.Exists(BootImage))
            {
                sectors += (new FileInfo(BootImage).Length + 2047) / 2048;
            }
            return sectors;
        }

        protected override ProjectResultType Prepare()
        {
            return ItemCount == 0 ? ProjectResultType.prrBadInputNoTracks : ProjectResultType.OK;
        }

        protected override ProjectResultType Work()
        {
            List<FileInfoPx> files = new List<FileInfoPx>(_container.Root.Files());
            List<FileInfoPx> failed = new List<FileInfoPx>();
            bool cancel = false;
            Raise(delegate { if (OnFileCheckStart != null) OnFileCheckStart(); });
            for (int i = 0; i < files.Count && !cancel && !Cancelled; i++)
            {
                FileInfoPx file = files[i];
                if (!File.Exists(file.SourcePath))
                {
                    failed.Add(file);
                    Raise(delegate { if (OnFileError != null) OnFileError(FileErrorType.FileErrorFileMissing, file, out cancel); });
                }
                int percent = (i + 1) * 100 / files.Count;
                Raise(delegate { if (OnFileCheckProgress != null) OnFileCheckProgress(percent, out cancel); });
            }
            if (!cancel && !Cancelled)
            {
                Raise(delegate { if (OnFileCheckEnd != null) OnFileCheckEnd(out cancel); });
            }
            if (cancel || Cancelled)
            {
                return ProjectResultType.TE_USER_CANCEL;
            }

            long sectors = Sectors();
            ProjectResultType result = WaitForMedia(disc => MissingBlankMedia(disc, sectors, false));
            if (result != ProjectResultType.OK)
            {
                return result;
            }
            DiscPx target = drive.get_Disc(DiscInfoType.DiscInfoCurrent);
            if (target.Free < sectors && !Overburn)
            {
                TaskKBSizeFromTooFullError = (sectors - target.Free) * 2;
                return ProjectResultType.TE_NoDestSpace;
            }
            if (!ReserveDrive())
            {
                return ProjectResultType.TE_DRIVE_BUSY;
            }

            ClearDiscFolder();
            string root = drive.DiscFolder;
            long done = 0;
            int number = 0;
            foreach (FileInfoPx file in files)
            {
                if (Cancelled)
                {
                    return ProjectResultType.TE_USER_CANCEL;
                }
                string path = Path.Combine(root, file.MediaPath.TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (!failed.Contains(file))
                {
                    File.Copy(file.SourcePath, path, true);
                    done += file.Sectors;
                }
                Progress(ProgressPhaseType.ProgressPhaseWrite, ++number, done, sectors);
            }
            foreach (KeyValuePair<string, string> extra in _extraFiles)
            {
                File.Copy(extra.Value, Path.Combine(root, extra.Key), true);
            }
            if (!string.IsNullOrEmpty(BootImage))
            {
                Directory.CreateDirectory(Path.Combine(root, "[BOOT]"));
                File.Copy(BootImage, Path.Combine(Path.Combine(root, "[BOOT]"), "Boot.img"), true);
            }
            if (!string.IsNullOrEmpty(PlaylistName))
            {
                // The playlist lists the files in the order of the items, folders walked in turn.
                StringBuilder playlist = new StringBuilder();
                foreach (FileInfoPx file in files)
                {
                    if (!failed.Contains(file))
                    {
                        playlist.AppendLine(file.MediaPath.TrimStart('\\'));
                    }
                }
                File.WriteAllText(Path.Combine(root, PlaylistName), playlist.ToString(), Encoding.Default);
            }
            Progress(ProgressPhaseType.ProgressPhaseFixation, number, sectors, sectors);
            if (Verify && !VerifyFiles(files, failed, root, sectors))
            {
                return Cancelled ? ProjectResultType.TE_USER_CANCEL : ProjectResultType.TE_IO_ERROR;
            }

            CloseDisc(target, sectors);
            RecordModeType mode = target.BD ? RecordModeBD : target.HD ? RecordModeHD : target.DVD ? RecordModeDVD : RecordModeCD;
            target.AtOnceType = mode == RecordModeType.RecordModeTAO ? RecordType.ttRecordTrackAtOnce : RecordType.ttRecordDiscAtOnce;
            TrackPx data = new TrackPxClass();
            data.TrackType = TrackType.trkData;
            data.Length = (int)sectors;
            target.Tracks.Clear();
            target.Tracks.Add(data);
            target.VolumeLabel = VolumeLabel ?? string.Empty;
            drive.MediaChanged();
            return ProjectResultType.OK;
        }

        /// <summary>The verify phase: false when a written file differs from its source.</summary>
        bool VerifyFiles(List<FileInfoPx> files, List<FileInfoPx> failed, string root, long sectors)
        {
            CurrentPhase = StartDiscTaskType.sdtVerify;
            long done = 0;
            int number = 0;
            foreach (FileInfoPx file in files)
            {
                if (Cancelled)
                {
                    return false;
                }
                if (!failed.Contains(file))
                {
                    string path = Path.Combine(root, file.MediaPath.TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar));
                    if (!File.Exists(path) || !SameBytes(file.SourcePath, path))
                    {
                        return false;
                    }
                    done += file.Sectors;
                }
                Progress(ProgressPhaseType.ProgressPhaseVerify, ++number, done, sectors);
            }
            return true;
        }

        static bool SameBytes(string first, string second)
        {
            using (FileStream a = File.OpenRead(first))
            using (FileStream b = File.OpenRead(second))
            {
                if (a.Length != b.Length)
                {
                    return false;
                }
                byte[] bufferA = new byte[65536];
                byte[] bufferB = new byte[65536];
                int read;
                while ((read = a.Read(bufferA, 0, bufferA.Length)) > 0)
                {
                    if (b.Read(bufferB, 0, read) != read)
                    {
                        return false;
                    }
                    for (int i = 0; i < read; i++)
                    {
                        if (bufferA[i] != bufferB[i]) return false;
                    }
                }
                return true;
            }
        }
    }

    public class PlaylistTaskPxClass : PlaylistTaskPx
    {
    }
}
