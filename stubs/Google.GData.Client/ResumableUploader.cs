// Stand-in for the GData .NET client library's resumable uploader
// (Google.GData.Client.ResumableUpload): starts an upload session at the entry's
// resumable-create link, then sends the media in chunks with Content-Range, raising progress and
// completion.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Google.GData.Client.ResumableUpload
{
    public class ResumableUploader : AsyncDataHandler
    {
        public const string CreateMediaRelation = "http://schemas.google.com/g/2005#resumable-create-media";

        private const int BlockSize = 64 * 1024;
        private readonly long chunkSize;
        private readonly Dictionary<object, bool> running = new Dictionary<object, bool>();

        /// <summary>chunkSize is in megabytes.</summary>
        public ResumableUploader(int chunkSize)
        {
            this.chunkSize = (long)Math.Max(1, chunkSize) * 1024 * 1024;
        }

        public void InsertAsync(Authenticator authentication, AtomEntry payload, object userData)
        {
            lock (running)
            {
                running[userData] = false;
            }

            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                bool cancelled = false;
                try
                {
                    cancelled = !Insert(authentication, payload, userData);
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                lock (running)
                {
                    running.Remove(userData);
                }

                OnCompleted(new AsyncOperationCompletedEventArgs(error, cancelled, userData));
            });
        }

        public void CancelAsync(object userData)
        {
            lock (running)
            {
                if (running.ContainsKey(userData))
                {
                    running[userData] = true;
                }
            }
        }

        private bool IsCancelled(object userData)
        {
            lock (running)
            {
                bool cancel;
                return userData != null && running.TryGetValue(userData, out cancel) && cancel;
            }
        }

        /// <summary>Uploads the entry and its media; returns false when cancelled.</summary>
        internal bool Insert(Authenticator authentication, AtomEntry payload, object userData)
        {
            AtomLink link = payload.Links.FindService(CreateMediaRelation);
            MediaFileSource media = payload.MediaSource;
            if (link == null || media == null)
            {
                throw new ArgumentException("The entry has no media or no resumable-create link.");
            }

            long total = new FileInfo(media.FileName).Length;
            HttpWebRequest start = (HttpWebRequest)WebRequest.Create(link.HRef);
            start.Method = "POST";
            start.ContentType = "application/atom+xml; charset=UTF-8";
            start.Headers.Add("GData-Version", "2");
            start.Headers.Add("Slug", Path.GetFileName(media.FileName));
            start.Headers.Add("X-Upload-Content-Type", media.ContentType);
            start.Headers.Add("X-Upload-Content-Length", total.ToString());
            authentication.ApplyAuthenticationToRequest(start);
            byte[] metadata = Encoding.UTF8.GetBytes(payload.ToXml());
            using (Stream s = start.GetRequestStream())
            {
                s.Write(metadata, 0, metadata.Length);
            }

            Uri session;
            using (HttpWebResponse r = (HttpWebResponse)start.GetResponse())
            {
                session = new Uri(r.Headers["Location"]);
            }

            byte[] buffer = new byte[BlockSize];
            long position = 0;
            using (Stream data = media.GetDataStream())
            {
                do
                {
                    long size = Math.Min(chunkSize, total - position);
                    HttpWebRequest put = (HttpWebRequest)WebRequest.Create(session);
                    put.Method = "PUT";
                    put.AllowAutoRedirect = false;
                    put.ContentType = media.ContentType;
                    put.ContentLength = size;
                    put.Headers.Add("Content-Range", size > 0
                        ? string.Format("bytes {0}-{1}/{2}", position, position + size - 1, total) : "bytes */0");
                    authentication.ApplyAuthenticationToRequest(put);
                    using (Stream s = put.GetRequestStream())
                    {
                        for (long left = size; left > 0; )
                        {
                            if (IsCancelled(userData))
                            {
                                put.Abort();
                                return false;
                            }

                            int n = data.Read(buffer, 0, (int)Math.Min(BlockSize, left));
                            if (n <= 0)
                            {
                                throw new EndOfStreamException(media.FileName);
                            }

                            s.Write(buffer, 0, n);
                            left -= n;
                            position += n;
                            OnProgress(new AsyncOperationProgressEventArgs((int)(position * 100 / total), position, session, "PUT", userData));
                        }
                    }

                    using (HttpWebResponse r = (HttpWebResponse)put.GetResponse())
                    {
                        bool incomplete = (int)r.StatusCode == 308;
                        if (incomplete == (position >= total))
                        {
                            throw new WebException("Upload session answered " + (int)r.StatusCode + " at byte " + position + " of " + total);
                        }
                    }
                }
                while (position < total);
            }

            return true;
        }
    }
}
