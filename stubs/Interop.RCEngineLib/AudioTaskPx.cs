// Stand-in for the disc-burning engine's COM interop library (RCEngineLib): the audio CD task.
// It burns PCM wave files (and tracks of a disc in one of the drives, named "Z:\TrackNN.cda"):
// each track is written to the drive's folder as TrackNN.wav, normalized when asked, and the
// disc then holds those tracks with their CD-Text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RCEngineLib
{
    public delegate void AudioCheckProgressEventHandler(int percent, int timeLeft, out bool cancel);
    public delegate void AudioFileErrorEventHandler(string path, FileErrorType reason, out bool cancel);
    public delegate void TaskEndEventHandler(out bool cancel);

    public interface IAudioTaskPx
    {
        int TrackCount { get; }
        TrackPx GetTrack(int index);
        long CheckAudioFileLength(string path);
    }

    public abstract class AudioTaskPx : RecordDiscTaskPx, IAudioTaskPx
    {
        const int MaxTracks = 99;
        readonly List<TrackPx> _tracks = new List<TrackPx>();
        string _title = string.Empty, _performer = string.Empty, _composer = string.Empty;

        public AudioTaskPx()
        {
            NormalizeLevel = 100;
        }

        public event TaskEventHandler OnFileCheckBegin;
        public event AudioCheckProgressEventHandler OnFileCheckProgress;
        public event AudioFileErrorEventHandler OnFileCheckInError;
        public event TaskEndEventHandler OnFileCheckEnd;
        public event TaskEventHandler OnFileCheckCancelled;
        public event TaskEventHandler OnNormalizeBegin;
        public event AudioCheckProgressEventHandler OnNormalizeProgress;
        public event TaskEndEventHandler OnNormalizeEnd;
        public event TaskEventHandler OnNormalizeCancelled;

        public bool EnableNormalize { get; set; }
        /// <summary>The peak level, in percent of full scale, that normalizing brings each track to.</summary>
        public int NormalizeLevel { get; set; }
        public bool EnablePreEmphasis { get; set; }
        public bool ExtendedAudioCheck { get; set; }
        /// <summary>Sectors missing on the disc when the last burn failed with TE_NoDestSpace.</summary>
        public int TaskSectorSizeFromTooFullError { get; private set; }

        /// <summary>Whether files with this extension (with or without the dot) can be burned.</summary>
        public bool CanBurn(string extension)
        {
            string ext = extension.TrimStart('.').ToLowerInvariant();
            return ext == "wav" || ext == "cda";
        }

        /// <summary>The playing time of a file in CD frames (75 a second), 0 when it cannot be read.</summary>
        public long CheckAudioFileLength(string path)
        {
            TrackPx discTrack = DiscTrack(path);
            if (discTrack != null)
            {
                return discTrack.Length;
            }
            WaveFile wave = WaveFile.Open(path);
            return wave != null ? wave.Sectors : 0;
        }

        /// <summary>A track for a file; with readTags its title and artist come from the file's tags.</summary>
        public TrackPx CreateTrack(string path, bool readTags)
        {
            TrackPx track = new TrackPxClass();
            track.FilePath = path;
            TrackPx discTrack = DiscTrack(path);
            if (discTrack != null)
            {
                track.Length = discTrack.Length;
                track.SetCDText(discTrack.title, discTrack.artist, discTrack.composer);
                return track;
            }
            WaveFile wave = WaveFile.Open(path);
            if (wave != null)
            {
                track.Length = wave.Sectors;
                if (readTags)
                {
                    track.SetCDText(wave.Title, wave.Artist, string.Empty);
                }
            }
            return track;
        }

        public ProjectResultType AddTrack(TrackPx track)
        {
            return InsertTrack(_tracks.Count, track);
        }

        public ProjectResultType InsertTrack(int index, TrackPx track)
        {
            if (index < 0 || index > _tracks.Count)
            {
                return ProjectResultType.ProjectResultType_BadArgument;
            }
            if (_tracks.Count >= MaxTracks)
            {
                return ProjectResultType.MC_FULL_PROJECTISFULL;
            }
            if (track.Length == 0)
            {
                // The engine reads the length from the file when the caller gives none.
                track.Length = (int)CheckAudioFileLength(track.FilePath);
            }
            ProjectResultType result = CheckTrack(track);
            if (result == ProjectResultType.OK)
            {
                _tracks.Insert(index, track);
            }
            return result;
        }

        public ProjectResultType SetTrack(int index, TrackPx track)
        {
            if (index < 0 || index >= _tracks.Count)
            {
                return ProjectResultType.ProjectResultType_BadArgument;
            }
            _tracks[index] = track;
            return ProjectResultType.OK;
        }

        public ProjectResultType DeleteTrack(int index)
        {
            if (index < 0 || index >= _tracks.Count)
            {
                return ProjectResultType.ProjectResultType_BadArgument;
            }
            _tracks.RemoveAt(index);
            return ProjectResultType.OK;
        }

        public TrackPx GetTrack(int index)
        {
            return (index >= 0 && index < _tracks.Count) ? _tracks[index] : null;
        }

        public void ClearTracks()
        {
            _tracks.Clear();
        }

        public int TrackCount
        {
            get { return _tracks.Count; }
        }

        public int ValidTrackCount
        {
            get { return _tracks.FindAll(t => CheckTrack(t) == ProjectResultType.OK).Count; }
        }

        public void IsTrackValid(int index, out bool valid)
        {
            valid = index >= 0 && index < _tracks.Count && CheckTrack(_tracks[index]) == ProjectResultType.OK;
        }

        /// <summary>Sectors the tracks take on the disc, pregaps included.</summary>
        public int Used
        {
            get
            {
                int sectors = 0;
                foreach (TrackPx track in _tracks)
                {
                    sectors += track.Pregap + track.Length;
                }
                return sectors;
            }
        }

        /// <summary>The album's CD-Text.</summary>
        public void SetCDText(string title, string performer, string composer)
        {
            _title = title ?? string.Empty;
            _performer = performer ?? string.Empty;
            _composer = composer ?? string.Empty;
        }

        protected override ProjectResultType Prepare()
        {
            return _tracks.Count == 0 ? ProjectResultType.prrBadInputNoTracks : ProjectResultType.OK;
        }

        protected override ProjectResultType Work()
        {
            List<TrackPx> tracks = new List<TrackPx>(_tracks);
            List<int> burn = new List<int>();
            bool cancel = false;

            // File check: every track is checked; the user hears of each one that fails.
            Raise(delegate { if (OnFileCheckBegin != null) OnFileCheckBegin(); });
            for (int i = 0; i < tracks.Count && !cancel && !Cancelled; i++)
            {
                string path = SourceOf(tracks[i]);
                FileErrorType reason = path == null || !File.Exists(path) ? FileErrorType.FileNotFound
                    : !CanRead(path) ? FileErrorType.AlreadyInUse
                    : WaveFile.Open(path) == null ? FileErrorType.Invalid : FileErrorType.NoError;
                if (reason != FileErrorType.NoError)
                {
                    Raise(delegate { if (OnFileCheckInError != null) OnFileCheckInError(tracks[i].FilePath, reason, out cancel); });
                }
                else
                {
                    burn.Add(i);
                }
                int percent = (i + 1) * 100 / tracks.Count;
                Raise(delegate { if (OnFileCheckProgress != null) OnFileCheckProgress(percent, 0, out cancel); });
            }
            if (!cancel && !Cancelled)
            {
                Raise(delegate { if (OnFileCheckEnd != null) OnFileCheckEnd(out cancel); });
            }
            if (cancel || Cancelled)
            {
                Raise(delegate { if (OnFileCheckCancelled != null) OnFileCheckCancelled(); });
                return ProjectResultType.TE_USER_CANCEL;
            }
            if (burn.Count == 0)
            {
                return ProjectResultType.prrBadInputNoTracks;
            }

            long sectors = 0;
            foreach (int i in burn)
            {
                sectors += tracks[i].Pregap + tracks[i].Length;
            }
            ProjectResultType result = WaitForMedia(disc => MissingBlankMedia(disc, sectors, true));
            if (result != ProjectResultType.OK)
            {
                return result;
            }
            DiscPx target = drive.get_Disc(DiscInfoType.DiscInfoCurrent);
            if (target.Free < sectors && !Overburn)
            {
                TaskSectorSizeFromTooFullError = (int)(sectors - target.Free);
                return ProjectResultType.TE_NoDestSpace;
            }

            double[] gains = new double[tracks.Count];
            for (int i = 0; i < gains.Length; i++)
            {
                gains[i] = 1;
            }
            if (EnableNormalize)
            {
                Raise(delegate { if (OnNormalizeBegin != null) OnNormalizeBegin(); });
                for (int n = 0; n < burn.Count && !cancel && !Cancelled; n++)
                {
                    int peak = WaveFile.Open(SourceOf(tracks[burn[n]])).Peak();
                    gains[burn[n]] = peak > 0 ? NormalizeLevel / 100.0 * short.MaxValue / peak : 1;
                    int percent = (n + 1) * 100 / burn.Count;
                    Raise(delegate { if (OnNormalizeProgress != null) OnNormalizeProgress(percent, 0, out cancel); });
                }
                if (!cancel && !Cancelled)
                {
                    Raise(delegate { if (OnNormalizeEnd != null) OnNormalizeEnd(out cancel); });
                }
                if (cancel || Cancelled)
                {
                    Raise(delegate { if (OnNormalizeCancelled != null) OnNormalizeCancelled(); });
                    return ProjectResultType.TE_USER_CANCEL;
                }
            }

            if (!ReserveDrive())
            {
                return ProjectResultType.TE_DRIVE_BUSY;
            }
            ClearDiscFolder();
            List<TrackPx> written = new List<TrackPx>();
            long done = 0;
            foreach (int i in burn)
            {
                if (Cancelled)
                {
                    return ProjectResultType.TE_USER_CANCEL;
                }
                TrackPx track = tracks[i].Copy();
                WaveFile source = WaveFile.Open(SourceOf(track));
                track.FilePath = Path.Combine(drive.DiscFolder, string.Format("Track{0:00}.wav", written.Count + 1));
                track.TrackType = TrackType.trkAudio;
                source.Write(track.FilePath, gains[i], track.title, track.artist, _title);
                written.Add(track);
                done += track.Pregap + track.Length;
                Progress(ProgressPhaseType.ProgressPhaseWrite, i + 1, done, sectors);
            }

            Progress(ProgressPhaseType.ProgressPhaseFixation, burn[burn.Count - 1] + 1, sectors, sectors);
            CloseDisc(target, sectors);
            target.Tracks.Clear();
            target.Tracks.AddRange(written);
            target.title = _title;
            target.artist = _performer;
            target.composer = _composer;
            drive.MediaChanged();
            return ProjectResultType.OK;
        }

        ProjectResultType CheckTrack(TrackPx track)
        {
            string path = SourceOf(track);
            if (path == null || !File.Exists(path))
            {
                return ProjectResultType.FILE_NOT_FOUND;
            }
            return track.Length > 0 ? ProjectResultType.OK : ProjectResultType.INCORRECT_FORMAT;
        }

        /// <summary>The wave file a track plays: its own file, or that of the disc track it names.</summary>
        static string SourceOf(TrackPx track)
        {
            TrackPx discTrack = DiscTrack(track.FilePath);
            return discTrack != null ? discTrack.FilePath : track.FilePath;
        }

        /// <summary>The track of a disc in one of the drives that a "Z:\TrackNN.cda" path names.</summary>
        internal static TrackPx DiscTrack(string path)
        {
            DrivePx drive = EnginePx.FindDrive(path);
            if (drive == null || !path.EndsWith(".cda", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string name = path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            int number;
            return name.Length > 9 && int.TryParse(name.Substring(5, name.Length - 9), out number)
                ? drive.get_Disc(DiscInfoType.DiskInfoTrack).get_Track(number) : null;
        }

        static bool CanRead(string path)
        {
            try
            {
                using (File.OpenRead(path))
                {
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }

    public class AudioTaskPxClass : AudioTaskPx
    {
    }

    /// <summary>A RIFF wave file with PCM samples: where they lie, how fast they play, and its INFO tags.</summary>
    internal class WaveFile
    {
        string _path;
        byte[] _format;
        long _dataOffset;

        public int ByteRate { get; private set; }
        public int BitsPerSample { get; private set; }
        public long DataLength { get; private set; }
        public string Title { get; private set; }
        public string Artist { get; private set; }

        /// <summary>The playing time in CD frames, rounded up.</summary>
        public int Sectors
        {
            get { return (int)((DataLength * 75 + ByteRate - 1) / ByteRate); }
        }

        /// <summary>The file read as a PCM wave, or null when it is none.</summary>
        public static WaveFile Open(string path)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
                {
                    string riff = reader.BaseStream.Length < 12 ? null : Tag(reader);
                    if (riff != "RIFF" || reader.ReadInt32() < 4 || Tag(reader) != "WAVE")
                    {
                        return null;
                    }
                    WaveFile wave = new WaveFile();
                    wave._path = path;
                    wave.Title = wave.Artist = string.Empty;
                    while (reader.BaseStream.Length - reader.BaseStream.Position >= 8)
                    {
                        string id = Tag(reader);
                        long size = reader.ReadUInt32();
                        long next = reader.BaseStream.Position + size + (size & 1);
                        if (id == "fmt " && size >= 16)
                        {
                            wave._format = reader.ReadBytes((int)size);
                            wave.ByteRate = BitConverter.ToInt32(wave._format, 8);
                            wave.BitsPerSample = BitConverter.ToInt16(wave._format, 14);
                        }
                        else if (id == "data")
                        {
                            wave._dataOffset = reader.BaseStream.Position;
                            wave.DataLength = Math.Min(size, reader.BaseStream.Length - wave._dataOffset);
                        }
                        else if (id == "LIST" && size >= 4 && Tag(reader) == "INFO")
                        {
                            while (reader.BaseStream.Position + 8 <= next)
                            {
                                string field = Tag(reader);
                                int length = reader.ReadInt32();
                                string text = Encoding.Default.GetString(reader.ReadBytes(length)).TrimEnd('\0');
                                reader.BaseStream.Position += length & 1;
                                if (field == "INAM") wave.Title = text;
                                if (field == "IART") wave.Artist = text;
                            }
                        }
                        reader.BaseStream.Position = next;
                    }
                    bool pcm = wave._format != null && BitConverter.ToInt16(wave._format, 0) == 1 && wave.ByteRate > 0;
                    return (pcm && wave._dataOffset > 0) ? wave : null;
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        static string Tag(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }

        /// <summary>The highest sample magnitude of 16-bit samples; 0 for other sample sizes.</summary>
        public int Peak()
        {
            int peak = 0;
            if (BitsPerSample == 16)
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(_path)))
                {
                    reader.BaseStream.Position = _dataOffset;
                    for (long i = 0; i < DataLength / 2; i++)
                    {
                        peak = Math.Max(peak, Math.Abs((int)reader.ReadInt16()));
                    }
                }
            }
            return peak;
        }

        /// <summary>Writes the samples, 16-bit ones scaled by gain, to a new wave file with INFO tags.</summary>
        public void Write(string path, double gain, string title, string artist, string album)
        {
            MemoryStream info = new MemoryStream();
            BinaryWriter tags = new BinaryWriter(info);
            tags.Write(Encoding.ASCII.GetBytes("INFO"));
            foreach (KeyValuePair<string, string> field in new Dictionary<string, string> { { "INAM", title }, { "IART", artist }, { "IPRD", album } })
            {
                if (!string.IsNullOrEmpty(field.Value))
                {
                    byte[] text = Encoding.Default.GetBytes(field.Value + "\0");
                    tags.Write(Encoding.ASCII.GetBytes(field.Key));
                    tags.Write(text.Length);
                    tags.Write(text);
                    if ((text.Length & 1) != 0) tags.Write((byte)0);
                }
            }
            bool scale = BitsPerSample == 16 && gain != 1;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(_path)))
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write((int)(4 + 8 + _format.Length + 8 + info.Length + 8 + DataLength + (DataLength & 1)));
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(_format.Length);
                writer.Write(_format);
                writer.Write(Encoding.ASCII.GetBytes("LIST"));
                writer.Write((int)info.Length);
                writer.Write(info.ToArray());
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write((int)DataLength);
                reader.BaseStream.Position = _dataOffset;
                for (long left = DataLength; left > 0; left -= 65536)
                {
                    byte[] block = reader.ReadBytes((int)Math.Min(left, 65536));
                    for (int i = 0; scale && i + 1 < block.Length; i += 2)
                    {
                        int sample = (int)Math.Round(BitConverter.ToInt16(block, i) * gain);
                        sample = Math.Max(short.MinValue, Math.Min(short.MaxValue, sample));
                        block[i] = (byte)sample;
                        block[i + 1] = (byte)(sample >> 8);
                    }
                    writer.Write(block);
                }
                if ((DataLength & 1) != 0) writer.Write((byte)0);
            }
        }
    }
}
