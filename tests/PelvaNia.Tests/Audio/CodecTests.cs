/*
 * Checks EncodersDecoders: the bitrates each encoder carries for the five qualities, how the saved
 * quality setting changes the MP3 row, and the file type lists built for dialogs and messages.
 */
using RCEngineLib;
using RcAudio;
using Xunit;

namespace PelvaNia.Tests.Audio
{
    /// <summary>The encoder table, its settings and the file type lists.</summary>
    public class CodecTests
    {
        /// <summary>
        /// Orders the five qualities from Poor to Best, so a whole encoder row compares as one
        /// array.
        /// </summary>
        static int[] Rates(CodecInfo codec)
        {
            EncoderQualities q = codec.EncoderQualities;
            return new[] { q.Poor, q.Normal, q.Good, q.Better, q.Best };
        }

        [Fact]
        public void EncodersCarryTheirBitratesAndTheSavedQualityPicksMp3Vbr()
        {
            Assert.Equal(new[] { 64, 0, 96, 0, 128 }, Rates(EncodersDecoders.GetAudioCodecType(EncoderType.ET_AAC, EncoderQuality.Good)));
            Assert.Equal(new[] { 128, 192, 0, 256, 384 }, Rates(EncodersDecoders.GetAudioCodecType(EncoderType.ET_AC3, EncoderQuality.Good)));
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Rates(EncodersDecoders.GetAudioCodecType(EncoderType.ET_FLAC, EncoderQuality.Good)));
            Assert.Equal("", EncodersDecoders.GetAudioCodecType(EncoderType.ET_UNDEFINED, EncoderQuality.Good).Extension);

            var settings = RcAudio.Properties.Settings.Default;
            // The quality setting is the library's shared instance, so it is saved here and
            // restored in finally.
            int saved = settings.EncoderQuality;
            try
            {
                // With the VBR flag set, the MP3 row ends in 0 at Best, where it has 320 without
                // the flag.
                settings.EncoderQuality = (int)(EncoderQuality.VBR | EncoderQuality.Good);
                Assert.Equal(new[] { 96, 128, 192, 256, 0 }, Rates(EncodersDecoders.GetAudioCodecType(EncoderType.ET_MP3, EncoderQuality.Good)));
                settings.EncoderQuality = (int)EncoderQuality.Good;
                Assert.Equal(new[] { 96, 128, 192, 256, 320 }, Rates(EncodersDecoders.GetAudioCodecType(EncoderType.ET_MP3, EncoderQuality.Good)));
            }
            finally
            {
                settings.EncoderQuality = saved;
            }
        }

        [Fact]
        public void FileTypesAreListedForDialogsAndMessages()
        {
            // The search filter puts "*." before each extension; the comma list joins the bare
            // extensions with ", ".
            Assert.Equal(new[] { "*.m3u", "*.wpl", "*.asx" }, EncodersDecoders.GetSearchFilterList(EncodersDecoders.PlaylistList));
            Assert.Equal("m3u, wpl, asx", EncodersDecoders.GetCommaDelimitedList(EncodersDecoders.GetList(EncodersDecoders.PlaylistList)));
        }
    }
}
