// Stand-in for the GData .NET client library (Google.GData.Client): credentials, authenticators,
// media sources, links and the async event plumbing that ShareAPI's YouTube upload uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace Google.GData.Client
{
    public class GDataCredentials
    {
        public GDataCredentials(string username, string password)
        {
            // The password argument is dropped in this stub, unlike the library's
            // GDataCredentials, which keeps it as its Password.
            Username = username;
        }

        public string Username { get; set; }
    }

    public static class ServiceNames
    {
        public const string YouTube = "youtube";
    }

    public abstract class Authenticator
    {
        public string DeveloperKey { get; set; }

        /// <summary>Adds the sign-in and developer key headers to a request.</summary>
        public virtual void ApplyAuthenticationToRequest(HttpWebRequest request)
        {
            if (!string.IsNullOrEmpty(DeveloperKey))
            {
                request.Headers.Add("X-GData-Key", "key=" + DeveloperKey);
            }
        }
    }

    /// <summary>
    /// Plain sign-in stand-in: it does not log in itself, it names the account in the GoogleLogin
    /// header.
    /// </summary>
    public class ClientLoginAuthenticator : Authenticator
    {
        /// <summary>
        /// The application and service names are ignored here, while the library's
        /// ClientLoginAuthenticator uses them to get a ClientLogin token.
        /// </summary>
        public ClientLoginAuthenticator(string applicationName, string serviceName, GDataCredentials credentials)
        {
            Credentials = credentials;
        }

        public GDataCredentials Credentials { get; private set; }

        public override void ApplyAuthenticationToRequest(HttpWebRequest request)
        {
            base.ApplyAuthenticationToRequest(request);
            request.Headers.Add("Authorization", "GoogleLogin auth=" + Credentials.Username);
        }
    }

    public class MediaFileSource
    {
        public MediaFileSource(string fileName, string contentType)
        {
            FileName = fileName;
            ContentType = contentType;
        }

        public string FileName { get; private set; }
        public string ContentType { get; private set; }

        public Stream GetDataStream()
        {
            return File.OpenRead(FileName);
        }

        public static string GetContentTypeForFileName(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".avi": return "video/avi";
                case ".wmv": return "video/x-ms-wmv";
                case ".asf": return "video/x-ms-asf";
                case ".mov":
                case ".qt": return "video/quicktime";
                case ".mpeg":
                case ".mpg": return "video/mpeg";
                case ".mp4":
                case ".m4v": return "video/mp4";
                case ".3gp": return "video/3gpp";
                case ".m2ts": return "video/MP2T";
                case ".ogg":
                case ".ogv": return "video/ogg";
                case ".flv": return "video/x-flv";
                case ".mkv": return "video/x-matroska";
                default: return "application/octet-stream";
            }
        }
    }

    public class AtomLink
    {
        public AtomLink(string href)
        {
            HRef = href;
        }

        public string HRef { get; set; }
        public string Rel { get; set; }
    }

    public class AtomLinkCollection : List<AtomLink>
    {
        public AtomLink FindService(string rel)
        {
            return Find(l => l.Rel == rel);
        }
    }

    public abstract class AtomEntry
    {
        private readonly AtomLinkCollection links = new AtomLinkCollection();

        public AtomLinkCollection Links
        {
            get { return links; }
        }

        /// <summary>The entry's Atom XML, sent as the metadata of an upload.</summary>
        public abstract string ToXml();

        /// <summary>The media to upload with this entry, or null.</summary>
        public abstract MediaFileSource MediaSource { get; }
    }

    public delegate void AsyncOperationProgressEventHandler(object sender, AsyncOperationProgressEventArgs e);
    public delegate void AsyncOperationCompletedEventHandler(object sender, AsyncOperationCompletedEventArgs e);

    public class AsyncOperationProgressEventArgs : ProgressChangedEventArgs
    {
        public AsyncOperationProgressEventArgs(int percent, long position, Uri uri, string httpVerb, object userState)
            : base(percent, userState)
        {
            Position = position;
            Uri = uri;
            HttpVerb = httpVerb;
        }

        public long Position { get; private set; }
        public Uri Uri { get; private set; }
        public string HttpVerb { get; private set; }
    }

    public class AsyncOperationCompletedEventArgs : AsyncCompletedEventArgs
    {
        public AsyncOperationCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }

    /// <summary>Raises the progress and completion events of async operations.</summary>
    public class AsyncDataHandler
    {
        public event AsyncOperationProgressEventHandler AsyncOperationProgress;
        public event AsyncOperationCompletedEventHandler AsyncOperationCompleted;

        protected void OnProgress(AsyncOperationProgressEventArgs e)
        {
            AsyncOperationProgress?.Invoke(this, e);
        }

        protected void OnCompleted(AsyncOperationCompletedEventArgs e)
        {
            AsyncOperationCompleted?.Invoke(this, e);
        }
    }
}
