// Stand-in for the GData .NET client library's YouTube parts (Google.YouTube,
// Google.GData.YouTube, Google.GData.Extensions.MediaRss): request settings, the request with its
// upload, the video and its Atom entry.
using System.Collections.Generic;
using System.Security;
using System.Text;
using Google.GData.Client;
using Google.GData.Client.ResumableUpload;
using Google.GData.Extensions.MediaRss;
using Google.GData.YouTube;

namespace Google.GData.Extensions.MediaRss
{
    public class MediaCategory
    {
        public MediaCategory(string value, string scheme)
        {
            Value = value;
            Scheme = scheme;
        }

        public string Value { get; set; }
        public string Scheme { get; set; }
    }
}

namespace Google.GData.YouTube
{
    /// <summary>
    /// Empty here apart from the inherited async events, unlike the library's YouTubeService, which
    /// has its own constructors and query and insert methods.
    /// </summary>
    public class YouTubeService : AsyncDataHandler
    {
    }

    public class YouTubeEntry : AtomEntry
    {
        private readonly Google.YouTube.Video video;

        /// <summary>
        /// Only Video builds one in this stub; the library's YouTubeEntry has a public
        /// parameterless constructor.
        /// </summary>
        internal YouTubeEntry(Google.YouTube.Video video)
        {
            this.video = video;
        }

        public override MediaFileSource MediaSource
        {
            get { return video.MediaSource; }
        }

        public override string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<entry xmlns='http://www.w3.org/2005/Atom' xmlns:media='http://search.yahoo.com/mrss/' xmlns:yt='http://gdata.youtube.com/schemas/2007'><media:group>");
            sb.Append("<media:title type='plain'>" + SecurityElement.Escape(video.Title) + "</media:title>");
            sb.Append("<media:description type='plain'>" + SecurityElement.Escape(video.Description) + "</media:description>");
            foreach (MediaCategory c in video.Tags)
            {
                sb.Append("<media:category scheme='" + SecurityElement.Escape(c.Scheme) + "'>" + SecurityElement.Escape(c.Value) + "</media:category>");
            }

            sb.Append("<media:keywords>" + SecurityElement.Escape(video.Keywords) + "</media:keywords>");
            if (video.Private)
            {
                sb.Append("<yt:private/>");
            }

            sb.Append("</media:group></entry>");
            return sb.ToString();
        }
    }
}

namespace Google.YouTube
{
    public class YouTubeRequestSettings
    {
        public YouTubeRequestSettings(string applicationName, string developerKey, string userName, string passWord)
        {
            AppName = applicationName;
            DeveloperKey = developerKey;
            Credentials = new GDataCredentials(userName, passWord);
        }

        public string AppName { get; private set; }
        public string DeveloperKey { get; private set; }
        public GDataCredentials Credentials { get; private set; }
    }

    public class YouTubeRequest
    {
        public YouTubeRequest(YouTubeRequestSettings settings)
        {
            Settings = settings;
            Service = new YouTubeService();
        }

        public YouTubeRequestSettings Settings { get; private set; }
        public YouTubeService Service { get; private set; }

        /// <summary>Uploads the video through its resumable-create link and waits for the end.</summary>
        public Video Upload(Video video)
        {
            ClientLoginAuthenticator auth = new ClientLoginAuthenticator(Settings.AppName, ServiceNames.YouTube, Settings.Credentials);
            auth.DeveloperKey = Settings.DeveloperKey;
            new ResumableUploader(25).Insert(auth, video.YouTubeEntry, null);
            return video;
        }
    }

    public class Video
    {
        public Video()
        {
            Tags = new List<MediaCategory>();
            YouTubeEntry = new YouTubeEntry(this);
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public List<MediaCategory> Tags { get; private set; }
        public string Keywords { get; set; }
        public bool Private { get; set; }
        public MediaFileSource MediaSource { get; set; }
        public YouTubeEntry YouTubeEntry { get; private set; }
    }
}
