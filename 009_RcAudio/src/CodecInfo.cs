/*
 * Describes one audio format: its encoder type, display description, file extension, per-quality
 * bitrate table and VBR flag. A constructor sets these once and getters read them back. Two
 * constructors build encoder entries, either from a ready EncoderQualities or from five bitrates
 * they wrap. The third builds a description-and-extension entry with IsEncoder false, no qualities
 * and EncoderType left at its default. ToString returns the description, so lists of these show
 * that text.
 */
using PelvaNia.Framework;
using RCEngineLib;

namespace RcAudio
{
    public class CodecInfo
    {
        string _Description;
        string _Extension;
        EncoderType _EncoderType;
        bool _VBR;
        EncoderQualities _Qualities;
        bool _IsEncoder;

        public CodecInfo(EncoderType type, string description, string extension,
                         EncoderQualities qualities)
        {
            _EncoderType = type;
            _Description = description;
            _Extension = extension;
            _Qualities = qualities;
            _IsEncoder = true;
        }

        /// <summary>
        /// Bitrates are wrapped in the order poor, normal, good, better, best. This constructor
        /// also takes the VBR flag, which the first constructor leaves false.
        /// </summary>
        public CodecInfo(EncoderType type, string description, string extension,
                         int poor, int normal, int good, int better, int best, bool vbr)
        {
            _EncoderType = type;
            _Description = description;
            _Extension = extension;
            _Qualities = new EncoderQualities(poor, normal, good, better, best);
            _VBR = vbr;
            _IsEncoder = true;
        }

        /// <summary>
        /// Only used to wrap returned audio type and file extension
        /// info from CanBurn
        /// </summary>
        public CodecInfo(string description, string extension)
        {
            _Description = description;
            _Extension = extension;
            _IsEncoder = false;
            // EncoderQualities reads back as null for these description-only entries.
            _Qualities = null;
            _VBR = false;
        }

        public bool IsEncoder
        {
            get
            {
                return _IsEncoder;
            }
        }

        public EncoderType EncoderType
        {
            get
            {
                return _EncoderType;
            }
        }

        public EncoderQualities EncoderQualities
        {
            get
            {
                return _Qualities;
            }
        }

        public bool VBR
        {
            get
            {
                return _VBR;
            }
        }

        public override string ToString()
        {
            return _Description;
        }

        public string Description
        {
            get
            {
                return _Description;
            }
        }

        public string Extension
        {
            get
            {
                return _Extension;
            }
        }

    }
}
