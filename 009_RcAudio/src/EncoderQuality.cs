/*
 * Holds an encoder's bitrates for five quality levels, and separately a chosen level paired with
 * one bitrate. EncoderQualitySetting displays as a localized kbps label filled with the bitrate,
 * or as a best-quality label when the bitrate is zero. Its defaults are poor quality with bitrate
 * 0, which therefore display as best quality.
 */
using System.Text;
using RCEngineLib;
using PelvaNia.Framework;

namespace RcAudio
{
    public class EncoderQualities
    {
        public int Poor;
        public int Normal;
        public int Good;
        public int Better;
        public int Best;

        public EncoderQualities( int poor, int normal, int good, int better, int best )
        {
            Poor = poor;
            Normal = normal;
            Good = good;
            Better = better;
            Best = best;
        }

        public EncoderQualities()
        {
            // Every level starts at zero, the same value the setting shows as best quality.
            Poor = Normal = Good = Better = Best = 0;
        }
    }

    public class EncoderQualitySetting
    {
        public EncoderQuality Quality;
        public int BitRate;

        public EncoderQualitySetting()
        {
            BitRate = 0;
            Quality = EncoderQuality.EQ_Poor;
        }

        public EncoderQualitySetting(EncoderQuality quality, int bitRate)
        {
            BitRate = bitRate;
            Quality = quality;
        }

        public override string ToString()
        {
            if (BitRate != 0)
            {
                return string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsKbps"), BitRate.ToString());
            }

            return global::PelvaNia.Properties.Resources.RcsBestQuality;
        }
    }
}
