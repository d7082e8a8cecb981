/*
 * Adapts the Facebook REST client library to the UploadTo contract and wraps its results in
 * WPF-bindable types (fsUser, fsAlbum, fsPhotoInfo). A desktop session and a binding manager are
 * built lazily by Login, and every other call works through them. UploadFile is the main path: it
 * checks that the file exists, logs in, sorts the file into the video or photo path by extension,
 * checks videos against a limit fetched from the service, and for photos finds or creates an album
 * named by the title. Upload limits and album lists are requested asynchronously, and the caller
 * then blocks on an AutoResetEvent until the matching callback fills a shared field and signals.
 * An async upload keeps its REST object in videoAsync so that it can be cancelled, and its
 * callback reports through Complete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Facebook;
using Facebook.BindingHelper;
using Facebook.Session;
using Facebook.Rest;
using Facebook.Utility;
using Facebook.Schema;
using Facebook.Schema.Enums;
using System.Collections;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows;
using System.Drawing;
using System.Threading;
using Util;


namespace ShareAPI
{
    /// <summary>
    /// User 
    /// </summary>
    public class fsUser
    {
        /// <summary>
        /// Only name and id are set by the constructor; the picture is filled in afterwards by
        /// GetFriends.
        /// </summary>
        private string _userName;
        private long _userid;
        private ImageSource _picture;
       
        /// <summary>
        /// Ctor
        /// </summary>
        public fsUser(string userName,long id)
        {
            _userName = userName;
            _userid = id;
            
        }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get{return _userName;} set {  } }
        /// <summary>
        /// UserId
        /// </summary>
        public long Id { get { return _userid; } set { } }
        /// <summary>
        /// User Logo
        /// </summary>
        public ImageSource Picture
        {
            get { return _picture; }
            set { _picture = value; }
        }
    }

    /// <summary>
    /// User collection
    /// </summary>
    public class fsUserCollection : ObservableCollection<fsUser>
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public fsUserCollection()
            : base()
        {
        }
    }

    /// <summary>
    /// This class implement Facebook.
    /// Two major operations have been added:
    /// 1. login
    /// 2. Upload
    /// 
    /// You can use  Facebook.dll to execute the othe xoperations.
    /// </summary>
    public class UploadToFacebook : UploadTo
    {
        /// <summary>
        /// Callback for status
        /// </summary>
        /// <param name="status">status</param>
        public delegate void StatusCallback(string status);

        /// <summary>
        /// Application key handed to DesktopSession when Login first creates a session.
        /// </summary>
        private const String AppKey = "YOUR_FACEBOOK_APP_KEY";        
        private const string SignUpUrl = "http://www.facebook.com/";
        /// <summary>
        /// The session and its binding manager are created by Login and nulled by Logout. IsLogined
        /// needs both of them plus a non-empty session token, and most queries below go through
        /// service.
        /// </summary>
        private DesktopSession session;
        private BindingManager service;
        /// <summary>
        /// Holds the Video or Photos REST object of the async upload in flight. UploadFile sets it
        /// after UploadAsync, the upload callbacks clear it, and CanCancel and Cancel read it.
        /// </summary>
        private RestBase videoAsync = null;
        /// <summary>
        /// Last human-readable outcome, written by UploadFile and by IsLogined on an exception.
        /// </summary>
        private string status;
        /// <summary>
        /// Both events start unsignaled, so WaitOne blocks until the matching callback calls Set.
        /// This one pairs with OnVideoLimitationCompleted and the next with GetAlbumsCompleted.
        /// Auto-reset releases one waiter and then closes again, so each request needs its own Set.
        /// </summary>
        private AutoResetEvent _AutoEvent = new AutoResetEvent(false);
        private AutoResetEvent _AlbumAutoEvent = new AutoResetEvent(false);

        /// <summary>
        /// Fed by CompleteCallbackForBackwordCompatible, which only the parameterless constructor
        /// registers.
        /// </summary>
        private StatusCallback statusCallback;
         /// <summary>
         /// Written by OnVideoLimitationCompleted and read right after the wait in GetMaxVideoSize
         /// and GetMaxVideoLength.
         /// </summary>
         Facebook.Schema.video_limits _VideoLimits = null;
         /// <summary>
         /// Replaced with a new collection by each GetAlbumsCompleted run; GetAlbums returns it.
         /// </summary>
         private fsAlbums _albums;

        /// <summary>
        /// Ctor
        /// </summary>
        public UploadToFacebook()
            : base("Facebook", null, null)
        {
            // Routes each Complete status to the handlers added through SetStatusCallback.
            SetCompleteCallback(CompleteCallbackForBackwordCompatible);
        }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="progressCallback">progressCallback</param>
        /// <param name="completeCallback">completeCallback</param>
        public UploadToFacebook(ProgressCallback progressCallback, CompleteCallback completeCallback)
            : base("Facebook", progressCallback, completeCallback)
        {
        }

        /// <summary>
        /// Forwards a completion status to the status callback when one is set.
        /// </summary>
        private void CompleteCallbackForBackwordCompatible(string status)
        {
            if (statusCallback != null)
            {
                statusCallback(status);
            }
        }


        /// <summary>
        /// Set Callback
        /// </summary>
        /// <param name="statusCallback">Callback</param>
        public void SetStatusCallback(StatusCallback statusCallback)
        {
            // Uses += so that several handlers accumulate and each one gets every status.
            this.statusCallback += statusCallback;
        }

        #region Override For UploadTo

        /// <summary>
        /// Signup, this function will open the link 
        /// http://www.facebook.com/, user must signup by himself.
        /// </summary>
        /// <returns>true</returns>
        public override bool SignUp()
        {
            // Returns true as soon as the browser is started, whether or not the user ever signs
            // up.
            System.Diagnostics.Process.Start("iexplore.exe", SignUpUrl);
            return true;
        }

        /// <summary>
        /// Check if is logined
        /// </summary>
        /// <returns>true if login successfully</returns>
        public override bool IsLogined()
        {
            try
            {
                // Judged only from local objects; no request is sent to the service here.
                return session != null
                    && !string.IsNullOrEmpty(session.SessionToken)
                    && null != service;
            }
            catch (Exception ex)
            {
                // Keeps the exception message in status and reports not logged in.
                status = ex.Message;
                return false;
            }
        }

        public override string UserName
        {
            get {
                // Each read goes through GetUserInfor, which makes a service call; the result is
                // empty when not logged in or when the call fails.
                return GetUserInfor();
            }
        }

        /// <summary>
        /// Login
        /// </summary>
        /// <returns></returns>
        public override bool Login()
        {
            // Does nothing more and returns true when a session already has a token.
            if (!IsLogined())
            {
                if (null == session)
                {
                    // These permissions are asked for only when the session is first created.
                    List<ExtendedPermissions> permissitons = new List<ExtendedPermissions>();
                    permissitons.Add(ExtendedPermissions.publish_stream);
                    permissitons.Add(ExtendedPermissions.publish_checkins);

                    // A session that already exists is reused, so a failed login is retried on the
                    // same session.
                    session = new DesktopSession(AppKey, null, null, true, permissitons);
                    service = BindingManager.CreateInstance(session);
                }
                else if (null == service)
                {
                    // Covers a session whose binding manager was dropped: only the binding is
                    // rebuilt.
                    service = BindingManager.CreateInstance(session);
                }


                // CanClose reports false while the interactive session.Login runs, so a progress
                // window checking it stays open; the earlier value is put back afterwards.
                bool canClose = mCanClose;

                mCanClose = false;
                session.Login();
                mCanClose = canClose;

                // Checks the state again, because session.Login does not itself report whether it
                // worked.
                return IsLogined();
            }
            return true;
        }

        /// <summary>
        /// Logout
        /// </summary>
        public override void Logout()
        {
            if (IsLogined())
            {
                // The server session is expired through service before service is dropped; the
                // local session is then logged out and cleared, so the next Login builds a fresh
                // pair.
                service.Api.Auth.ExpireSession();
                service = null;
                session.Logout();
                session = null;
            }
        }

        /// <summary>
        /// Check whether cancle is supported
        /// </summary>
        public override bool CanCancel
        {
            get
            {
                // With no upload in flight there is nothing to cancel; an exception from the
                // library is traced and treated as false.
                if (null != videoAsync)
                {
                    try
                    {
                        return videoAsync.CanCancel;
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception.Message);    
                    }                    
                }
                return false;
            }
        }

        /// <summary>
        /// Cancel uploading
        /// </summary>
        /// <returns>true if cancel successfully</returns>
        public override bool Cancel()
        {
            // Delegates to the in-flight REST object only when it says it can cancel.
            return CanCancel ? videoAsync.Cancel() : false;
        }

        public override int MaxTitleLength
        {
            get
            {
                // Overrides the base limit of 100, so the base VerifyTitle rejects titles longer
                // than 65 characters.
                return 65;
            }
        }

        public override int MaxDescLength
        {
            get
            {
                // Leaves descriptions effectively unlimited for the base VerifyDesc.
                return int.MaxValue;
            }
        }

        /// <summary>
        /// Get max video size
        /// </summary>
        public override long MaxVideoSize
        {
            get
            {
                // Each read sends a request to the service and blocks until the limits arrive.
                return GetMaxVideoSize();
            }
        }

        /// <summary>
        /// Get Max Video Size limitation
        /// </summary>
        /// <returns></returns>
        public long GetMaxVideoSize()
        {
            // Turns the async limits request into a blocking call: OnVideoLimitationCompleted
            // stores the result and sets _AutoEvent, and only then does this method go on.
            Facebook.Rest.Video video = service.Api.Video;
            video.GetUploadLimitsAsync(OnVideoLimitationCompleted, null);
            _AutoEvent.WaitOne();

            // The limit given back is the reported size minus a padding of 20971520 bytes. For a
            // 1073741824-byte limit, 1073741824 is not below 41943040, so the result is
            // 1052770304. Below 41943040 the padding becomes a fifth of the size: a 30000000-byte
            // limit gives padding 6000000 and a result of 24000000, i.e. 80%.
            int padding = 20971520; // 20480K
            if (this._VideoLimits.video_upload_limits.size < padding * 2)
            {
                padding = (int)(this._VideoLimits.video_upload_limits.size * 2 / 10);
            }

            return _VideoLimits.video_upload_limits.size - padding;        
        }

        /// <summary>
        /// Stores whatever limits arrive and signals the waiter, whatever the value of e.
        /// </summary>
        public void OnVideoLimitationCompleted(Facebook.Schema.video_limits limits, object state, FacebookException e)
        {
            this._VideoLimits = limits;
            _AutoEvent.Set();
        }

        /// <summary>
        /// Get Max Video Length limitation
        /// </summary>
        /// <returns></returns>
        public long GetMaxVideoLength()
        {
            // Same blocking request as GetMaxVideoSize, but the reported length is given back
            // without any padding.
            Facebook.Rest.Video video = service.Api.Video;
            video.GetUploadLimitsAsync(OnVideoLimitationCompleted, null);
            _AutoEvent.WaitOne();
            return _VideoLimits.video_upload_limits.length;
        }

        /// <summary>
        /// Get max video length
        /// </summary>
        public override long MaxVideoLength
        {
            get
            {
                return GetMaxVideoLength();
            }
        }

        /// <summary>
        /// Check wether the specific file can be uploaded
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public override bool CanUpload(string file)
        {
            // Adds nothing to the base check on extensions against the video and photo filters.
            return base.CanUpload(file);
        }

        /// <summary>
        /// Upload the item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="async"></param>
        /// <returns></returns>
        public override fsUploadResult Upload(UploadItem item, bool async)
        {
            // No album ID, no new-album flag and an empty location are passed, so for photos the
            // item title doubles as the album name. The item's tags and isPrivate are not
            // forwarded.
            return UploadFile(item.fileInfo.FullName, item.title, item.desc, string.Empty, async, false, string.Empty);
        }

        /// <summary>
        /// Get video filter
        /// </summary>
        /// <returns></returns>
        public string GetVideoFilter()
        {
            return VideoFilter;
        }

        /// <summary>
        /// Get Photo filter
        /// </summary>
        /// <returns></returns>
        public string GetPhotoFilter()
        {
            return PhotoFilter;
        }

        /// <summary>
        /// Get max video size
        /// </summary>
        /// <returns></returns>
        public long GetVideoUploadLimitSize()
        {
            // Goes through MaxVideoSize, so this gives the padded value and costs a service round
            // trip.
            return MaxVideoSize;
        }

        /// <summary>
        /// Get Max video length/
        /// </summary>
        /// <returns></returns>
        public int GetVideoUploadLimitLength()
        {
            // Narrows the reported length to int.
            return (int)MaxVideoLength;
        }

        /// <summary>
        /// Uplod file
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="title">the title</param>
        /// <param name="desc">desc</param>
        /// <param name="isAsync">is Async</param>
        /// <returns></returns>
        public fsUploadResult UploadFile(string fileName, string title, string desc, bool isAsync)
        {
            // Short form: no album ID, no new album, empty location.
            return UploadFile(fileName, title, desc, string.Empty, isAsync, false, string.Empty);
        }

        /// <summary>
        /// Uplod file
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="title">the title</param>
        /// <param name="desc">desc</param>
        /// <param name="isAsync">is Async</param>
        /// <returns></returns>
        public fsUploadResult UploadFile(string fileName, string title, string desc, string strAlbumID, bool isAsync, bool bIsNewAlbum, string location)
        {
            // Fail and "Login is required" remain the outcome whenever the file is missing or
            // login fails, so a missing file also gives Fail.
            fsUploadResult uploadRst = fsUploadResult.Fail;
            FileInfo fileInfo = new FileInfo(fileName);
            status = "Login is required";
            // The && short-circuits, so Login, which may show an interactive prompt, runs only
            // when the file exists.
            if (fileInfo.Exists && Login())
            {
                status = "Uploading";
                uploadRst = fsUploadResult.Success;
                // Unknown extensions map to qt in GetFileType, and IsVideo counts qt as video, so
                // any unrecognised file takes the video path.
                FileType fileType = GetFileType(fileInfo.Extension);
                try
                {
                    if (IsVideo(fileType))
                    {

                        // Only videos are checked for size, with >= against the padded limit.
                        // Reading MaxVideoSize here blocks on a service call.
                        if (fileInfo.Length >= MaxVideoSize)
                        {
                            status = "Exceed the max size";
                            uploadRst = fsUploadResult.ExceedMaxSize;
                        }
                        else
                        {
                            Video video = service.Api.Video;
                            if (isAsync)
                            {
                                // Inside this branch isAsync is true, so the whole file is always
                                // read into memory.
                                byte[] data = isAsync ? ReadFile(fileInfo) : new byte[] { };
                                video.UploadAsync(title, desc, data, fileType, VideoUploadCallback, null);
                                // Recorded only after UploadAsync returns, so CanCancel sees it
                                // from then on.
                                videoAsync = video;
                            }
                            else
                            {
                                // The synchronous upload finishes before the method returns, and
                                // no Complete callback runs on this path.
                                video.Upload(title, desc, fileInfo);
                            }
                        }
                    }
                    else
                    {
                        // An empty title leaves this empty, so the photo goes up with an empty
                        // album ID.
                        string strAlbumIDTmp = "";
                        Photos photos = service.Api.Photos;
                        if (title != null && title != "")
                        {
                            // Without an album ID, or when a new album is asked for, an existing
                            // album whose name equals the title ignoring case is reused first, so
                            // "Trip" lands in an album called "trip". A new album is made only
                            // when none matches, even if bIsNewAlbum is true.
                            if (strAlbumID == null || strAlbumID == "" || bIsNewAlbum == true)
                            { // direct upload or create new album
                                // Blocks until the album list arrives; requires an active service.
                                fsAlbums oAlbums = GetAlbums();
                                for (int iIndex = 0; iIndex < oAlbums.Count; ++iIndex)
                                {
                                    if (title.ToLower() == oAlbums[iIndex].AlbumName.ToLower())
                                    {
                                        strAlbumIDTmp = oAlbums[iIndex].AlbumID;
                                        break;
                                    }
                                }
                                if (strAlbumIDTmp.Length <= 0)
                                {
                                    // The title becomes the album name, with location and desc
                                    // passed along; a null result leaves the album ID empty.
                                    albumEx albumExCreated = photos.CreateAlbum(title, location, desc);
                                    if (albumExCreated != null)
                                    {
                                        strAlbumIDTmp = albumExCreated.id;
                                    }
                                }
                            }
                            else
                            {
                                // A given album ID is used as it is, with no lookup.
                                strAlbumIDTmp = strAlbumID;
                            }
                        }
                        if (isAsync)
                        {
                            byte[] data = isAsync ? ReadFile(fileInfo) : new byte[] { };
                            // Passes both the file name and the bytes read from it; the outcome is
                            // reported later by PhotoUploadCallback.
                            photos.UploadAsync(strAlbumIDTmp, title, fileName, data, fileType, PhotoUploadCallback, null);
                            videoAsync = photos;
                        }
                        else
                        {
                            photos.Upload(strAlbumIDTmp, title, fileInfo);
                        }
                    }
                    // Also reached when an async upload has only been started; the result stays
                    // Success and the real outcome comes later through Complete.
                    status = "Upload successfully";
                }
                catch (Exception ex)
                {
                    // Any exception from the lookups or the uploads turns the result into Fail and
                    // keeps its message.
                    status = ex.Message;
                    uploadRst = fsUploadResult.Fail;
                }
            }
            return uploadRst;
        }

        /// <summary>
        /// Callback for upload video
        /// </summary>
        /// <param name="video"></param>
        /// <param name="state"></param>
        /// <param name="e"></param>
        private void VideoUploadCallback(Facebook.Schema.video video, object state, FacebookException e)
        {
            // Cleared first, so CanCancel reads false once an upload has ended, whatever the
            // outcome.
            videoAsync = null;
            // A cancelled upload reports nothing. Otherwise the status is the title, two spaces,
            // then the error message or "Upload successfully"; a video titled "Beach" that
            // succeeds gives "Beach  Upload successfully".
            if (null == e || !e.Canceled)
            {
                string status = (null != video ? video.title : "") + "  ";
                status += null != e ? e.Message : "Upload successfully";
                Complete(status);
            }
        }

        /// <summary>
        /// Same reporting as VideoUploadCallback, but uses the photo caption in place of a title.
        /// </summary>
        private void PhotoUploadCallback(Facebook.Schema.photo photo, object state, FacebookException e)
        {
            videoAsync = null;
            if (null == e || !e.Canceled)
            {
                string status = (null != photo ? photo.caption : "") + "  ";
                status += null != e ? e.Message : "Upload successfully";
                Complete(status);
            }
        }

        /// <summary>
        /// Read data from file
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        private byte[] ReadFile(FileInfo fileInfo)
        {
            byte[] data = new byte[] { };
            // The stream is disposed by the using block once the bytes are copied out.
            using (FileStream fileStream = fileInfo.OpenRead())
            {
                BinaryReader reader = new BinaryReader(fileStream);
                // Rewinds to the start so that ReadBytes takes the whole length.
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                data = reader.ReadBytes((int)reader.BaseStream.Length);
            }
            return data;
        }

        /// <summary>
        /// check whether specific file is video.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool IsVideo(FileType type)
        {
            // Any type not listed below stays false.
            bool isVideo = false;
            switch (type)
            {
                case FileType.asf:
                case FileType.avi:
                case FileType.flv:
                case FileType.m4v:
                case FileType.mkv:
                case FileType.mov:
                case FileType.mp4:
                case FileType.mpe:
                case FileType.mpeg:
                case FileType.mpeg4:
                case FileType.mpg:
                case FileType.nsv:
                case FileType.ogm:
                case FileType.qt:
                case FileType.vob:
                case FileType.wmv:
                    isVideo = true;
                    break;
                case FileType.bmp:
                case FileType.gif:
                case FileType.iff:
                case FileType.jp2:
                case FileType.jpg:
                case FileType.png:
                case FileType.psd:
                case FileType.tiff:
                case FileType.wbmp:
                case FileType.xbm:
                    isVideo = false;
                    break;
            }
            return isVideo;
        }

        /// <summary>
        /// Get filetype
        /// </summary>
        /// <param name="ext"></param>
        /// <returns></returns>
        private FileType GetFileType(string ext)
        {
            // qt is the fallback for extensions not listed, which sends them down the video path.
            FileType fileType = FileType.qt;
            // Lower-cased first, so ".JPG" and ".jpg" map alike.
            ext = ext.ToLower();
            switch (ext)
            {
                case ".asf":
                    fileType = FileType.asf;
                    break;
                case ".avi":
                    fileType = FileType.avi;
                    break;
                case ".flv":
                    fileType = FileType.flv;
                    break;
                case ".m4v":
                    fileType = FileType.m4v;
                    break;
                case ".mkv":
                    fileType = FileType.mkv;
                    break;
                case ".mov":
                    fileType = FileType.mov;
                    break;
                case ".mp4":
                    fileType = FileType.mp4;
                    break;
                // .dat shares mpe, and further down .ogv shares ogm and .jpeg shares jpg, in line
                // with the groupings of the base filters.
                case ".dat":
                case ".mpe":
                    fileType = FileType.mpe;
                    break;
                case ".mpeg":
                    fileType = FileType.mpeg;
                    break;
                case ".mpeg4":
                    fileType = FileType.mpeg4;
                    break;
                case ".mpg":
                    fileType = FileType.mpg;
                    break;
                case ".nsv":
                    fileType = FileType.nsv;
                    break;
                case ".ogm":
                case ".ogv":
                    fileType = FileType.ogm;
                    break;
                case ".qt":
                    fileType = FileType.qt;
                    break;
                case ".vob":
                    fileType = FileType.vob;
                    break;
                case ".wmv":
                    fileType = FileType.wmv;
                    break;
                case ".bmp":
                    fileType = FileType.bmp;
                    break;
                case ".gif":
                    fileType = FileType.gif;
                    break;
                case ".jpg":
                case ".jpeg":
                    fileType = FileType.jpg;
                    break;
                case ".png":
                    fileType = FileType.png;
                    break;
                case ".psd":
                    fileType = FileType.psd;
                    break;
                case ".tiff":
                    fileType = FileType.tiff;
                    break;
                case ".jp2":
                    fileType = FileType.jp2;
                    break;
                case ".iff":
                    fileType = FileType.iff;
                    break;
                case ".wbmp":
                    fileType = FileType.wbmp;
                    break;
                case ".xbm":
                    fileType = FileType.xbm;
                    break;
            }
            return fileType;
        }

        /// <summary>
        /// Get User Infomation
        /// </summary>
        public string GetUserInfor()
        {
            string strLogin = string.Empty;
            if(IsLogined()){
                try
                {
                    // Any failure of the request gives an empty name, the same as not being logged
                    // in.
                    userEx oUser = service.Api.Users.GetActiveUserInfo(true);
                    if (null != oUser)
                    {
                        strLogin = oUser.name;
                    }
                }
                catch (Exception)
                {
                    strLogin = string.Empty;
                }
            }
            return strLogin;

        }
        /// <summary>
        /// GetFriends
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IList<ShareAPI.fsUser> GetFriends()
        {
            // Reads service.CurrentUserId, so service must already exist, which means Login has
            // run.
            return GetFriends(service.CurrentUserId);
        }
        /// <summary>
        /// Get friends according to user Id
        /// </summary>
        /// <param name="uid"></param>
        public System.Collections.Generic.IList<fsUser> GetFriends(long uid)
        {
            // Stays empty when not logged in.
            System.Collections.Generic.IList<fsUser> userList = new List<fsUser>(10);
            if (IsLogined())
            {
                // One request for the ID list, then one GetInfo request per friend, so N friends
                // cost N+1 calls.
                IList<Int64> friendIDList = service.Api.Friends.Get(uid);
                user oUser;
                foreach (Int64 id in friendIDList)
                {
                    oUser = service.Api.Users.GetInfo(id);
                    if (null != oUser)
                    {
                        fsUser fs = new fsUser(oUser.name, Convert.ToInt64(oUser.uid));
                        userList.Add(fs);
                        // Converted through ToImageSource, which works on the picture as a Bitmap.
                        fs.Picture = WinFormImageAndWPFImageSourceConverter.ToImageSource(oUser.picture);
                    }
                }
            }
            return userList;
        }

        /// <summary>
        /// Get Photo Tags
        /// </summary>
        public void GetPhotoTags()
        {
            IsLogined();
        }
        /// <summary>
        /// Get User 's photo album.
        /// </summary>
        public fsAlbums GetAlbums()
        {
            // Own albums, without cover thumbnails; needs service to exist.
            return GetAlbums(service.CurrentUserId, false);
        }
        /// <summary>
        /// Get User 's photo album.
        /// </summary>
        public fsAlbums GetAlbums(long userid, bool bGetAlbumThumbNails)
        {
            // When not logged in, the _albums left by an earlier call is returned, which is null
            // if there was none.
            if (IsLogined())
            {
                // The thumbnail flag travels as the async state and is unboxed in
                // GetAlbumsCompleted; the wait below lasts until that callback sets the event.
                service.Api.Photos.GetAlbumsAsync(GetAlbumsCompleted, bGetAlbumThumbNails);
                _AlbumAutoEvent.WaitOne();
                
              
            }
            return this._albums;
        }

        private void GetAlbumsCompleted(IList<Facebook.Schema.albumEx> oList, object state, FacebookException e)
        {
            // A new collection each time, so earlier results held by callers are not changed.
            this._albums = new fsAlbums();
            if (oList != null)
            {
                bool bGetAlbumThumbNails = (bool)state;
                foreach (albumEx oAlbum in oList)
                { // don't display profile photo
                    // Albums of type "profile" are left out of the list.
                    if (oAlbum.type != "profile")
                    {
                        fsAlbum oFsAlbum = new fsAlbum();
                        oFsAlbum.AlbumName = oAlbum.name;
                        oFsAlbum.AlbumCaption = oAlbum.description;
                        oFsAlbum.AlbumID = oAlbum.id;
                        oFsAlbum.Location = oAlbum.location;
                        this._albums.Add(oFsAlbum);

                        if (bGetAlbumThumbNails)
                        {
                            // One extra Photos.Get per album, asking only for its cover photo. A
                            // failure is traced and the album stays in the list without a cover.
                            List<string> pids = new List<string>(1);
                            pids.Add(oAlbum.cover_photo);
                            try
                            {
                                IList<Facebook.Schema.photo> dataList = service.Api.Photos.Get(string.Empty, oFsAlbum.AlbumID, pids);
                                if (dataList != null && dataList.Count > 0)
                                {
                                    oFsAlbum.Conver = WinFormImageAndWPFImageSourceConverter.ToImageSource(dataList[0].picture_small);
                                }
                            }
                            catch (Exception exception)
                            {
                                Trace.WriteLine(exception.Message);
                            }
                        }
                    }
                }
            }
            // Set on every path, even for a null list, so GetAlbums always wakes up.
            _AlbumAutoEvent.Set();
        }
        /// <summary>
        /// Get Photos from Album
        /// </summary>
        /// <param name="oAlbum">Album</param>
        /// <returns></returns>
        public IList<fsPhotoInfo> GetPhotos(fsAlbum oAlbum)
        {
           
            if (null != oAlbum)
            {
                // Adds to the album's existing Photoes list, so calling this twice for one album
                // lists each photo twice.
                IList<Facebook.Schema.photo> dataList = service.Api.Photos.Get(string.Empty, oAlbum.AlbumID, (List<string>)null);
                if (dataList != null)
                {
                    
                    foreach (Facebook.Schema.photo photo in dataList )
                    {
                        fsPhotoInfo fs = new fsPhotoInfo();
                        fs.Caption = photo.caption;
                        fs.Url = photo.src;
                        fs.ThumbNail = WinFormImageAndWPFImageSourceConverter.ToImageSource(photo.picture_small);
                        oAlbum.Photoes.Add(fs);
                    }
                }
            }
            // Gives back the album's own list, which now holds the appended photos.
            return oAlbum.Photoes;
        }

        /// <summary>
        /// Create new album, 
        /// Wallpost or Album need to have at least one element.
        /// </summary>
        /// <param name="albumName"></param>
        /// <param name="albumDescription"></param>
        /// <returns></returns>
        public bool CreateAlbum(string albumName, string albumDescription)
        {
            bool bSuc = false;
            if (IsLogined())
            {
                Facebook.Rest.Photos photoAPI = service.Api.Photos;
                // Creates the album for the current user with an empty location; success means the
                // service returned album data.
                albumEx albinfo = photoAPI.CreateAlbum(albumName, string.Empty, albumDescription, service.CurrentUserId);
                bSuc = (null != albinfo);
            }
            return bSuc;
        }
        
        

       /// <summary>
        /// Get Photo of user current.
       /// </summary>
       /// <returns></returns>
        private IList<fsPhotoInfo> GetPhotos()
        {
            // Current user's photos; needs service to exist.
            return GetPhotos(service.CurrentUserId);
        }
        /// <summary>
        /// Get Photo of user.
        /// </summary>
        /// <returns></returns>
        private IList<fsPhotoInfo> GetPhotos(long userid)
        {
            // Queries by user ID with an empty album ID, across all of that user's photos.
            IList<Facebook.Schema.photo> dataList = service.Api.Photos.Get(userid.ToString(), string.Empty, (List<string>)null);
            IList<fsPhotoInfo> fsList = new List<fsPhotoInfo>(10);
            if(dataList != null)
            {
                foreach (Facebook.Schema.photo photo in dataList )
                {
                    fsPhotoInfo fs = new fsPhotoInfo();
                    fs.Caption = photo.caption;
                    fs.Url = photo.src;
                    fs.ThumbNail = WinFormImageAndWPFImageSourceConverter.ToImageSource(photo.picture_small);
                    fsList.Add(fs);
                }
            }
            return fsList;
        }

    
        #endregion
    }

}

namespace ShareAPI
{
    /// <summary>
    /// Photo album managemer
    /// </summary>
    public sealed class fsAlbums : ObservableCollection<fsAlbum>
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public fsAlbums() : base()
        {
        }
        /// <summary>
        /// Caption Name
        /// </summary>
        public string Caption { get; set; }
    }

    /// <summary>
    /// Photo Infomation
    /// </summary>
    public  sealed class fsPhotoInfo
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public fsPhotoInfo()
        {
        }

        /// <summary>
        /// Photo Caption
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// Photo Url
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Thumb Nail
        /// </summary>
        public ImageSource ThumbNail { get; set; }
    }
}
namespace ShareAPI
{
    /// <summary>
    /// Album class data
    /// </summary>
    public sealed class fsAlbum : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field, so that setting AlbumName raises PropertyChanged for bound views.
        /// </summary>
        private string _AlbumName;

        /// <summary>
        /// AlbumName
        /// </summary>
        public string AlbumName
        {
            get
            {
                return _AlbumName;
            }
            set
            {
                _AlbumName = value;
                OnPropertyChanged("AlbumName");
            }
        }
        /// <summary>
        /// Album Caption
        /// </summary>
        public string AlbumCaption { get; set; }
        /// <summary>
        /// AlbumId
        /// </summary>
        public string AlbumID { get; set; }
        /// <summary>
        /// Location for Albums
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// Photo Conver
        /// </summary>
        public ImageSource Conver { get; set; }
        /// <summary>
        /// Photoes Collecton.
        /// </summary>
        public IList<fsPhotoInfo> Photoes { get; set; }
        /// <summary>
        /// Ctor
        /// </summary>
        public fsAlbum()
        {
            // Starts with an empty list, so GetPhotos can append to it at once.
            Photoes = new List<fsPhotoInfo>(10);
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged
        /// </summary>
        /// <param name="strProp"></param>
        private void OnPropertyChanged(string strProp)
        {
            // Copied to a local before the null check, so a handler removed between the check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(strProp));
            }
        }
        #endregion
    }

    /// <summary>
    /// Convert Image of winform into WPF ImageSource
    /// </summary>
    public class WinFormImageAndWPFImageSourceConverter
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);
       

        //Default Ctor
        private WinFormImageAndWPFImageSourceConverter()
        {
        }

        /// <summary>
        /// Convert Image of winform into WPF ImageSource
        /// </summary>
        /// <param name="imgSrc">img</param>
        public static ImageSource ToImageSource(Image imgSrc)
        {
            // GetHbitmap makes a GDI bitmap handle and CreateBitmapSourceFromHBitmap builds a WPF
            // source from it. DeleteObject then frees the handle, which the WPF source does not
            // own. The as-cast yields null for any Image that is not a Bitmap.
            IntPtr p = (imgSrc as Bitmap).GetHbitmap();
            ImageSource source = Imaging.CreateBitmapSourceFromHBitmap(p, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(p);
            return source;
        }
    }
}
