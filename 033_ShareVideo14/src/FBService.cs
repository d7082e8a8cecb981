/*
 * Holds one upload session for the whole process. Init creates the instance and InitSvr picks the
 * service object. The hosting window sets the callback dispatcher and either the file list or a
 * transcoder handler. Login, sign-up and uploads are passed to that service object. Its completion
 * callbacks are counted in _upload_files and, once every listed file is done, raised as
 * fsUploadCompleted on the dispatcher thread. A video upload sends the first listed file, or, with
 * a transcoder handler, starts transcoding whose completion uploads the produced file. Members
 * that use theSvr need InitSvr to have returned true first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics;

namespace ShareVideo14
{
    internal class FBService
    {
        public delegate void UploadFilesToFacebookCompletedDelegate(); 

        private ShareAPI.UploadTo _fb;

        /// <summary>
        /// Set only by Init, and Instance returns null until Init runs; each Init replaces all
        /// session state with a new object.
        /// </summary>
        private static FBService _insta;
        /// <summary>
        /// Thread that owns the UI; upload completions and pre-upload errors are marshalled onto
        /// it.
        /// </summary>
        private Dispatcher _dispatcher;

        private FBService()
        {
        }

        public static void Init()
        {
            _insta = new FBService();
        }
        public static FBService Instance
        {
            get { return _insta; }
        }

        public void SetCallbackDispatcher(Dispatcher oDispatcher)
        {
            _dispatcher = oDispatcher;
        }
        /// <summary>
        /// Replaces the current service. ShareVideo and SharePhoto name no site, and PhotoShow and
        /// WeGame have no uploader here: all four share to Facebook.
        /// </summary>
        public bool InitSvr(WhereToShare service)
        {
            // Cleared first, so a service value that no case matches leaves no earlier service
            // behind and the method returns false.
            _fb = null;

            switch (service)
            {
                case WhereToShare.ShareVideo:
                case WhereToShare.SharePhoto:
                case WhereToShare.ShareToPhotoShow:
                case WhereToShare.ShareToWeGame:
                case WhereToShare.ShareToFacebook:
                    // Every service object reports completion to the same UploadFiles_Callback,
                    // which counts files against UploadedFiles.
                    _fb = new ShareAPI.UploadToFacebook(null, new ShareAPI.UploadTo.CompleteCallback(UploadFiles_Callback));
                    break;

                case WhereToShare.ShareToYouTube:
                    _fb = new ShareAPI.UploadToYoutube(null, new ShareAPI.UploadTo.CompleteCallback(UploadFiles_Callback));
                    break;
                case WhereToShare.ShareToGPlus:
                    _fb = new ShareAPI.UploadToGplus(null, new ShareAPI.UploadTo.CompleteCallback(UploadFiles_Callback));
                    break;
            }

            return (null != _fb);
        }

        public ShareAPI.UploadTo theSvr
        {
            get
            {
                return _fb;
            }
        }

        public bool IsYouTube
        {
            get
            {
                return (null != theSvr) && (theSvr is ShareAPI.UploadToYoutube);
            }
        }
        public bool IsFacebook
        {
            get
            {
                return (null != theSvr) && (theSvr is ShareAPI.UploadToFacebook);
            }
        }
        public bool IsWeGame
        {
            get
            {
                return false;
            }
        }

        public bool IsGPlus
        {
            get
            {
                return (null != theSvr) && (theSvr is ShareAPI.UploadToGplus);
            }
        }

        public string theSvrName
        {
            get
            {
                string strName = (null != theSvr) ? theSvr.ServiceName : null;

                // A service not matched here, such as G+, keeps the name its service object
                // reports.
                if (IsFacebook)
                    strName = Properties.Resources.fs_Facebook;
                else if (IsYouTube)
                    strName = Properties.Resources.fs_Youtube;
                else if (IsWeGame)
                    strName = Properties.Resources.fs_WeGame;

                return strName;
            }
        }

        public bool IsLogined
        {
            get
            {
                // Requires InitSvr to have set a service.
                return theSvr.IsLogined();
            }
        }
        public string UserInformation
        {
            get
            {
                // Empty, not null, when the user is not logged in.
                return (IsLogined) ?theSvr.UserName:string.Empty;
            }
        }

        public bool Login()
        {
            return theSvr.Login();
        }
        public void Logout()
        {
            theSvr.Logout();
        }
        public void SignUp()
        {
            theSvr.SignUp();
        }

        public ShareAPI.fsUploadResult UploadVideoFile(UploadingFileEventArgs ue)
        {
            // With a transcoder the file list is not used: the source duration is checked here,
            // and the upload starts later from TranscoderProgressHandlerClass.Complete.
            if (null != TransCodingHandler)
            {
                ShareAPI.fsUploadResult ret = ShareAPI.fsUploadResult.OK;

                long maxVideoLen = theSvr.MaxVideoLength;
                uint nMediaLen = TransCodingHandler.GetTranscodeMediaDuration();
                // A duration equal to MaxVideoLength already counts as too long and nothing is
                // transcoded. With no transcoder host the duration reads 0, which passes for any
                // positive limit.
                if ((long)nMediaLen >= maxVideoLen)
                {
                    ret = ShareAPI.fsUploadResult.VideoTooLong;
                }
                else
                {
                    TranscoderProgressHandlerClass progressHandler = new TranscoderProgressHandlerClass(ue);
                    // The method returns OK at once; the transcoded output is capped at the
                    // service's MaxVideoSize.
                    TransCodingHandler.StartTranscoding(progressHandler, theSvr.MaxVideoSize);
                }
                return ret;
            }
            else
            {
                // Needs at least one file: UploadedFiles returns an empty list when none was set,
                // and index 0 of that list throws.
                string str = UploadedFiles[0];
                return UploadVideoFile(str, ue);
            }
         }
        public ShareAPI.fsUploadResult UploadVideoFile(string strFileName, UploadingFileEventArgs ue)
        {
            if (string.IsNullOrEmpty(strFileName))
            {
                return ShareAPI.fsUploadResult.LocalFileNotExist;
            }

            // Reset so that completion callbacks for this upload count from zero.
            _upload_files = 0;

            // The page's video details go into a YoutubeItem whichever service is active.
            ShareAPI.YoutubeItem item = new ShareAPI.YoutubeItem(strFileName, ue.FileTitle,
                ue.DescritionText, ue.Tag, ue.IsPrivate, ue.Category);

            return theSvr.Upload(item, true);
        }

        /// <summary>
        /// Only Facebook and G+ take photos; for other services this returns silently. Files come
        /// from UploadedFiles. An exception on any file, or a Facebook upload that cannot start,
        /// ends the loop and reaches the caller as an exception, so later files are skipped.
        /// </summary>
        public void UploadPhotoFiles(IList<string> files, string albumid, string strDesc, string location, bool bIsNewAlbum)
        {
            ShareAPI.UploadToFacebook fb = theSvr as ShareAPI.UploadToFacebook;
            ShareAPI.UploadToGplus fgp = theSvr as ShareAPI.UploadToGplus;
            if (null == fb && null == fgp)
                return;

            // Reset so UploadFiles_Callback counts this batch from zero; the completion event
            // fires when the count reaches UploadedFiles.Count.
            _upload_files = 0;

            foreach (string file in UploadedFiles)
            {
                if (null != fb)
                {
                    if (fb.UploadFile(file,
                                  albumid,
                                  strDesc,
                                  albumid,
                                  true,
                                  bIsNewAlbum,
                                  location) != ShareAPI.fsUploadResult.Success)
                    {
                        throw new Exception(Properties.Resources.fs_msg_facebook_failtoupload);
                    }
                }
                else
                {
                    fgp.UploadFile(file,
                                  null,
                                  strDesc,
                                  albumid,
                                  location);
                }
            }
        }

        public delegate void PreUploadFileDelegate(ShareAPI.fsUploadResult ret);
        public event UploadFilesToFacebookCompletedDelegate fsUploadCompleted;
        public event PreUploadFileDelegate PreUploadFileEvent;

        public ShareAPI.fsUploadResult PreUploadVideoFile(string filePath)
        {
            ShareAPI.fsUploadResult status = ShareAPI.fsUploadResult.OK;

            System.IO.FileInfo fi = new System.IO.FileInfo(filePath);
            // A size equal to MaxVideoSize already counts as too big. A missing file makes
            // FileInfo.Length throw FileNotFoundException.
            if (fi.Length >= theSvr.MaxVideoSize)
            {
                status = ShareAPI.fsUploadResult.VideoTooBig;
            }

            // Listeners hear only about failures; an OK result is returned without raising the
            // event.
            if (null != PreUploadFileEvent && ShareAPI.fsUploadResult.OK != status)
            {
                // Invoke blocks until the handler has run on the UI thread; on that thread, or
                // with no dispatcher, the handler runs directly.
                if (null != _dispatcher && _dispatcher.Thread != System.Threading.Thread.CurrentThread)
                {
                    _dispatcher.Invoke(PreUploadFileEvent, status);
                }
                else
                    PreUploadFileEvent(status);
            }

            return status;
        }

        public void DeleteTranscodedFiles()
        {
            // Runs only in transcoder sessions, where UploadedFiles holds the output set by
            // TranscoderProgressHandlerClass.Complete; the folder of the first file is removed
            // after the files.
            if (Instance.UseTranscodeHandler && Instance.UploadedFiles.Count > 0)
            {
                //Delete the transcoded file
                string tranFilePath = Instance.UploadedFiles[0];
                
                //Get the directory
                string tmpPath = tranFilePath.Substring(0, tranFilePath.LastIndexOf("\\"));
                // A failed delete is traced and the loop moves on to the next file.
                for (int i = 0; i < Instance.UploadedFiles.Count; i++)
                {
                    if (System.IO.File.Exists(Instance.UploadedFiles[i]))
                    {
                        try
                        {
                            System.IO.File.Delete(Instance.UploadedFiles[i]);
                        }
                        catch (System.Exception)
                        {
                            Trace.TraceError("Fail to delete transcoded file.");
                        }
                    }
                }

                // Directory.Delete without the recursive flag removes only an empty folder, so it
                // runs after the files are deleted; if anything is left, the error is traced.
                if (System.IO.Directory.Exists(tmpPath))
                {
                    try
                    {
                        System.IO.Directory.Delete(tmpPath);
                    }
                    catch(System.Exception)
                    {
                        Trace.TraceError("Fail to delete transcoded folder.");
                    }
                }
            }
        }

        /// <summary>
        /// Each completion is counted. It is forwarded, once every listed file has completed, only
        /// when there is a listener and a file list was set. It is invoked synchronously on the
        /// dispatcher; with no dispatcher the notification is dropped.
        /// </summary>
        private void UploadFiles_Callback(string strStatus)
        {
            // Interlocked keeps the count exact if callbacks arrive on several threads at once,
            // and each caller gets its own count.
            int nCompleted = System.Threading.Interlocked.Increment(ref _upload_files);
            if ((null != fsUploadCompleted) && HasUploadedFiles)
            {
                // Example: with three listed files the first two callbacks get 1 and 2 and do
                // nothing; the third gets 3 and raises the event. Because the test is >=, any
                // later callback raises it again.
                if (nCompleted >= UploadedFiles.Count && null != _dispatcher)
                {
                    _dispatcher.Invoke(
                        new UploadFilesToFacebookCompletedDelegate(
                                this.dispatch_to_application), (object[])null ) ; 
                }
            } 
        }
        private void dispatch_to_application()
        {
			try
			{				
			   // Checked again on the UI thread, since handlers may have been removed since the
			   // callback; an exception from a handler is only traced.
			   if( null != fsUploadCompleted)
					   fsUploadCompleted();
			}
			catch( System.Exception x )
			{
				System.Diagnostics.Trace.WriteLine( x.Message );
			}
        }

        /// <summary>
        /// Completion count for the current upload; incremented only through Interlocked and reset
        /// to 0 when an upload starts.
        /// </summary>
        private int _upload_files;

        /// <summary>
        /// Files completed since the last upload started; the published message shows it.
        /// </summary>
        public int UploadedFilesCount
        {
            get { return _upload_files; }
        }
        private IList<string> _files;
        private TranscodingHandlerData _TransCodingHandler = null;
        private bool _bUseTranscodeHandler = false;

        public IList<string> UploadedFiles
        {
            get 
            {
                // When no list is set, each call returns a new empty list, so items added to it
                // are not kept.
                if (null == _files)
                    return new List<string>(1);
                else
                    return _files;
            }
            set {_files = value;}
        }

        public bool HasUploadedFiles
        {
            get 
            { 
                // Reads the field, not UploadedFiles, so a list that was never set reads as false.
                return _files != null && _files.Count > 0;
            }
        }

        public TranscodingHandlerData TransCodingHandler
        {
            get { return _TransCodingHandler;}
            set {_TransCodingHandler = value;}
        }

        public bool UseTranscodeHandler
        {
            get { return _bUseTranscodeHandler; }
            set { _bUseTranscodeHandler = value; }
        }
    }
}
