// Stands in for the Windows Media Player control (WMPLib.WindowsMediaPlayerClass), which these machines lack.
// Media items read the tags and length of their file through TagLib#; playlists are read from M3U, WPL and ASX files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace WMPLib
{
    public class WindowsMediaPlayerClass : IWMPPlayer4
    {
        private readonly Settings _Settings = new Settings();

        /// <summary>The player generation this stands in for; callers read the major version before the first dot.</summary>
        public string versionInfo
        {
            get { return "12.0"; }
        }

        public string uiMode { get; set; }

        public IWMPSettings settings
        {
            get { return _Settings; }
        }

        public IWMPMedia newMedia(string bstrURL)
        {
            return new Media(bstrURL);
        }

        /// <summary>
        /// An empty URL gives a new empty playlist; otherwise the playlist file is read. A file of
        /// another kind gives null.
        /// </summary>
        public IWMPPlaylist newPlaylist(string bstrName, string bstrURL)
        {
            if (string.IsNullOrEmpty(bstrURL))
                return new Playlist(new List<string>());

            List<string> entries = ReadEntries(bstrURL);
            return entries == null ? null : new Playlist(entries);
        }

        private static List<string> ReadEntries(string path)
        {
            string ext = Path.GetExtension(path).ToLowerInvariant();
            IEnumerable<string> refs;
            if (ext == ".m3u")
            {
                refs = File.ReadAllLines(path, Encoding.Default)
                           .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"));
            }
            else if (ext == ".wpl" || ext == ".asx")
            {
                // WPL: <media src=...>; ASX: <ref href=...>, its tags in any case.
                string element = ext == ".wpl" ? "media" : "ref";
                string attribute = ext == ".wpl" ? "src" : "href";
                refs = XDocument.Load(path).Descendants()
                           .Where(e => string.Equals(e.Name.LocalName, element, StringComparison.OrdinalIgnoreCase))
                           .SelectMany(e => e.Attributes())
                           .Where(a => string.Equals(a.Name.LocalName, attribute, StringComparison.OrdinalIgnoreCase))
                           .Select(a => a.Value);
            }
            else
            {
                return null;
            }

            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            return refs.Select(r => Resolve(dir, r)).ToList();
        }

        /// <summary>Entries relative to the playlist are taken from its folder; streams stay as they are.</summary>
        private static string Resolve(string dir, string entry)
        {
            if (entry.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                return new Uri(entry).LocalPath;
            if (entry.Contains("://"))
                return entry;
            return Path.GetFullPath(Path.Combine(dir, entry));
        }

        private class Settings : IWMPSettings
        {
            public bool autoStart { get; set; }
        }

        private class Playlist : IWMPPlaylist
        {
            private readonly List<IWMPMedia> _Items;

            public Playlist(List<string> urls)
            {
                _Items = urls.Select(u => (IWMPMedia)new Media(u)).ToList();
            }

            public int count
            {
                get { return _Items.Count; }
            }

            public IWMPMedia this[int lIndex]
            {
                get { return _Items[lIndex]; }
            }
        }

        private class Media : IWMPMedia
        {
            private readonly string _Url;
            private bool _Read;
            private string _Title;
            private string _Author;
            private string _Composer;
            private double _Duration;

            public Media(string url)
            {
                _Url = url;
            }

            public string sourceURL
            {
                get { return _Url; }
            }

            public double duration
            {
                get { Read(); return _Duration; }
            }

            /// <summary>
            /// As the player does, an untagged file's title is its file name; other attributes it
            /// lacks are empty.
            /// </summary>
            public string getItemInfo(string bstrItemName)
            {
                Read();
                switch (bstrItemName)
                {
                    case "Title":
                        return string.IsNullOrEmpty(_Title) ? Path.GetFileNameWithoutExtension(_Url) : _Title;
                    case "Author":
                        return _Author ?? string.Empty;
                    case "WM/Composer":
                        return _Composer ?? string.Empty;
                }
                return string.Empty;
            }

            private void Read()
            {
                if (_Read)
                    return;
                _Read = true;
                if (!File.Exists(_Url))
                    return;
                try
                {
                    using (TagLib.File file = TagLib.File.Create(_Url))
                    {
                        _Title = file.Tag.Title;
                        _Author = file.Tag.FirstPerformer;
                        _Composer = file.Tag.FirstComposer;
                        _Duration = file.Properties.Duration.TotalSeconds;
                    }
                }
                catch (Exception)
                {
                    // A file TagLib# cannot read has no tags and no length, as with the player.
                }
            }
        }
    }
}
