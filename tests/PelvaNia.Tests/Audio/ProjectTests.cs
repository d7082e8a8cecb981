using System.IO;
using PelvaNia.Framework;
using RcAudio;
using Xunit;

namespace PelvaNia.Tests.Audio
{
    /// <summary>The audio CD and jukebox projects, as the tasks save them and read them back, and the album record.</summary>
    public class ProjectTests
    {
        [Fact]
        public void AudioCdProjectIsWrittenAndReadBack()
        {
            var saved = new AudioCDProjectInfo { Version = 1, AlbumTitle = "Album", AlbumPerformer = "Band", AlbumComposer = "Writer", AlbumUPC = "0123456789012" };
            saved.Files.AddItem(new AudioCDSaveFileInfo(@"C:\Music\a.wav", "Intro", "Band", "Writer", "USABC1234567", 2));
            saved.Files.AddItem(new AudioCDSaveFileInfo(@"C:\Music\b.wav", "Outro", "", "", "", 0));
            string file = Path.GetTempFileName();
            try
            {
                Assert.True(RcProjectFile.ProjectSaveFile(file, "10253C4C-229D-4c87-8D1D-169EFDFED869", saved).Valid);
                ProjectFileInfo loaded = RcProjectFile.ProjectLoadFile(file);
                AudioCDProjectInfo info = loaded.GetDataObject<AudioCDProjectInfo>();

                Assert.True(info.Valid);
                Assert.Equal("10253C4C-229D-4c87-8D1D-169EFDFED869", loaded.TaskKey);
                Assert.Equal(new[] { "Album", "Band", "Writer", "0123456789012" }, new[] { info.AlbumTitle, info.AlbumPerformer, info.AlbumComposer, info.AlbumUPC });
                Assert.Equal(2, info.Files.Items.Length);
                var first = (AudioCDSaveFileInfo)info.Files.Items[0];
                Assert.Equal(new object[] { @"C:\Music\a.wav", "Intro", "Band", "Writer", "USABC1234567", 2 },
                             new object[] { first.SourcePath, first.TrackTitle, first.TrackPerformer, first.TrackComposer, first.ISRC, first.Pregap });
                Assert.Equal("Outro", ((AudioCDSaveFileInfo)info.Files.Items[1]).TrackTitle);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void JukeboxProjectIsWrittenAndReadBackAndAnUnversionedOneIsNot()
        {
            var saved = new JukeboxProjectInfo { Version = 1 };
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
            var album = new AlbumInfo(string.Empty, null, string.Empty, "0123456789012");
            Assert.True(album.IsEmpty);

            album.Performer = "Band";
            Assert.False(album.IsEmpty);

            album.Clear();
            Assert.True(album.IsEmpty);
            Assert.Equal(string.Empty, album.UPC);
        }
    }
}
