/*
 * Names library identifiers as GUID strings, which callers can parse with new Guid and pass to
 * ShellLibrary.Load.
 */
namespace PelvaNia.Framework.Libraries
{
    public class KnownFolders
    {
        public const string DocumentsLibrary = "7b0db17d-9cd2-4a93-9733-46cc89022e7c";
        public const string MusicLibrary = "2112AB0A-C86A-4ffe-A368-0DE96E47012E";
        public const string PicturesLibrary = "A990AE9F-A03B-4e80-94BC-9912D7504104";
        public const string VideosLibrary = "491E922F-5643-4af4-A7EB-4E7A138D8174";
        public const string RecordedTVLibrary = "1A6FDBA2-F42D-4358-A798-B74D745926C5";
    }
}
