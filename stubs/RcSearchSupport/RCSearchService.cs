// Stands in for the media search service (RcSearchSupport.RCSearchService, service key "RcSearch") that these machines lack.
// It searches the folders it is given (the user's music folder, plus those picked in its settings dialog) for music and
// playlist files, reads their tags through TagLib#, and reports files that are later deleted or changed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Valletra.PluginFramework;
using Valletra.RCPlugin.RcSearchSupport.SearchData;

namespace Valletra.RCPlugin.RcSearchSupport
{
    public class RCSearchService : ISearchService, IServicePlugin
    {
        // The music and playlist types the audio library lists.
        private static readonly string[] MediaExtensions = { ".mp3", ".wma", ".wav", ".aac", ".ac3", ".flac", ".ogg", ".m4a", ".mp4", ".mpga" };
        private static readonly string[] PlaylistExtensions = { ".m3u", ".wpl", ".asx" };

        private readonly List<string> _Folders = new List<string> { Environment.GetFolderPath(Environment.SpecialFolder.MyMusic) };
        private readonly List<FileSystemWatcher> _Watchers = new List<FileSystemWatcher>();
        // IDs stay with their file across queries, so later events name the items callers already hold.
        private readonly Dictionary<string, int> _IDs = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private int _NextID = 1;
        private bool _Started;

        public event ISearchEvents_OnQueryMediaItemsCompletedEventHandler OnQueryMediaItemsCompleted;
        public event ISearchEvents_OnMediaItemsDestroyedEventHandler OnMediaItemsDestroyed;
        public event ISearchEvents_OnMediaItemsChangedEventHandler OnMediaItemsChanged;

        public bool Start()
        {
            _Started = true;
            lock (_Folders)
            {
                foreach (string folder in _Folders)
                    Watch(folder);
            }
            return true;
        }

        public void Stop()
        {
            _Started = false;
            lock (_Folders)
            {
                foreach (FileSystemWatcher watcher in _Watchers)
                    watcher.Dispose();
                _Watchers.Clear();
            }
        }

        public object GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        public bool IsStarted()
        {
            return _Started;
        }

        /// <summary>The settings are the searched folders: a folder picked here is added to them.</summary>
        public void ShowSettingDlg()
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                lock (_Folders)
                {
                    if (_Folders.Contains(dlg.SelectedPath, StringComparer.OrdinalIgnoreCase))
                        return;
                    _Folders.Add(dlg.SelectedPath);
                    if (_Started)
                        Watch(dlg.SelectedPath);
                }
            }
        }

        /// <summary>Searches on a worker thread and raises OnQueryMediaItemsCompleted there.</summary>
        public void QueryMediaItems()
        {
            string[] folders;
            lock (_Folders)
                folders = _Folders.ToArray();

            Thread worker = new Thread(() =>
            {
                ObservableCollection<MediaInfo> items = new ObservableCollection<MediaInfo>();
                foreach (string folder in folders.Where(Directory.Exists))
                    Search(folder, items);
                ISearchEvents_OnQueryMediaItemsCompletedEventHandler handler = OnQueryMediaItemsCompleted;
                if (handler != null)
                    handler(items, true);
            });
            worker.IsBackground = true;
            worker.Start();
        }

        private void Search(string folder, ObservableCollection<MediaInfo> items)
        {
            try
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    if (IsMedia(file))
                        items.Add(GetItem(file, out _));
                }
                foreach (string sub in Directory.GetDirectories(folder))
                    Search(sub, items);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // A folder that cannot be read is passed over.
            }
        }

        private static bool IsMedia(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return MediaExtensions.Contains(ext) || PlaylistExtensions.Contains(ext);
        }

        private MediaInfo GetItem(string file, out bool tagsRead)
        {
            MediaInfo item = new MediaInfo();
            lock (_IDs)
            {
                int id;
                if (!_IDs.TryGetValue(file, out id))
                    _IDs[file] = id = _NextID++;
                item.ID = id;
            }
            item.Filename = file;
            item.FileExtension = Path.GetExtension(file);
            item.Size = new FileInfo(file).Length.ToString();

            tagsRead = false;
            if (PlaylistExtensions.Contains(item.FileExtension.ToLowerInvariant()))
                return item;
            try
            {
                using (TagLib.File media = TagLib.File.Create(file))
                {
                    item.Name = media.Tag.Title;
                    item.Artist = media.Tag.FirstPerformer;
                    item.Album = media.Tag.Album;
                    item.Genre = media.Tag.FirstGenre;
                    item.Duration = media.Properties.Duration.Ticks;
                    tagsRead = true;
                }
            }
            catch (Exception)
            {
                // A file TagLib# cannot read is listed without tags; callers fill them in.
            }
            return item;
        }

        private void Watch(string folder)
        {
            if (!Directory.Exists(folder))
                return;
            FileSystemWatcher watcher = new FileSystemWatcher(folder) { IncludeSubdirectories = true };
            watcher.Deleted += (s, e) => Forget(e.FullPath);
            watcher.Renamed += (s, e) => Forget(e.OldFullPath);
            watcher.Changed += (s, e) => Reread(e.FullPath);
            watcher.EnableRaisingEvents = true;
            _Watchers.Add(watcher);
        }

        private void Forget(string file)
        {
            int id;
            lock (_IDs)
            {
                if (!_IDs.TryGetValue(file, out id))
                    return;
                _IDs.Remove(file);
            }
            ISearchEvents_OnMediaItemsDestroyedEventHandler handler = OnMediaItemsDestroyed;
            if (handler != null)
                handler(new Collection<int> { id });
        }

        /// <summary>A file still being written cannot be read yet; it is reported once its tags read.</summary>
        private void Reread(string file)
        {
            lock (_IDs)
            {
                if (!_IDs.ContainsKey(file))
                    return;
            }
            bool tagsRead = false;
            MediaInfo item = new MediaInfo();
            try
            {
                item = GetItem(file, out tagsRead);
            }
            catch (IOException)
            {
            }
            ISearchEvents_OnMediaItemsChangedEventHandler handler = OnMediaItemsChanged;
            if (tagsRead && handler != null)
                handler(new ObservableCollection<MediaInfo> { item });
        }
    }
}
