/*
 * Checks DiscTaskHelper's rules: sizes in KB shown in larger units, sectors as seconds and clock
 * times at 75 a second, and names stripped of unwanted characters. It also checks comma lists and
 * the descriptions of discs and of a drive's supported media. Discs are built in memory with
 * DiscPx.CreateBlank and set by hand. Only the media test touches the engine's drive, which is why
 * the class shares a non-parallel collection with DataDiscJobTests.
 */
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using Xunit;

namespace PelvaNia.Tests.BurnSupport
{
    /// <summary>
    /// DiscTaskHelper's size, time and name rules and the disc and drive texts it builds. The media
    /// test changes the engine's shared first drive for a moment, so no other test runs meanwhile.
    /// </summary>
    [CollectionDefinition("RCEngine drive", DisableParallelization = true)]
    [Collection("RCEngine drive")]
    public class DiscTaskHelperTests
    {
        [Fact]
        public void SizesTakeTheLargestUnitBelow1024WithTheGivenDecimals()
        {
            // The value is divided by 1024 while the next unit still fits: 1536 KB is 1.5 MB, with
            // one decimal by default and two when asked.
            Assert.Equal("1023 KB", DiscTaskHelper.FormatKB(1023));
            Assert.Equal("1.5 MB", DiscTaskHelper.FormatKB(1536));
            Assert.Equal("1.50 MB", DiscTaskHelper.FormatKB(1536, 2));
            Assert.Equal("2.0 GB", DiscTaskHelper.FormatKB(2097152));
            // 3 × 1024³ KB is 3,221,225,472, above int's range, so the argument is built as a
            // long.
            Assert.Equal("3.0 TB", DiscTaskHelper.FormatKB(3L * 1024 * 1024 * 1024));
        }

        [Fact]
        public void TimesRoundPartSecondsUpAndShowHoursFromAnHour()
        {
            Assert.Equal(0, DiscTaskHelper.SectorsToSeconds(0));
            Assert.Equal(1, DiscTaskHelper.SectorsToSeconds(75));
            // 76 sectors are 1.01 seconds, which is rounded up to 2.
            Assert.Equal(2, DiscTaskHelper.SectorsToSeconds(76));
            Assert.Equal(150, DiscTaskHelper.SecondsToSectors(2));
            // FormatTime rounds up the same way, so 76 sectors show 0:02.
            Assert.Equal("0:02", DiscTaskHelper.FormatTime(76));
            Assert.Equal("1:00", DiscTaskHelper.FormatTime(4500L));
            // 3599 seconds stay m:ss at 59 minutes; 3600 seconds, which is 270,000 sectors, add
            // the hour field.
            Assert.Equal("59:59", DiscTaskHelper.FormatTime(3599L * 75));
            Assert.Equal("1:00:00", DiscTaskHelper.FormatTime(270000));
            Assert.Equal("1:01:05", DiscTaskHelper.FormatTime(3665L * 75));
        }

        [Fact]
        public void NamesLoseTheirBadCharactersAndPathsTheirTrailingDotsFirst()
        {
            // Drops *, /, :, ;, ? and \ from the volume name.
            Assert.Equal("MyDisc2024", DiscTaskHelper.TrimBadVolumeNameChars("My*Disc/2:0;2?4\\"));
            Assert.Equal("Live", DiscTaskHelper.TrimBadFileNameChars("Li/ve"));
            // The trailing dots go first, and then the slash.
            Assert.Equal("MusicLive", DiscTaskHelper.TrimBadPathChars("Music/Live.."));
            // The dots are trimmed before the bad characters go, so a dot before one stays.
            Assert.Equal("Live.", DiscTaskHelper.TrimBadPathChars("Live./"));
        }

        [Fact]
        public void ListsSkipEmptyPartsAfterTheFirst()
        {
            var list = new System.Text.StringBuilder();
            // The first entry is added with no separator; empty and null entries after it add
            // nothing.
            DiscTaskHelper.AppendStringToList(list, "CD-R");
            DiscTaskHelper.AppendStringToList(list, "");
            DiscTaskHelper.AppendStringToList(list, null);
            DiscTaskHelper.AppendStringToList(list, "Closed");
            Assert.Equal("CD-R, Closed", list.ToString());
        }

        [Fact]
        public void SupportedMediaAreListedInOrderOrUnknown()
        {
            // get_drive(0) on a new engine object gives the shared first drive, so its setting is
            // saved and put back in finally.
            DrivePx drive = new EnginePxClass().get_drive(0);
            MediaPhysicalType supported = drive.SupportedMedia;
            try
            {
                drive.SupportedMedia = MediaPhysicalType.mtBluRayRe | MediaPhysicalType.mtDvdPr | MediaPhysicalType.mtCdr;
                // Kinds are listed CD, DVD, BD, whatever order the flags were combined in.
                Assert.Equal("CD-R, DVD+R, BD-RE", DiscTaskHelper.GetSupportedMediaString(drive));
                // DVD-ROM PPT/OPT are not among the listed kinds.
                drive.SupportedMedia = MediaPhysicalType.mtDvdRomPpt;
                Assert.Equal("Unknown", DiscTaskHelper.GetSupportedMediaString(drive));
            }
            finally
            {
                drive.SupportedMedia = supported;
            }
        }

        [Fact]
        public void DiscTypeNamesKindStateSessionsContentAndRecordingMode()
        {
            // A blank CD-RW shows its kind, Blank and Erasable.
            Assert.Equal("CD-RW, Blank, Erasable", DiscTaskHelper.GetBasicDiscTypeString(DiscPx.CreateBlank(MediaPhysicalType.mtCdRw)));

            DiscPx written = DiscPx.CreateBlank(MediaPhysicalType.mtCdr);
            written.Blank = false;
            written.Free = 0;
            written.Used = 4500;
            written.Tracks.Add(new TrackPx { TrackType = TrackType.trkData });
            written.Tracks.Add(new TrackPx { TrackType = TrackType.trkData });
            written.AtOnceType = RecordType.ttRecordTrackAtOnce;
            written.VolumeLabel = "BACKUP";
            // With no space free the disc reads Closed, and two CD tracks make it Multi-session.
            // The record mode and the volume label in parentheses follow, and the text ends with a
            // space.
            Assert.Equal("CD-R, Closed, Multi-session, Data disc, Track at once (BACKUP) ", DiscTaskHelper.GetDiscTypeString(written, "none"));

            // An appendable disc with nothing free counts as a plain data disc; on DVD, tracks are borders.
            DiscPx dvd = DiscPx.CreateBlank(MediaPhysicalType.mtDvdPr);
            dvd.Blank = false;
            dvd.Tracks.Add(new TrackPx { TrackType = TrackType.trkData });
            dvd.Tracks.Add(new TrackPx { TrackType = TrackType.trkData });
            dvd.LogicalType = MediaLogicalType.mltAppendableDataDisc;
            Assert.Equal("DVD+R, Open, Multi-border, Data disc (appendable)", DiscTaskHelper.GetBasicDiscTypeString(dvd));
            dvd.Free = 0;
            Assert.Equal("Data disc", DiscTaskHelper.GetDiscLogicalType(dvd));

            DiscPx audio = DiscPx.CreateBlank(MediaPhysicalType.mtCdr);
            audio.Blank = false;
            audio.Free = 0;
            // 3725 × 75 sectors are 3725 seconds, that is 1 h 2 min 5 s.
            audio.Used = 3725 * 75;
            audio.Tracks.Add(new TrackPx { TrackType = TrackType.trkAudio });
            audio.AtOnceType = RecordType.ttRecordDiscAtOnce;
            // With no album info the parentheses read Unknown Album, and the time has two-digit
            // hours, 01:02:05, unlike FormatTime's 1:02:05.
            Assert.Equal("CD-R, Closed, Audio CD, Disc at once (Unknown Album, 01:02:05) ", DiscTaskHelper.GetDiscTypeString(audio, "none"));

            // A disc object that was never filled in gets the fallback text passed as the second
            // argument.
            Assert.Equal("none", DiscTaskHelper.GetDiscTypeString(new DiscPxClass(), "none"));
        }
    }
}
