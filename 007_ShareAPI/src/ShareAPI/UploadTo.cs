using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;


namespace ShareAPI
{
    /// <summary>
    /// Upload file
    /// </summary>
    public enum fsUploadResult:int
    {
        /// <summary>
        /// Success
        /// </summary>
        Success = 0,
        /// <summary>
        /// Fail
        /// </summary>
        Fail,
        /// <summary>
        /// Ectxeed the max size
        /// </summary>
        ExceedMaxSize,
        /// <summary>
        /// Exceed the max length number
        /// </summary>
        ExceedMaxLength,
        /// <summary>
        /// Started; the outcome is reported later through the complete callback
        /// </summary>
        UPLOADING,
        /// <summary>
        /// The local file to upload is missing
        /// </summary>
        LocalFileNotExist,
        // Names the other parts use for the values above.
        OK = Success, UPLOAD_OK = Success, ERR_NONE = Success,
        UPLOAD_FAIL = Fail, ERR_LIMITTED = Fail,
        FILESIZETOOBIG = ExceedMaxSize, FILE_TOO_BIG = ExceedMaxSize, VideoTooBig = ExceedMaxSize, ERR_SERVERFILESIZELIMIT = ExceedMaxSize,
        VideoTooLong = ExceedMaxLength, ERR_OUTOFRANGE = ExceedMaxLength
    }

    /// <summary>
    /// Uploader base class
    /// </summary>
    public abstract class UploadTo
    {
        #region Agency

        public delegate void ProgressCallback(string status, int percent);
        public delegate void CompleteCallback(string status);
        /// <summary>
        /// Multicast delegates. Each setter adds a handler, and adding null leaves the list
        /// unchanged.
        /// </summary>
        private ProgressCallback mProgressCallback;
        private CompleteCallback mCompleteCallback;
       
        #endregion

        #region Variable

        private string mServiceName;

        #endregion

        /// <summary>
        /// Read through CanClose by the window that shows progress. Subclasses clear it while an
        /// operation must not be interrupted.
        /// </summary>
        protected bool mCanClose = true;
        public UploadTo(string serviceName, ProgressCallback progressCallback, CompleteCallback completeCallback)
        {
            mServiceName = serviceName;
            mProgressCallback += progressCallback;
            mCompleteCallback += completeCallback;
        }

        public void SetProgressCallback(ProgressCallback progressCallback)
        {
            mProgressCallback += progressCallback;
        }

        public void SetCompleteCallback(CompleteCallback completeCallback)
        {
            mCompleteCallback += completeCallback;
        }

        /// <summary>
        /// Does nothing when no complete handler has been added.
        /// </summary>
        protected void Complete(string status)
        {
            if (null != mCompleteCallback)
            {
                mCompleteCallback(status);
            }
        }
        protected void Progress(string status, int percent)
        {
            if (null != mProgressCallback)
            {
                mProgressCallback(status, percent);
            }
        }

        /// <summary>
        /// Check whether can close the windows which display the progress information
        /// </summary>
        public bool CanClose
        {
            get
            {
                return mCanClose;
            }
        }

        #region Abstract Function

        //if you signup, your should signup by yourself. Not by this function
        /// <summary>
        /// Signup
        /// </summary>
        /// <returns></returns>
        public virtual bool SignUp()
        {
            return false;
        }
        //Login
        public abstract bool Login();
        //Logout
        public abstract void Logout();

        //Check whether login.
        public abstract bool IsLogined();

        //Name of the logged in user
        public abstract string UserName {get;}
        /// <summary>
        /// Check whether cancle is supported
        /// </summary>
        public virtual bool CanCancel
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Cancel uploading
        /// </summary>
        /// <returns></returns>
        public virtual bool Cancel()
        {
            return false;
        }

        /// <summary>
        /// Get service name
        /// </summary>
        public virtual string ServiceName
        {
            get
            {
                return mServiceName;
            }
        }

        /// <summary>
        /// Check whether service is available.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsAvailable
        {
            get
            {
                int connectionDescription = 0;
                // Reports only whether the machine has a network connection, not whether the
                // service answers. The reserved argument must be 0.
                bool returnValue = InternetGetConnectedState(out connectionDescription, 0);
                return returnValue;
            }
        }

        /// <summary>
        /// Get Max Photo Size
        /// </summary>
        public virtual long MaxPhotoSize
        {
            get
            {
                return long.MaxValue;
            }
        }
       
        /// <summary>
        /// Upload the item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="async"></param>
        /// <returns></returns>
        public abstract fsUploadResult Upload(UploadItem item, bool async);

        /// <summary>
        /// Get max title length
        /// </summary>
        public virtual int MaxTitleLength
        {
            get
            {
                return 100;
            }
        }

        /// <summary>
        /// Get max desc length
        /// </summary>
        public virtual int MaxDescLength
        {
            get
            {
                return 5000;
            }
        }

        /// <summary>
        /// Get max tag length
        /// </summary>
        public virtual int MaxTagLength
        {
            get
            {
                return 500;
            }
        }

        /// <summary>
        /// Get Max Video Size
        /// </summary>
        public abstract long MaxVideoSize { get; }

        public abstract long MaxVideoLength{get;}

        /// <summary>
        /// Verify title
        /// </summary>
        /// <param name="value"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public virtual bool VerifyTitle(string value, ref string errMsg)
        {
            // A null or empty title is rejected, as is a title longer than MaxTitleLength. errMsg
            // is left unchanged by this check.
            return (string.IsNullOrEmpty(value) || value.Length > MaxTitleLength) ? false : true;
        }

        /// <summary>
        /// Verify desc
        /// </summary>
        /// <param name="value"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public virtual bool VerifyDesc(string value, ref string errMsg)
        {
            // Unlike titles, an empty description or tag is accepted.
            return string.IsNullOrEmpty(value) || value.Length <= MaxDescLength;
        }

        /// <summary>
        /// Verfiy tag
        /// </summary>
        /// <param name="value"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public virtual bool VerifyTag(string value, ref string errMsg)
        {
            return string.IsNullOrEmpty(value) || value.Length <= MaxTagLength;
        }

        /// <summary>
        /// Get upload limistation
        /// </summary>
        public virtual string UploadLimitStr
        {
            get
            {
                // Integer division truncates: 83886080 bytes shows as 80MB and 1200 seconds as 20
                // Minutes. With the default MaxPhotoSize of long.MaxValue, the photo figure is
                // 8796093022207. For Facebook, reading this makes two blocking limit queries.
                return string.Format("Max video size: {0}MB, length {1}Minutes; Max photo size: {2}MB",
                    MaxVideoSize / 1024 / 1024,
                    MaxVideoLength / 60,
                    MaxPhotoSize / 1024 / 1024);
            }
        }

        /// <summary>
        /// Get video filter
        /// </summary>
        public virtual string VideoFilter
        {
            get
            {
                // The first pair, up to the second '|', is the combined "all video" entry that
                // VideoAndPhotoFilter extracts. Keep it first when editing.
                string filter = "Video Files|*.asf; *.wmv;*.avi;*.flv;*.mkv;*.mov; *.qt;*.m4v; *.mp4; *.mpeg4;" +
                        "*.dat; *.mpe; *.mpeg; *.mpg;*.nsv;*.ogm; *.ogv;*.vob";

                filter += "|Windows Media Video|*.asf; *.wmv";
                filter += "|AVI Video|*.avi";
                filter += "|Flash Video|*.flv";
                filter += "|Matroska Format|*.mkv";
                filter += "|QuickTime Movie|*.mov; *.qt";
                filter += "|MPEG-4 Video|*.m4v; *.mp4; *.mpeg4";
                filter += "|MPEG Video|*.dat; *.mpe; *.mpeg; *.mpg";
                filter += "|Nullsoft Video|*.nsv";
                filter += "|Ogg Format|*.ogm; *.ogv";
                filter += "|DVD Video|*.vob";

                return filter;
            }
        }

        /// <summary>
        /// Get photo filter
        /// </summary>
        public virtual string PhotoFilter
        {
            get
            {
                string filter = "Photo Files|*.bmp;*.gif;*.jpg; *.jpeg;*.png;*.psd;*.tiff;" +
                    "*.jp2;*.iff;*.wbmp;*.xbm";
                filter += "|BMP|*.bmp" +
                    "|GIF|*.gif" +
                    "|JPG|*.jpg; *.jpeg" +
                    "|PNG|*.png" +
                    "|PSD|*.psd" +
                    "|TIFF|*.tiff" +
                    "|JP2|*.jp2" +
                    "|IFF|*.iff" +
                    "|WBMP|*.wbmp" +
                    "|XBM|*.xbm";

                return filter;
            }
        }

        /// <summary>
        /// Gets the video and photo filter.
        /// </summary>
        /// <value>The video and photo filter.</value>
        public virtual string VideoAndPhotoFilter
        {
            get
            {
                string videofilter = "";
                string filter =  VideoFilter;
                if (!string.IsNullOrEmpty(filter))
                {
                    // remove the first part: eg: "video|"
                    int nIndex = filter.IndexOf("|");
                    // Drops the leading description. For example, "Video Files|*.asf;...|Windows
                    // Media Video|..." becomes "*.asf;...|Windows Media Video|...".
                    filter = filter.Substring(nIndex + 1, filter.Length - nIndex - 1);
                    // remove the left part
                    nIndex = filter.IndexOf("|");
                    // Keeps only the pattern list before the next '|'. The filter must therefore
                    // contain at least two '|'.
                    filter = filter.Substring(0, nIndex);

                    videofilter = "Video and Photo Files|" + filter;
                    
                }

                filter = PhotoFilter;
                if (!string.IsNullOrEmpty(filter))
                {
                    int nIndex = filter.IndexOf("|");
                    filter = filter.Substring(nIndex + 1, filter.Length - nIndex - 1);
                    nIndex = filter.IndexOf("|");
                    filter = filter.Substring(0, nIndex);

                    // The result is one dialog entry, "Video and Photo Files|<video
                    // patterns>;<photo patterns>".
                    videofilter = videofilter + ";" + filter;

                }
               
                return videofilter;
            }                
        }

        /// <summary>
        /// Check whether specific file is supported
        /// </summary>
        /// <param name="file">file</param>
        /// <returns>true if file is supported by the upload</returns>
        public virtual bool IsSupportedVideo(string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            string ext = fileInfo.Extension;
            // Matches the extension against each pattern of the filter text.
            return !string.IsNullOrEmpty(ext) && VideoFilter.Split('|', ';').Any(p => p.Trim() == "*" + ext.ToLower());
        }

        /// <summary>
        /// Check whether specific file is supported
        /// </summary>
        /// <param name="file">file</param>
        /// <returns>true if file is supported by the upload</returns>
        public virtual bool IsSupportedPhoto(string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            string ext = fileInfo.Extension;
            return !string.IsNullOrEmpty(ext) && PhotoFilter.Split('|', ';').Any(p => p.Trim() == "*" + ext.ToLower());
        }

        /// <summary>
        /// Check wether the specific file can be uploaded
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public virtual bool CanUpload(string file)
        {
            return IsSupportedVideo(file) || IsSupportedPhoto(file);
        }

        #endregion

        #region Static Function

        /// <summary>
        /// Check whether internet is connected
        /// </summary>
        /// <param name="connectionDescription"></param>
        /// <param name="reservedValue"></param>
        /// <returns></returns>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);
        
        #endregion
    }

    /// <summary>
    /// Define the uplaod item
    /// </summary>
    public class UploadItem
    {
        public FileInfo fileInfo;
        public string title;
        public string desc;
        public string tags;
        public string url;
        public bool isPrivate = true;

        public UploadItem(string file, bool isPrivate)
        {
            fileInfo = new FileInfo(file);
            // The default title is the file name without its extension; for example, "beach.jpg"
            // becomes "beach".
            title = fileInfo.Name.Remove(fileInfo.Name.Length - fileInfo.Extension.Length);
            desc = "UploadTo";
            tags = "misc";
            this.isPrivate = isPrivate;
        }
        public UploadItem(string file, string title, string desc, string tags, bool isPrivate)
        {
            fileInfo = new FileInfo(file);
            this.title = title;
            this.desc = desc;
            this.tags = tags;
            this.isPrivate = isPrivate;
        }

        public UploadItem(UploadItem item)
        {
            // The copy shares the same FileInfo instance as the source item.
            fileInfo = item.fileInfo;
            title = item.title;
            desc = item.desc;
            tags = item.tags;
            isPrivate = item.isPrivate;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string  ToString()
        {
 	        return title+"("+fileInfo.FullName+")";
        }
    }
}
