/*
 * Holds album-level disc metadata (title, performer, composer, UPC) as plain strings.
 * TrackPropertiesDlg fills one from its album editors and loads one back into them.
 */
namespace RcAudio
{
    public class AlbumInfo 
    {
        private string _title = string.Empty;
        private string _performer = string.Empty;
        private string _composer = string.Empty;
        private string _upc = string.Empty;
        
        public AlbumInfo() { }

        /// <summary>
        /// The setters store each argument as given, so a null argument stays null rather than
        /// becoming empty.
        /// </summary>
        public AlbumInfo(string title, string performer, string composer, string upc) 
        {
            Title = title;
            Performer = performer;
            Composer = composer;
            UPC = upc;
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

        public string UPC
        {
            get { return _upc; }
            set { _upc = value; }
        }

        /// <summary>
        /// True when title, performer and composer are all null or empty. The UPC is not consulted,
        /// so an album holding only a UPC such as 0123456789012 still reads as empty.
        /// </summary>
        public bool IsEmpty
        {
            get 
            {
                return (string.IsNullOrEmpty(_title) &&
                        string.IsNullOrEmpty(_performer) &&
                        string.IsNullOrEmpty(_composer)); 
            }
        }

        public void Clear()
        {
            _title = string.Empty;
            _performer = string.Empty;
            _composer = string.Empty;
            _upc = string.Empty;
        }
    }
}
