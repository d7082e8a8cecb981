/*
 * Checks how RcAudio turns lengths into text and files: QuickFindItem's duration and size,
 * CustomComparer's column sort, and AudioHelper's time, file name, M3U export and rip-speed
 * helpers. Library items take their length in 100-nanosecond ticks, and CD tracks and track times
 * take theirs in sectors of 1/75 second.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using RcAudio;
using Xunit;

namespace PelvaNia.Tests.Audio
{
    /// <summary>Durations and sizes as the library and track lists show them, the library's sorting, file names and playlist export.</summary>
    public class FormattingTests
    {
        static QuickFindItem Song(string name, long seconds, string ext = ".mp3")
        {
            // Seconds times 10,000,000 gives ticks, so Song("a", 205) holds 2,050,000,000 ticks.
            return new QuickFindItem(1, name, seconds * 10000000L, ext, "", "4096", "Band", "Album", "Rock", "", "C:/Music/" + name + ext);
        }

        [Fact]
        public void LibraryItemsShowTheirDurationAndSize()
        {
            Assert.Equal("3:25", Song("a", 205).Duration);
            // Under an hour the text is m:ss; from 3600 seconds an hour field is added, as 3723
            // seconds shows 1:02:03.
            Assert.Equal("1:00:00", Song("a", 3600).Duration);
            Assert.Equal("1:02:03", Song("a", 3723).Duration);
            Assert.Equal(205, Song("a", 205).DurationSeconds);
            // An empty size string reads as -1.
            Assert.Equal(-1, new QuickFindItem(1, "a", 0, ".mp3", "", "", "", "", "", "", "a.mp3").Size);

            // A CD track's 15375 sectors divided by 75 give 205 seconds.
            var cdTrack = new QuickFindItem("Track 1", 15375, "Track", "", "0", "Band", "", "Album", "Rock", @"Z:\", @"Z:\Track01.cda");
            Assert.Equal(205, cdTrack.DurationSeconds);
            Assert.Equal("3:25", cdTrack.Duration);
            Assert.Equal(PelvaNia.Properties.Resources.RcsUnknown, new QuickFindItem().Duration);
        }

        [Fact]
        public void TrackTimesCountWholeSeconds()
        {
            // Part seconds are dropped here: 15374 sectors are 204.99 seconds and show 3:24, where
            // DiscTaskHelper.FormatTime rounds up.
            Assert.Equal("3:24", AudioHelper.FormatTime(15374));
            Assert.Equal("3:25", AudioHelper.FormatTime(15375L));
            Assert.Equal("1:00:00", AudioHelper.FormatTime(270000));
        }

        [Fact]
        public void LibrarySortsByTheClickedColumn()
        {
            QuickFindItem nine = Song("b", 540, ".wma"), ten = Song("a", 600, ".mp3");

            // The Length column compares 540 against 600 seconds; Descending turns the sign
            // around.
            Assert.True(new CustomComparer(PelvaNia.Properties.Resources.RcsLength, ListSortDirection.Ascending).Compare(nine, ten) < 0);
            Assert.True(new CustomComparer(PelvaNia.Properties.Resources.RcsLength, ListSortDirection.Descending).Compare(nine, ten) > 0);
            Assert.True(new CustomComparer(RcAudio.Properties.Resources.QuickFind_NameHeader, ListSortDirection.Ascending).Compare(nine, ten) > 0);
            Assert.True(new CustomComparer(RcAudio.Properties.Resources.QuickFind_TypeHeader, ListSortDirection.Ascending).Compare(nine, ten) > 0);
            Assert.True(new CustomComparer("no such column", ListSortDirection.Ascending).Compare(nine, ten) > 0);
            // Against an object that is not a QuickFindItem, the comparer returns 0.
            Assert.Equal(0, new CustomComparer("no such column", ListSortDirection.Ascending).Compare(nine, "a"));
        }

        [Fact]
        public void DefaultFileNamesCarryTheTaskNameAndTheTime()
        {
            // The spaces leave the task name, and a date and a six-digit time come before the
            // extension.
            Assert.Matches(@"^SavePlaylist_\d\d-\d\d-\d{4}_\d{6}\.m3u$", AudioHelper.GenerateDefaultFileName("Save Playlist", "m3u"));
        }

        [Fact]
        public void PlaylistsAreExportedAsM3U()
        {
            string intro = Path.Combine("Music", "intro.mp3"), outro = Path.Combine("Music", "outro.mp3"), gone = Path.Combine("Music", "gone.mp3");
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            AudioHelper.WriteM3UHeader(ref writer);
            AudioHelper.WriteM3UEntry(ref writer, "Intro", "Band", intro, 5);
            AudioHelper.WriteM3UEntry(ref writer, "", "", outro, 245);
            AudioHelper.WriteM3UEntry(ref writer, "Gone", "Band", gone, -1);
            writer.Flush();

            string nl = Environment.NewLine;
            // A duration under 10 is padded to two digits. With both title and performer empty,
            // the file's name without its extension is used. A negative duration writes the path
            // with no #EXTINF line.
            Assert.Equal("#EXTM3U" + nl + "#EXTINF:05,Intro_Band" + nl + intro + nl + "#EXTINF:245,outro" + nl + outro + nl + gone + nl,
                         Encoding.Default.GetString(stream.ToArray()));
        }

        [Fact]
        public void RipTimeEstimateAveragesTheSpeedSamples()
        {
            int sum = 0, samples = 0;
            AudioHelper.CalculateAverageSectorsPerSecond(25, ref sum, ref samples);
            // The first two samples give (25 + 26) / 2 = 25.5; a zero speed is not counted, so the
            // sample count stays 2 and the average holds.
            Assert.Equal(25.5, AudioHelper.CalculateAverageSectorsPerSecond(26, ref sum, ref samples));
            Assert.Equal(25.5, AudioHelper.CalculateAverageSectorsPerSecond(0, ref sum, ref samples));
            Assert.Equal(2, samples);

            string filter;
            // Patterns are joined with semicolons.
            AudioHelper.BuildFilterString(new List<string> { "*.mp3", "*.wav" }, out filter);
            Assert.Equal("*.mp3;*.wav", filter);
        }
    }
}
