// Stand-in for the disc-burning engine's COM interop library (RCEngineLib): the task that rips
// tracks of the disc in a drive to files. The folder recorders hold their audio tracks as wave
// files, and the one encoder here writes wave files, tagged with title, artist and album.
using System;
using System.Collections.Generic;
using System.IO;

namespace RCEngineLib
{
    public delegate void ExtractTrackStartEventHandler(int index);
    public delegate void FileReplaceEventHandler(string path, int numberOfCollisions, out ReplaceResultType replace);

    public abstract class ExtractTrackTaskPx : DiscTaskPx
    {
        class Item
        {
            public string Name;
            public int Source;
            public EncoderType Type;
            public EncoderQuality Quality;
            public string Title = string.Empty, Artist = string.Empty, Album = string.Empty;
        }

        readonly List<Item> _items = new List<Item>();

        protected ExtractTrackTaskPx() : base("Reading")
        {
        }

        public event ExtractTrackStartEventHandler OnExtractTrackStart;
        public event FileReplaceEventHandler OnFileReplace;

        /// <summary>The folder the files are written to.</summary>
        public string OutputDirectory { get; set; }

        public int TrackCount
        {
            get { return _items.Count; }
        }

        public bool CanEncode(EncoderType type)
        {
            return type == EncoderType.ET_WAV;
        }

        /// <summary>Queues a disc track (counted from 0) to be written as the named file.</summary>
        public ProjectResultType AddTrack(string name, int sourceTrack, EncoderType type, EncoderQuality quality)
        {
            Item item = new Item();
            item.Name = name;
            item.Source = sourceTrack;
            item.Type = type;
            item.Quality = quality;
            _items.Add(item);
            return ProjectResultType.OK;
        }

        /// <summary>Sets a tag of the files made from a disc track (counted from 0).</summary>
        public void SetTrackTag(int sourceTrack, TrackTagType tag, string value)
        {
            foreach (Item item in _items.FindAll(i => i.Source == sourceTrack))
            {
                if (tag == TrackTagType.TrackTagTitle) item.Title = value;
                if (tag == TrackTagType.TrackTagArtist) item.Artist = value;
                if (tag == TrackTagType.TrackTagAlbum) item.Album = value;
            }
        }

        /// <summary>
        /// A queued track: the file it is written to, its disc track (from 0), encoder and quality,
        /// its length in sectors, and whether the disc in the drive has that track.
        /// </summary>
        public void GetTrack(int index, out string path, out int sourceTrack, out EncoderType type,
            out EncoderQuality quality, out int sectors, out bool valid)
        {
            Item item = _items[index];
            TrackPx track = SourceTrack(item);
            path = Path.Combine(OutputDirectory ?? string.Empty, item.Name);
            sourceTrack = item.Source;
            type = item.Type;
            quality = item.Quality;
            sectors = track != null ? track.Length : 0;
            valid = track != null;
        }

        public void ClearTracks()
        {
            _items.Clear();
        }

        protected override ProjectResultType Prepare()
        {
            if (_items.Count == 0)
            {
                return ProjectResultType.prrBadInputNoTracks;
            }
            if (_items.Exists(i => !CanEncode(i.Type)))
            {
                return ProjectResultType.prrErrorInvalidCommand;
            }
            try
            {
                Directory.CreateDirectory(OutputDirectory);
            }
            catch (Exception)
            {
                return ProjectResultType.prrErrorCouldNotCreateTemp;
            }
            return ProjectResultType.OK;
        }

        protected override ProjectResultType Work()
        {
            ProjectResultType result = WaitForMedia(disc => disc.Audio ? 0 : NeedMediaType.MediaMusic);
            if (result != ProjectResultType.OK)
            {
                return result;
            }
            if (!ReserveDrive())
            {
                return ProjectResultType.TE_DRIVE_BUSY;
            }

            // Files already there are offered for replacing, renaming or skipping.
            List<Item> items = new List<Item>(_items);
            int collisions = items.FindAll(i => File.Exists(Path.Combine(OutputDirectory, i.Name))).Count;
            bool replaceAll = false;
            List<Item> skip = new List<Item>();
            foreach (Item item in items)
            {
                string path = Path.Combine(OutputDirectory, item.Name);
                if (replaceAll || !File.Exists(path))
                {
                    continue;
                }
                ReplaceResultType replace = ReplaceResultType.rrtReplaceFile;
                Raise(delegate { if (OnFileReplace != null) OnFileReplace(path, collisions, out replace); });
                if (replace == ReplaceResultType.rrtCancelTask)
                {
                    return ProjectResultType.TE_USER_CANCEL;
                }
                replaceAll = replace == ReplaceResultType.ReplaceResultTypeReplaceAll;
                if (replace == ReplaceResultType.rrtReplaceNone)
                {
                    skip.Add(item);
                }
                else if (replace == ReplaceResultType.rrtRenameFile)
                {
                    string stem = Path.GetFileNameWithoutExtension(item.Name), ext = Path.GetExtension(item.Name);
                    for (int n = 2; File.Exists(Path.Combine(OutputDirectory, item.Name)); n++)
                    {
                        item.Name = string.Format("{0} ({1}){2}", stem, n, ext);
                    }
                }
            }

            long total = 0, done = 0;
            foreach (Item item in items)
            {
                TrackPx track = SourceTrack(item);
                total += track != null ? track.Length : 0;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (Cancelled)
                {
                    return ProjectResultType.TE_USER_CANCEL;
                }
                int index = i;
                Raise(delegate { if (OnExtractTrackStart != null) OnExtractTrackStart(index); });
                TrackPx track = SourceTrack(items[i]);
                WaveFile source = track != null ? WaveFile.Open(track.FilePath) : null;
                if (source == null)
                {
                    return ProjectResultType.TE_IO_ERROR;
                }
                if (!skip.Contains(items[i]))
                {
                    try
                    {
                        source.Write(Path.Combine(OutputDirectory, items[i].Name), 1, items[i].Title, items[i].Artist, items[i].Album);
                    }
                    catch (IOException)
                    {
                        return ProjectResultType.prrErrorCouldNotCreateTemp;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return ProjectResultType.prrErrorCouldNotCreateTemp;
                    }
                }
                done += track.Length;
                Progress(ProgressPhaseType.ProgressPhaseWrite, i + 1, done, total);
            }
            return ProjectResultType.OK;
        }

        TrackPx SourceTrack(Item item)
        {
            return drive == null ? null : drive.get_Disc(DiscInfoType.DiskInfoTrack).get_Track(item.Source + 1);
        }
    }

    public class ExtractTrackTaskPxClass : ExtractTrackTaskPx
    {
    }
}
