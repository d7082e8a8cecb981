/*
 * Adapts a Google+ photo and video service to the UploadTo base class. It logs in through a
 * GPlusOAuthAction, lists albums, checks files and starts asynchronous uploads whose true/false
 * outcome becomes a message passed to Complete. Login state and the user name both come from the
 * action's current Picasa account, so they depend on Login having set it. HttpWebRequestEx wraps
 * an HttpWebRequest so that getting the request stream or the response can be stopped by polling
 * an IAbort every 50 ms. RequestCompletedEventArgs carries a response stream together with an
 * error and user state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.ComponentModel;

namespace ShareAPI
{
    public class UploadToGplus : UploadTo
    {   
        private GPlusOAuthAction gplusAction = new GPlusOAuthAction();

        private const string SignUpUrl = "http://plus.google.com/";

        public fsAlbums GetAlbums()
        {
            // A null argument is passed, and every returned album is copied into an fsAlbums list.
            IList<ExternalAlbum> albums = gplusAction.Service.GetAlbumList(null);

            fsAlbums aaa = new fsAlbums();
            foreach (ExternalAlbum pc in albums)
            {
                fsAlbum tmp = new fsAlbum();
                tmp.AlbumName = pc.Name;
                // AlbumID is also set to the album's Name, so callers identify albums by name
                // rather than by a separate id.
                tmp.AlbumID = pc.Name;
                aaa.Add(tmp);
            }
            return aaa;
        }

        public UploadToGplus(ProgressCallback progressCallback, CompleteCallback completeCallback)
            : base("Gplus", progressCallback, completeCallback)
        {

        }
        
        public override bool Login()
        {
            return gplusAction.Login();
        }

        public override void Logout()
        {
        }

        public override bool IsLogined()
        {
            return User != null;
        }

        /// <summary>
        /// Both upload paths pass this method to UploadAsync. The service's later success flag is
        /// turned into a fixed message and reported once through Complete.
        /// </summary>
        private void UploadCallback(bool success)
        {
            string msg;
            if (success)
            {
                msg = "Upload successfully";
            }
            else
            {
                msg = "Upload fail";
            }
            Complete(msg);
        }


     


        public override fsUploadResult Upload(UploadItem item, bool async)
        {
            string fileName = item.fileInfo.FullName;
            FileInfo fi = new FileInfo(fileName);
            if (!fi.Exists)
            {
                throw new ArgumentException("file not exist");
            }

            // 104857600 bytes is 100 × 1024 × 1024, the same limit MaxVideoSize reports. A file of
            // exactly 104857600 bytes is rejected, and no upload is started.
            if (fi.Length >= 104857600)
            {
                return fsUploadResult.FILESIZETOOBIG;
            }

            // The upload always goes through UploadAsync with no album. OK only means it was
            // started; the outcome arrives later through UploadCallback.
            gplusAction.Service.UploadAsync(fi, item.title, item.desc, null, UploadCallback);


            return fsUploadResult.OK;
        }

        public fsUploadResult UploadFile(string fileName, string title, string desc, string strAlbum, string location)
        {
            FileInfo fi = new FileInfo(fileName);
            if (!fi.Exists)
            {
                throw new ArgumentException("file not exist");
            }

            // A null or empty title becomes "default" before upload. The album is passed by name,
            // matching the AlbumID values from GetAlbums.
            if (string.IsNullOrEmpty(title))
            {
                title = "default";
            }

            gplusAction.Service.UploadAsync(fi, title,desc, strAlbum, UploadCallback);
            return fsUploadResult.OK;
        }

        public override string UserName
        {
            get
            {
                PicasaAccount account = gplusAction.CurrentPicasaAccount;

                // Returns an empty string rather than null when no account is set.
                return account != null ? account.NickName : string.Empty; 
            }
        }

        private PicasaAccount User
        {
            get
            {
                return gplusAction.CurrentPicasaAccount;
            }
        }

        public override long MaxVideoSize
        {
            get
            {
                return 104857600;
            }
        }

        public override long MaxVideoLength
        {
            get
            {
                // long.MaxValue means no duration limit is imposed here.
                return long.MaxValue;
            }
        }

        public override bool SignUp()
        {
            // Opens the sign-up page in Internet Explorer and reports success as soon as the
            // process is started.
            System.Diagnostics.Process.Start("iexplore.exe", SignUpUrl);
            return true;
        }
    }

    /// <summary>
    /// The cancelled flag passed to the base is always false; an abort would have to show up
    /// through the exception instead.
    /// </summary>
    class RequestCompletedEventArgs : AsyncCompletedEventArgs
    {
        public Stream Response { get; private set; }

        public RequestCompletedEventArgs(Stream response, Exception ex, object userState)
            : base(ex, false, userState)
        {
            this.Response = response;
        }
    }

    class HttpWebRequestEx
    {
        private HttpWebRequest _request;

        private HttpWebRequestEx(HttpWebRequest request)
        {
            _request = request;
        }

        /// <summary>
        /// The cast to HttpWebRequest throws InvalidCastException for URIs whose scheme does not
        /// create an HTTP request.
        /// </summary>
        public static HttpWebRequestEx Create(Uri uri)
        {
            HttpWebRequestEx result = new HttpWebRequestEx((HttpWebRequest)WebRequest.Create(uri));

            return result;
        }

        /// <summary>
        /// Left empty because completion is detected by polling IsCompleted in GetRequestStream.
        /// </summary>
        private void GetRequestStreamCallBack(IAsyncResult ar)
        {
        }

        /// <summary>
        /// With a null IAbort this is a plain blocking call. Otherwise the call is started
        /// asynchronously and checked every 50 ms.
        /// </summary>
        public Stream GetRequestStream(IAbort _abort)
        {
            if (_abort == null)
            {
                return _request.GetRequestStream();
            }

            Stream result = null;

            IAsyncResult task = _request.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallBack), null);
            while (true)
            {
                System.Threading.Thread.Sleep(50);

                // Completion is checked before abort, so a finished call is returned even if abort
                // was requested meanwhile.
                if (task.IsCompleted)
                {
                    result = _request.EndGetRequestStream(task);
                    break;
                }

                // On abort the request is cancelled and null is returned, so callers passing an
                // IAbort must handle a null stream.
                if(_abort.IsAbort())
                {
                    _request.Abort();
                    break;
                }
            }

            return result;
        }

        private void GetResponseCallBack(IAsyncResult ar)
        {
        }

        /// <summary>
        /// Follows the same polling scheme as GetRequestStream and returns null on abort.
        /// EndGetResponse may throw WebException for failed requests.
        /// </summary>
        public WebResponse GetResponse(IAbort _abort)
        {
            if (_abort == null)
            {
                return _request.GetResponse();
            }

            WebResponse result = null;

            IAsyncResult task = _request.BeginGetResponse(new AsyncCallback(GetResponseCallBack), null);
            while (true)
            {
                System.Threading.Thread.Sleep(50);

                if (task.IsCompleted)
                {
                    result = _request.EndGetResponse(task);
                    break;
                }

                if (_abort.IsAbort())
                {
                    _request.Abort();
                    break;
                }
            }

            return result;
        }

        public string Method
        {
            get { return _request.Method; }
            set { _request.Method = value; }
        }

        public int Timeout
        {
            get { return _request.Timeout; }
            set { _request.Timeout = value; }
        }

        public string ContentType
        {
            get { return _request.ContentType; }
            set { _request.ContentType = value; }
        }

        public long ContentLength
        {
            get { return _request.ContentLength; }
            set { _request.ContentLength = value; }
        }

        public ICredentials Credentials
        {
            get { return _request.Credentials; }
            set { _request.Credentials = value; }
        }

        public WebHeaderCollection Headers
        {
            get { return _request.Headers; }
            set { _request.Headers = value; }
        }

        /// <summary>
        /// Cancels the underlying request; a pending EndGetRequestStream or EndGetResponse then
        /// throws a WebException.
        /// </summary>
        public void Abort()
        {
            _request.Abort();
        }
    }// end of class
}
