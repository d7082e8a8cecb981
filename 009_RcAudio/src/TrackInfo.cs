/*
 * Holds one track's editable metadata: title, performer, composer, ISRC and pregap.
 * TrackPropertiesDlg builds a fresh one from its editors on each read of its TrackInfo property
 * and copies one into them on write.
 */
namespace RcAudio
{
    public class TrackInfo
    {
       private int _pregap;
       private string _title = string.Empty;
       private string _performer = string.Empty;
       private string _composer = string.Empty;
       private string _isrc = string.Empty;

       public TrackInfo() { }
       public TrackInfo(string title, string performer, string composer, string isrc, int pregap) 
       {
           Title = title;
           Performer = performer;
           Composer = composer;
           ISRC = isrc;
           Pregap = pregap;
       }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Performer
        {
            get { return _performer; }
            set { _performer = value; }
        }

        public string Composer
        {
            get { return _composer; }
            set { _composer = value; }
        }

        public string ISRC
        {
            get { return _isrc; }
            set { _isrc = value; }
        }

        /// <summary>
        /// There is no range check here. The dialog's spinner limits the value to 0 through 20, and
        /// the dialog's MULTI_VALUES constant is -1.
        /// </summary>
        public int Pregap
        {
            get { return _pregap; }
            set { _pregap = value; }
        }
    }
}
