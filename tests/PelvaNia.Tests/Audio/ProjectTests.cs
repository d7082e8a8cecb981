/*
 * Round-trips the audio CD and jukebox projects through RcProjectFile on temporary files, and
 * checks AlbumInfo's emptiness rules. The audio CD test also writes a real one-second wave file.
 * It hands the reopened track to an engine audio task, which shows that the saved path and pregap
 * work as the engine's input. The temporary files are deleted in finally blocks.
 */
using System.IO;
using System.Text;
using PelvaNia.Framework;
using RCEngineLib;
using RcAudio;
using Valletra.RCPlugin.RcBurnSupport;
using Xunit;

namespace PelvaNia.Tests.Audio
{
    /// <summary>The audio CD and jukebox projects, as the tasks save them and read them back, and the album record.</summary>
    public class ProjectTests
    {
        /// <summary>One second of silent CD audio: 44.1 kHz, 16-bit stereo PCM, 75 frames long.</summary>
        static void WriteWave(string path)
        {
            // The RIFF size is 36 header bytes plus the data, and the format chunk is 16 bytes.
            // The 176,400 data bytes are 44,100 samples × 2 channels × 2 bytes, which is one
            // second.
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + 176400); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16); w.Write((short)1); w.Write((short)2); w.Write(44100); w.Write(176400); w.Write((short)4); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(176400); w.Write(new byte[176400]);
            }
        }

        [Fact]
        public void AReopenedAudioCdProjectKeepsItsTracksAndTheirLengths()
        {
            string wave = Path.GetTempFileName();
            string file = Path.GetTempFileName();
            try
            {
                WriteWave(wave);
                var saved = new AudioCDProjectInfo { Version = 1, AlbumTitle = "Album", AlbumPerformer = "Band", AlbumComposer = "Writer", AlbumUPC = "0123456789012" };
                // The pregap is given in seconds; it is turned into sectors below.
                saved.Files.AddItem(new AudioCDSaveFileInfo(wave, "Intro", "Band", "Writer", "USABC1234567", 2));
                // The task key is stored with the data and comes back unchanged from the file.
                Assert.True(RcProjectFile.ProjectSaveFile(file, "10253C4C-229D-4c87-8D1D-169EFDFED869", saved).Valid);
                ProjectFileInfo loaded = RcProjectFile.ProjectLoadFile(file);
                // GetDataObject returns the saved data as the type the caller asks for.
                AudioCDProjectInfo info = loaded.GetDataObject<AudioCDProjectInfo>();

                Assert.True(info.Valid);
                Assert.Equal("10253C4C-229D-4c87-8D1D-169EFDFED869", loaded.TaskKey);
                Assert.Equal(new[] { "Album", "Band", "Writer", "0123456789012" }, new[] { info.AlbumTitle, info.AlbumPerformer, info.AlbumComposer, info.AlbumUPC });
                var first = (AudioCDSaveFileInfo)Assert.Single(info.Files.Items);
                Assert.Equal(new object[] { wave, "Intro", "Band", "Writer", "USABC1234567", 2 },
                             new object[] { first.SourcePath, first.TrackTitle, first.TrackPerformer, first.TrackComposer, first.ISRC, first.Pregap });

                // AudioCDTask's File > Open hands the engine each track with only its file and pregap.
                AudioTaskPx task = new AudioTaskPxClass();
                // SecondsToSectors turns the 2-second pregap into 150 sectors.
                TrackPx track = new TrackPxClass { FilePath = first.SourcePath, Pregap = (int)DiscTaskHelper.SecondsToSectors(first.Pregap) };
                Assert.Equal(ProjectResultType.OK, task.AddTrack(track));
                // One second of audio is 75 sectors long.
                Assert.Equal(75, task.GetTrack(0).Length);
            }
            finally
            {
                File.Delete(file);
                File.Delete(wave);
            }
        }

        [Fact]
        public void JukeboxProjectIsWrittenAndReadBackAndAnUnversionedOneIsNot()
        {
            var saved = new JukeboxProjectInfo { Version = 1 };
            // Each entry pairs the path on the jukebox media with its source path, and a folder is
            // listed the same way as a file.
            saved.Files.AddItem(new JukeboxSaveFileInfo(@"\Rock", @"C:\Music\Rock"));
            saved.Files.AddItem(new JukeboxSaveFileInfo(@"\song.mp3", @"C:\Music\song.mp3"));
            string file = Path.GetTempFileName();
            try
            {
                RcProjectFile.ProjectSaveFile(file, "DECD79D5-EA88-44e3-AEC0-6F44353872F3", saved);
                JukeboxProjectInfo info = RcProjectFile.ProjectLoadFile(file).GetDataObject<JukeboxProjectInfo>();

                Assert.True(info.Valid);
                var items = info.Files.Items;
                Assert.Equal(new[] { @"\Rock", @"C:\Music\Rock", @"\song.mp3", @"C:\Music\song.mp3" },
                             new[] { ((JukeboxSaveFileInfo)items[0]).MediaPath, ((JukeboxSaveFileInfo)items[0]).SourcePath,
                                     ((JukeboxSaveFileInfo)items[1]).MediaPath, ((JukeboxSaveFileInfo)items[1]).SourcePath });

                // A JukeboxProjectInfo saved without a version set reads back invalid.
                RcProjectFile.ProjectSaveFile(file, "DECD79D5-EA88-44e3-AEC0-6F44353872F3", new JukeboxProjectInfo());
                Assert.False(RcProjectFile.ProjectLoadFile(file).GetDataObject<JukeboxProjectInfo>().Valid);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AlbumIsEmptyWithOnlyAUpcAndClearDropsTheUpc()
        {
            // The UPC alone does not count against IsEmpty, and a null field is accepted like an
            // empty one.
            var album = new AlbumInfo(string.Empty, null, string.Empty, "0123456789012");
            Assert.True(album.IsEmpty);

            album.Performer = "Band";
            Assert.False(album.IsEmpty);

            // Clear empties the UPC as well, even though a UPC alone still left the album empty.
            album.Clear();
            Assert.True(album.IsEmpty);
            Assert.Equal(string.Empty, album.UPC);
        }
    }
}
