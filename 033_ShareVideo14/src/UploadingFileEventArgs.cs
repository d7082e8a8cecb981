/*
 * Holds upload details such as title, description, tag, category, privacy and album or location
 * identifiers. The constructor sets every string to empty, Category to null and both flags to
 * false, so strings are never null unless a caller assigns null.
 */
using System;
using System.ComponentModel;
using ShareAPI;

namespace ShareVideo14
{
    public sealed class UploadingFileEventArgs : EventArgs
    {
        public UploadingFileEventArgs()
        {
            FileTitle = string.Empty;
            DescritionText = string.Empty;
            Tag = string.Empty;
            Category = null;

            AlbumID = string.Empty;
            LocationID = string.Empty;
            IsNewAlbum = false;
            IsPrivate = false;
        }

        public string FileTitle { get; set; }
        public string DescritionText { get; set; }
        public string Tag { get; set; }
        public ShareAPI.Category Category { get; set; }
        public bool IsPrivate { get; set; }

        public string AlbumID { get; set; }
        public string LocationID { get; set; }
        public bool IsNewAlbum { get; set; }
    }
}
