/*
 * Wraps a track and its number for list display. The display text and formatted length are built
 * once in the constructor, so ToString only returns a stored string. TrackNumber and Length can be
 * set later, but changing TrackNumber does not rebuild DisplayName. A null track leaves both
 * DisplayName and Length null.
 */
using System.Windows;
using RCEngineLib;

namespace RcAudio
{
    /// <summary>
    /// A track info item that is shown in the ListBox
    /// </summary>
    /// <remarks>
    /// This represents a Selected Track in place of the
    /// TrackPx object to allow easy binding to the ListBox
    /// and speed up the ToString() operation.
    /// </remarks>
    public class ConvertTrackInfoItem
    {
        ITrackPx _track;

        string _DisplayName;
        string _Length;
        int _TrackNumber;

        public ConvertTrackInfoItem(ITrackPx track, int trackNumber)
        {
            _track = track;
            _TrackNumber = trackNumber;

            if (_track != null)
            {
                if (!string.IsNullOrEmpty(_track.title))
                {
                    // D2 zero-pads the number, so track 3 titled Intro shows as "03 - Intro".
                    _DisplayName = string.Format("{0:D2} - {1}", _TrackNumber, _track.title);
                }
                else
                {
                    // Without a title the number appears twice, padded and then plain: track 7
                    // gives "07 - ", then the resource text, then " 7".
                    _DisplayName = string.Format("{0:D2} - {1} {0}", _TrackNumber, PelvaNia.Properties.Resources.RcsTrack);
                }

                // Length is formatted only here and is not refreshed from the track afterwards.
                _Length = Valletra.RCPlugin.RcBurnSupport.DiscTaskHelper.FormatTime(_track.Length);
            }
        }

        #region ToString()
        public override string ToString()
        {
            return DisplayName;
        }
        #endregion

        #region DisplayName
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
        }
        #endregion

        #region Length
        public string Length
        {
            get
            {
                return _Length;
            }
            set
            {
                _Length = value;
            }
        }
        #endregion

        #region TrackNumber
        public int TrackNumber
        {
            get
            {
                return _TrackNumber;
            }
            set
            {
                _TrackNumber = value;
            }
        }
        #endregion

        #region TrackPx
        public ITrackPx TrackPx
        {
            get
            {
                return _track;
            }
        }
        #endregion
    }

}
