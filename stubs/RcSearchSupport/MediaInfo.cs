// Stands in for the search service's media record (RcSearchSupport.SearchData.MediaInfo), members as RcAudio's QuickFind uses them.
namespace Valletra.RCPlugin.RcSearchSupport.SearchData
{
    /// <summary>A value: callers copy it and fill in what the service left empty.</summary>
    public struct MediaInfo
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Filename { get; set; }

        /// <summary>With the dot, e.g. ".mp3".</summary>
        public string FileExtension { get; set; }

        /// <summary>File size in bytes, as digits.</summary>
        public string Size { get; set; }

        public string Artist { get; set; }

        public string Album { get; set; }

        public string Genre { get; set; }

        /// <summary>In 100-nanosecond units; 0 when unknown.</summary>
        public long Duration { get; set; }
    }
}
