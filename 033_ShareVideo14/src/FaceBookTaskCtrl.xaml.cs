/*
 * Drives a three-step sharing wizard: step 1 is the sign-in panel, step 2 the video or photo
 * details page, and step 3 the upload in progress, with toggle buttons tgbtStep1 to tgbtStep3
 * showing which step is active. The sign-in panel's events start login on a worker STA thread,
 * which posts its result back through the Dispatcher to Login_Finished; that method may jump
 * straight to step 2 when files are already chosen. Choosing files, or finishing login, fills the
 * details page. Its upload event subscribes to the FBService singleton's completion and pre-upload
 * events, locks the step buttons and shows a waiting spinner. Completion or a pre-upload error
 * unsubscribes both handlers, removes the spinner and returns to step 1, while _currentStep limits
 * which step buttons may be checked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Threading;
using System.IO;
using ShareAPI;
using System.Collections;
using System.Windows.Threading;
using System.Net;

namespace ShareVideo14
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class FaceBookTaskCtrl : UserControl
    {
        #region Members & consts
        /// <summary>
        /// Bytes per megabyte (1024 × 1024) and seconds per minute, the factors for turning the
        /// service's byte and second limits into the megabyte and minute figures shown to the user.
        /// </summary>
        private const int PERMB = 1048576;
        private const int PERMINUTE = 60;
        /// <summary>
        /// Highest wizard step reached: 1 is sign-in, 2 is details, 3 is uploading.
        /// ButtonStep2_Click and ButtonStep3_Click refuse to check their button while this is below
        /// their number.
        /// </summary>
        private int _currentStep = 1;
        /// <summary>
        /// Single spinner control, created on first use by helper_CreateWaitingControl and reused
        /// afterwards; it is added to _root each time waiting starts and removed by
        /// StopWaitingControl.
        /// </summary>
        private UCWaiting _Waiting;
        /// <summary>
        /// Backing field for IsVideoShare; the constructor sets the property to true before any
        /// handler is attached.
        /// </summary>
        private bool _isVideoShare = false;

        /// <summary>
        /// Wires the sign-in panel and both details pages to the wizard. IsVideoShare is set after
        /// InitializeComponent, so the named controls exist when its setter writes to them.
        /// </summary>
        public FaceBookTaskCtrl()
        {
            InitializeComponent();
            // Turns off the HTTP 100-Continue handshake for every later HttpWebRequest in the
            // process, so request bodies are sent without first waiting for the server's interim
            // reply.
            System.Net.ServicePointManager.Expect100Continue = false;
            // When the selected service reports it is unavailable, no step is checked and the
            // sign-in panel is swapped for the no-connection notice.
            if (FBService.Instance.theSvr.IsAvailable == false)
            {
                tgbtStep1.IsChecked = false;
                tgbtStep2.IsChecked = false;
                tgbtStep3.IsChecked = false;
                _userSign.Visibility = System.Windows.Visibility.Hidden;
                _noConnection.Visibility = System.Windows.Visibility.Visible;
            }
            this.IsVideoShare = true;
            // Sign-in: shows the spinner on the UI thread, then runs the login on a separate
            // thread so the window stays responsive while it waits.
            this._userSign.fsSignIn += delegate(SignParameters sp)
            {
                helper_CreateWaitingControl();
                try
                {
                    // Marks the panel as busy until Login_Finished clears the flag.
                    this._userSign.IsLogining = true;
                    Thread.Sleep(0);
                    // Runs on the worker thread and never touches controls; it only fills sp, and
                    // the result goes back through Dispatcher.BeginInvoke. When a session already
                    // exists, no login call is made and the stored user information is reused. If
                    // the state passed in is not a SignParameters, sp is left as it was.
                    LoginDelegate login = delegate(object oState)
                    {
                        SignParameters args = oState as SignParameters;
                        // Stays empty unless the host name cannot be resolved; Login_Finished
                        // treats an empty string as nothing to show.
                        string strMsg = string.Empty;
                        if (args != null)
                        {
                            if (FBService.Instance.IsLogined == false)
                            {
                                try
                                {
                                    if (FBService.Instance.Login())
                                    {
                                        sp.IsLogin = true;
                                        sp.UserInfomation = FBService.Instance.UserInformation;
                                    }
                                    else
                                    {
                                        sp.IsLogin = false;
                                        sp.UserInfomation = string.Empty;
                                    }
                                }
                                catch (WebException ex)
                                {
                                    // Only a DNS failure produces a user-visible message; other
                                    // web errors leave strMsg empty and sp unchanged.
                                    if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                                    {
                                        strMsg = Properties.Resources.fs_No_Intnet_Connection;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                            }
                            else
                            {
                                sp.IsLogin = true;
                                sp.UserInfomation = FBService.Instance.UserInformation;
                            }
                        }
                        // Posted on every path, even after a caught exception, so the spinner is
                        // removed and IsLogining is cleared on the UI thread.
                        Dispatcher.BeginInvoke(new LoginFinishedCallBack(Login_Finished), sp, strMsg);
                    };
                    // The apartment state must be set before Start, the only point at which it can
                    // be chosen; IsBackground is left at its default of false.
                    Thread t = new Thread(new ParameterizedThreadStart(login));
                    t.SetApartmentState(ApartmentState.STA);
                    t.Start(sp);
                }
                catch (Exception)
                {
                }
            };
            // Sign-out: logs out only if a session exists, clears the panel's parameters and
            // checks step 1 alone, without changing _currentStep.
            this._userSign.fsSignOut += delegate(SignParameters sp)
            {
                if (FBService.Instance.IsLogined)
                {
                    FBService.Instance.Logout();
                }
                sp.IsLogin = false;
                sp.UserInfomation = string.Empty;
                tgbtStep1.IsChecked = true;
                tgbtStep2.IsChecked = false;
                tgbtStep3.IsChecked = false;
            };
            this._userSign.fsSignUp += delegate(SignParameters sp)
            {
                // Hands the request to the service; the wizard's step state is not changed.
                FBService.Instance.SignUp();
            };
            // Files chosen: a null array means the transcode handler supplies the video instead of
            // a file list. A non-null array replaces FBService's UploadedFiles and fills the page
            // for the current mode. Both paths move the wizard to step 2.
            this._userSign.fsUploadFilesSelected += delegate(string[] upFiles)
            {
                if (null == upFiles)
                {
                    if (FBService.Instance.UseTranscodeHandler)
                    {
                        // The thumbnail is requested at 160 × 90, the size used everywhere the
                        // video page is filled.
                        string projectFile = FBService.Instance.TransCodingHandler.GetProjectName();
                        ImageSource thumbnail = FBService.Instance.TransCodingHandler.GetThumbnail(160, 90);
                        this._videoPage.VideoFileInformation(projectFile, thumbnail);
                    }
                }
                else
                {
                    // Video sharing takes one file; with more than one, the selection is ignored
                    // and the wizard stays where it is.
                    if (upFiles.Length > 1 && this.IsVideoShare == true)
                    {
                        return;
                    }
                    FBService.Instance.UploadedFiles = new List<string>(upFiles);
                    if (this.IsVideoShare == true)
                    {
                        ImageSource thumbnail = ExactThubm.ExactVideoThumbnail(FBService.Instance.UploadedFiles[0], 160, 90);
                        this._videoPage.VideoFileInformation(FBService.Instance.UploadedFiles[0], thumbnail);
                    }
                    else
                    {
                        // Photo mode loads the album list from whichever of the two service types
                        // is active; for any other service, albums stays null and the page is
                        // filled with no albums.
                        ShareAPI.fsAlbums albums = null;
                        if (FBService.Instance.theSvr is ShareAPI.UploadToGplus)
                        {
                            albums = (FBService.Instance.theSvr as ShareAPI.UploadToGplus).GetAlbums();
                        }
                        else if (FBService.Instance.theSvr is ShareAPI.UploadToFacebook)
                        {
                            albums = (FBService.Instance.theSvr as ShareAPI.UploadToFacebook).GetAlbums();
                        }
                        this._photoPage.PhotoFileInformation(albums, string.Empty);
                    }
                }
                // _currentStep must be raised before the click event. Otherwise ButtonStep2_Click
                // would see a step below 2 and uncheck its button instead of showing the details
                // page.
                _currentStep = 2;
                tgbtStep2.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));
            };
            // Repeats what the IsVideoShare setter did; the panel is then given the stored user
            // information so it can show a logged-in state at once.
            this._userSign.fsSignForVideo = this.IsVideoShare;
            this._userSign.SetupUserHasLoginInformation(FBService.Instance.UserInformation);
            // Cancel on the video page clears its file details and returns to step 1 through the
            // step 1 click handler.
            this._videoPage.ueCancelLoading += delegate(object sender, EventArgs e)
            {
                _currentStep = 1;
                this._videoPage.VideoFileInformation(string.Empty, null);
                tgbtStep1.IsChecked = true;
                tgbtStep2.IsChecked = false;
                tgbtStep3.IsChecked = false;
                tgbtStep1.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));
            };
            // Upload requests from the details pages go to the named handlers below, which
            // subscribe to the service's events for that upload.
            this._videoPage.ueUploadingFiles += this._videoPage_ueUploadingFiles;
            // Same reset for the photo page, which is refilled with no albums.
            this._photoPage.ueCancelLoading += delegate(object sender, EventArgs e)
            {
                _currentStep = 1;
                this._photoPage.PhotoFileInformation(null, string.Empty);
                tgbtStep1.IsChecked = true;
                tgbtStep2.IsChecked = false;
                tgbtStep3.IsChecked = false;
                tgbtStep1.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));
            };
            this._photoPage.ueUploadingFiles += this._photoPage_ueUploadingFiles;


            // Sets the step 1 label for the mode; the IsVideoShare setter writes the same text.
            if (this.IsVideoShare)
            {
                this.tgbtStep1.Content = Properties.Resources.fs_Step1_Content_Video;
            }
            else
            {
                this.tgbtStep1.Content = Properties.Resources.fs_Step1_Content_Photo;
            }
        }

        /// <summary>
        /// Called by the host window as it closes, so the singleton service no longer calls this
        /// control's handlers.
        /// </summary>
        public void NotifyRootWndClosing()
        {
            FBService.Instance.fsUploadCompleted -= Instance_fsUploadCompleted;
            FBService.Instance.PreUploadFileEvent -= Instance_fsPreUpload;
        }


        /// <summary>
        /// Runs when the service reports the upload is done. It unsubscribes first, so the handlers
        /// fire once per upload, then resets the wizard to step 1. In transcode handler mode it
        /// deletes the temporary file and its folder and closes the window; otherwise it reopens
        /// the sign-in step.
        /// </summary>
        void Instance_fsUploadCompleted()
        {
            FBService.Instance.fsUploadCompleted -= Instance_fsUploadCompleted;
            FBService.Instance.PreUploadFileEvent -= Instance_fsPreUpload;
            Window owner = null;
            FrameworkElement parent = this;
            // Walks up the logical tree through Parent until a Window is found; the walk stops at
            // the first parent that is not a FrameworkElement, leaving owner null.
            while ((null != parent) && !(parent is Window))
            {
                parent = parent.Parent as FrameworkElement;
            }
            owner = parent as Window;
            // The finished dialog is shown only while the host window has no DialogResult yet and
            // the user has not turned the dialog off in settings.
            if (!owner.DialogResult.HasValue)
            {
                if (Settings.CurSettings.ShowUploadFinishedDialogAgain)
                {
                    UploadFinishedPage ufp = new UploadFinishedPage();
                    ufp.Owner = owner;
                    // The mode's message gets FBService.Instance.UploadedFilesCount as its format
                    // argument.
                    ufp.DescptionMessage = string.Format(IsVideoShare ? Properties.Resources.fs_Video_Published
                                                        : Properties.Resources.fs_Photo_Published, FBService.Instance.UploadedFilesCount);
                    ufp.UploadingVideo = IsVideoShare;
                    ufp.ShowDialog();
                }
            }
            UserControl backToPage = _videoPage;
            if (!IsVideoShare)
            {
                backToPage = _photoPage;
            }
            // Re-enables the step buttons, restores the normal banner, enables the page and tells
            // UploadingFilesNotify listeners the upload has finished.
            ToggleToUploadingMode(true, backToPage);
            // _videoPage is enabled in both modes, in addition to the page passed above.
            _videoPage.IsEnabled = true;
            _currentStep = 1;
            // The first path is read before the list is cleared, because the file and its folder
            // are deleted below.
            string temPath = FBService.Instance.UploadedFiles[0];
            FBService.Instance.UploadedFiles.Clear();
            Uploading_Finished(null);
            if (FBService.Instance.UseTranscodeHandler)
            {
                try
                {
                    File.Delete(temPath);
                    // Removes the folder holding the file, taken as the text before the last
                    // backslash; for example, a\b\c.mp4 gives a\b. Directory.Delete without
                    // recursion throws if anything else remains in the folder, and the catch then
                    // only traces the error, skipping the Close call.
                    Directory.Delete(temPath.Substring(0, temPath.LastIndexOf(@"\")));
                    if (null != owner)
                    {
                        owner.Close();
                    }
                }
                catch (Exception err)
                {
                    Trace.WriteLine(err.Message);
                }
            }
            else
            {
                // Without the transcode handler, the user is returned to sign-in to start another
                // share.
                tgbtStep1.IsChecked = true;
                tgbtStep2.IsChecked = false;
                tgbtStep3.IsChecked = false;
                tgbtStep1.Focus();
                tgbtStep1.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));
            }
        }


        /// <summary>
        /// Handles the service's check before the upload starts. ERR_NONE means the upload goes on
        /// and both handlers stay attached. Any other result ends this upload and resets the wizard
        /// as Instance_fsUploadCompleted does, with a warning only for the server's file size
        /// limit.
        /// </summary>
        void Instance_fsPreUpload(ShareAPI.fsUploadResult ret)
        {
            if (ret == fsUploadResult.ERR_NONE)
            {
                return;
            }

            FBService.Instance.PreUploadFileEvent -= Instance_fsPreUpload;
            FBService.Instance.fsUploadCompleted -= Instance_fsUploadCompleted;
            Window owner = null;
            FrameworkElement parent = this;
            while ((null != parent) && !(parent is Window))
            {
                parent = parent.Parent as FrameworkElement;
            }
            owner = parent as Window;
            if (ret == fsUploadResult.ERR_SERVERFILESIZELIMIT)
            {
                // MaxVideoSize is in bytes; integer division by 1048576 shows it in whole
                // megabytes, so 1073741824 gives 1024.
                string msg = string.Format(Properties.Resources.fs_msg_facebook_outoffilesize, FBService.Instance.theSvrName, FBService.Instance.theSvr.MaxVideoSize / 1048576);
                MessageBox.Show(msg, FBService.Instance.theSvrName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            UserControl backToPage = _videoPage;
            if (!IsVideoShare)
            {
                backToPage = _photoPage;
            }
            ToggleToUploadingMode(true, backToPage);
            _videoPage.IsEnabled = true;
            _currentStep = 1;
            string temPath = FBService.Instance.UploadedFiles[0];
            FBService.Instance.UploadedFiles.Clear();
            Uploading_Finished(null);
            // In transcode handler mode, the temporary file and folder are removed and the window
            // closes. The step 1 reset below runs when the handler is not used or no owner window
            // was found.
            if (FBService.Instance.UseTranscodeHandler)
            {
                File.Delete(temPath);
                Directory.Delete(temPath.Substring(0, temPath.LastIndexOf(@"\")));
                if (null != owner)
                {
                    owner.Close();
                    return;
                }
            }
            tgbtStep1.IsChecked = true;
            tgbtStep2.IsChecked = false;
            tgbtStep3.IsChecked = false;
            tgbtStep1.Focus();
            tgbtStep1.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));
        }


        /// <summary>
        /// Photo upload request. The completion handler is attached before the call, so a
        /// completion raised during UploadPhotoFiles still reaches it; no pre-upload handler is
        /// used for photos.
        /// </summary>
        void _photoPage_ueUploadingFiles(object sender, EventArgs e)
        {
            FBService.Instance.fsUploadCompleted += Instance_fsUploadCompleted;
            UploadingFileEventArgs args = e as UploadingFileEventArgs;
            // If the event args are not UploadingFileEventArgs, nothing is uploaded and the wizard
            // is left as it is.
            if (null != args)
            {
                _currentStep = 3;
                StepButtonEnabledForUploading();
                ToggleToUploadingMode(false, this._photoPage);
                helper_CreateWaitingControl();
                try
                {
                    // Sends the stored file list together with the album, description, location
                    // and new-album choice taken from the photo page.
                    FBService.Instance.UploadPhotoFiles(FBService.Instance.UploadedFiles,
                                                        args.AlbumID, args.DescritionText,
                                                        args.LocationID, args.IsNewAlbum);
                }
                catch (Exception err)
                {
                    // On a thrown error, the handler is detached, the spinner removed and the
                    // wizard put back on step 2, with the page's Done and Cancel buttons usable
                    // again.
                    FBService.Instance.fsUploadCompleted -= Instance_fsUploadCompleted;
                    MessageBox.Show(err.Message, FBService.Instance.theSvrName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    Uploading_Finished(null);
                    ToggleToUploadingMode(true, this._photoPage);
                    this._photoPage.btDone.IsEnabled = true;
                    this._photoPage.btCancel.IsEnabled = true;
                    _currentStep = 2;
                    tgbtStep2.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));
                }
            }
        }


        /// <summary>
        /// Video upload request: attaches both service handlers, locks the wizard on step 3, then
        /// asks the service to upload and maps its immediate result to a warning text.
        /// </summary>
        void _videoPage_ueUploadingFiles(object sender, EventArgs e)
        {
            FBService.Instance.fsUploadCompleted += Instance_fsUploadCompleted;
            FBService.Instance.PreUploadFileEvent += Instance_fsPreUpload;
            UploadingFileEventArgs args = e as UploadingFileEventArgs;
            if (null != args)
            {
                _currentStep = 3;
                StepButtonEnabledForUploading();
                ToggleToUploadingMode(false, this._videoPage);
                helper_CreateWaitingControl();
                string strMsg = null;
                try
                {
                    // ERR_NONE leaves the spinner up and the handlers attached until a later
                    // completion or pre-upload event finishes the upload.
                    fsUploadResult ret = FBService.Instance.UploadVideoFile(args);
                    // ERR_LIMITTED and the two size results produce a message; ERR_NONE and any
                    // other code leave strMsg null, so nothing is shown and the handlers stay
                    // attached.
                    switch (ret)
                    {
                        case fsUploadResult.ERR_LIMITTED: strMsg = string.Format(Properties.Resources.fs_msg_facebook_failtoupload, FBService.Instance.theSvrName); break;
                        case fsUploadResult.ERR_NONE: break;
                        case fsUploadResult.ERR_OUTOFRANGE:
                        case fsUploadResult.ERR_SERVERFILESIZELIMIT:
                            // A MaxVideoLength of long.MaxValue is treated as no length limit, so
                            // only the size is quoted. Otherwise the length in seconds is also
                            // shown in minutes; for example, 900 gives 15.
                            if (FBService.Instance.theSvr.MaxVideoLength == long.MaxValue)
                            { strMsg = string.Format(Properties.Resources.fs_msg_facebook_outoffilesize, FBService.Instance.theSvrName, FBService.Instance.theSvr.MaxVideoSize / 1048576); }
                            else
                            { strMsg = string.Format(Properties.Resources.fs_msg_facebook_outoffilesizeOrLength, FBService.Instance.theSvrName, FBService.Instance.theSvr.MaxVideoSize / 1048576, FBService.Instance.theSvr.MaxVideoLength / 60); }
                            break;
                        default: break;
                    }
                    // On a known failure no completion will come, so both handlers are
                    // removed.
                    if ((fsUploadResult.ERR_NONE != ret) && !string.IsNullOrEmpty(strMsg))
                    {
                        FBService.Instance.fsUploadCompleted -= Instance_fsUploadCompleted;
                        FBService.Instance.PreUploadFileEvent -= Instance_fsPreUpload;
                    }
                }
                catch (Exception err)
                {
                    // Any thrown error becomes the warning text and detaches both handlers.
                    strMsg = err.Message;
                    FBService.Instance.fsUploadCompleted -= Instance_fsUploadCompleted;
                    FBService.Instance.PreUploadFileEvent -= Instance_fsPreUpload;
                }
                // When any message was set, the warning is shown and the details page is filled
                // again for the same video, back on step 2.
                if (!string.IsNullOrEmpty(strMsg))
                {
                    MessageBox.Show(strMsg, FBService.Instance.theSvrName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    Uploading_Finished(null);
                    // The banner and step buttons are restored directly rather than through
                    // ToggleToUploadingMode, so UploadingFilesNotify listeners are not told on
                    // this path.
                    this._title.Fill = this.FindResource("banner_background") as ImageBrush;
                    this.tgbtStep1.IsEnabled = true;
                    this.tgbtStep2.IsEnabled = true;
                    this.tgbtStep3.IsEnabled = true;
                    string projectFile = string.Empty;
                    ImageSource thumbnail = null;
                    // The video is found the same way as when files were chosen: from the
                    // transcode handler, or else from the first stored file. With neither, the
                    // page is cleared.
                    if (FBService.Instance.UseTranscodeHandler)
                    {
                        projectFile = FBService.Instance.TransCodingHandler.GetProjectName();
                        thumbnail = FBService.Instance.TransCodingHandler.GetThumbnail(160, 90);
                    }
                    else if (FBService.Instance.HasUploadedFiles)
                    {
                        projectFile = FBService.Instance.UploadedFiles[0];
                        thumbnail = ExactThubm.ExactVideoThumbnail(FBService.Instance.UploadedFiles[0], 160, 90);
                    }
                    this._videoPage.VideoFileInformation(projectFile, thumbnail);
                    this._videoPage.IsEnabled = true;
                    _currentStep = 2;
                    tgbtStep2.Focus();
                    tgbtStep2.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Switches between video and photo sharing. The setter pushes the mode to the sign-in
        /// panel, when it exists, and relabels step 1; it does not change which page is shown.
        /// </summary>
        public bool IsVideoShare
        {
            get { return _isVideoShare; }
            set
            {
                _isVideoShare = value;
                if (null != this._userSign)
                {
                    this._userSign.fsSignForVideo = this.IsVideoShare;
                }
                if (this.IsVideoShare)
                {
                    this.tgbtStep1.Content = Properties.Resources.fs_Step1_Content_Video;
                }
                else
                {
                    this.tgbtStep1.Content = Properties.Resources.fs_Step1_Content_Photo;
                }
            }
        }
        #endregion 

        #region Delegates
        /// <summary>
        /// Signature of UploadingFilesNotify: ToggleToUploadingMode passes false as an upload
        /// starts and true when it puts the wizard back into normal mode.
        /// </summary>
        public delegate void UploadingFilesDelegate(bool bFinished);
        private delegate void LoginDelegate(object oState);
        private delegate void LoginFinishedCallBack(object oState, string strMsg);
        private delegate void AutomaticJumpToInforPageDelegate(IList<string> files);
        #endregion

        #region Events
        public event UploadingFilesDelegate UploadingFilesNotify;
        #endregion

        /// <summary>
        /// Shows the sign-in panel, resets _currentStep to 1 and discards any chosen files, so a
        /// later step 2 starts from a new selection.
        /// </summary>
        private void ButtonStep1_Click(object sender, RoutedEventArgs e)
        {
            tgbtStep1.IsChecked = true;
            tgbtStep2.IsChecked = false;
            tgbtStep3.IsChecked = false;
            _currentStep = 1;
            _userSign.Visibility = Visibility.Visible;
            _photoPage.Visibility = Visibility.Hidden;
            _videoPage.Visibility = Visibility.Hidden;
            if (FBService.Instance.HasUploadedFiles)
            {
                FBService.Instance.UploadedFiles.Clear();
            }
        }

        /// <summary>
        /// Refuses to check step 2 until the wizard has reached it; otherwise it shows the details
        /// page that matches IsVideoShare.
        /// </summary>
        private void ButtonStep2_Click(object sender, RoutedEventArgs e)
        {
            if (_currentStep < 2)
            {
                tgbtStep2.IsChecked = false;
                return;
            }
            tgbtStep1.IsChecked = false;
            tgbtStep2.IsChecked = true;
            tgbtStep3.IsChecked = false;
            _userSign.Visibility = Visibility.Hidden;
            _photoPage.Visibility = IsVideoShare ? Visibility.Hidden : Visibility.Visible;
            _videoPage.Visibility = IsVideoShare ? Visibility.Visible : Visibility.Hidden;

        }

        /// <summary>
        /// Step 3 changes only which button is checked; no panel is switched.
        /// </summary>
        private void ButtonStep3_Click(object sender, RoutedEventArgs e)
        {
            if (_currentStep < 3)
            {
                tgbtStep3.IsChecked = false;
                return;
            }
            tgbtStep1.IsChecked = false;
            tgbtStep2.IsChecked = false;
            tgbtStep3.IsChecked = true;
        }

        /// <summary>
        /// Locks all step buttons while an upload runs; ToggleToUploadingMode(true, ...) enables
        /// them again.
        /// </summary>
        void StepButtonEnabledForUploading()
        {
            tgbtStep1.IsEnabled = false;
            tgbtStep2.IsEnabled = false;
            tgbtStep3.IsEnabled = false;
        }
        /// <summary>
        /// Fills the details page after a login that should go straight on, then shows step 2 and
        /// makes sure its button is enabled.
        /// </summary>
        void AutomaticJumpToInforPage(IList<string> files)
        {
            if (this.IsVideoShare)
            {
                string projectFile = string.Empty;
                ImageSource thumbnail = null;
                if (FBService.Instance.UseTranscodeHandler)
                {
                    _currentStep = 2;
                    projectFile = FBService.Instance.TransCodingHandler.GetProjectName();
                    thumbnail = FBService.Instance.TransCodingHandler.GetThumbnail(160, 90);
                }
                else if (null != files)
                {
                    // files[0] names the project, while the thumbnail is read from FBService's
                    // stored list; Login_Finished passes that same list here.
                    projectFile = files[0];
                    thumbnail = ExactThubm.ExactVideoThumbnail(FBService.Instance.UploadedFiles[0], 160, 90);
                }
                this._videoPage.VideoFileInformation(projectFile, thumbnail);
            }
            else
            {
                // Only the Facebook service type is asked for albums here; with any other service,
                // the page gets null albums.
                ShareAPI.fsAlbums albums = null;
                ShareAPI.UploadToFacebook fbService = FBService.Instance.theSvr as ShareAPI.UploadToFacebook;
                if (fbService != null)
                {
                    albums = fbService.GetAlbums();
                }
                this._photoPage.PhotoFileInformation(albums, string.Empty);
            }
            // Set before raising the click, so ButtonStep2_Click accepts it.
            _currentStep = 2;
            tgbtStep2.RaiseEvent(new RoutedEventArgs(ToggleButton.ClickEvent));
            tgbtStep2.IsEnabled = true;
        }

        /// <summary>
        /// Switches the wizard between upload in progress (false: faded banner, all step buttons
        /// disabled, step 3 checked) and normal mode (true: normal banner, buttons enabled, step 1
        /// checked). theHost is enabled only in normal mode, and UploadingFilesNotify listeners
        /// receive the same flag.
        /// </summary>
        void ToggleToUploadingMode(bool bUploadingFinished, UserControl theHost)
        {
            if (bUploadingFinished)
            {
                this._title.Fill = this.FindResource("banner_background") as ImageBrush;
                this.tgbtStep1.IsEnabled = true;
                this.tgbtStep2.IsEnabled = true;
                this.tgbtStep3.IsEnabled = true;
                this.tgbtStep1.IsChecked = true;
                this.tgbtStep2.IsChecked = false;
                this.tgbtStep3.IsChecked = false;
            }
            else
            {
                this._title.Fill = this.FindResource("banner_background_opacity") as ImageBrush;
                this.tgbtStep1.IsEnabled = false;
                this.tgbtStep2.IsEnabled = false;
                this.tgbtStep3.IsEnabled = false;
                this.tgbtStep1.IsChecked = false;
                this.tgbtStep2.IsChecked = false;
                this.tgbtStep3.IsChecked = true;
            }
            theHost.IsEnabled = bUploadingFinished;
            // Copying the event to a local before the null check means a handler removed in
            // between cannot lead to a call through null.
            UploadingFilesDelegate Notify = UploadingFilesNotify;
            if (null != Notify)
            {
                Notify(bUploadingFinished);
            }

        }

        #region Common functions
        /// <summary>
        /// Shows the spinner over the page area, row 2 and column 1 of _root, along with the mask
        /// and the wait cursor. Callers end the wait through Uploading_Finished or Login_Finished,
        /// which remove it.
        /// </summary>
        UserControl helper_CreateWaitingControl()
        {
            if (null == _Waiting)
            {
                _Waiting = new UCWaiting();
            }
            UCWaiting myWaiting = _Waiting;
            _root.Children.Add(myWaiting);
            Grid.SetRow(myWaiting, 2);
            Grid.SetColumn(myWaiting, 1);
            this._maskSpinner.Visibility = Visibility.Visible;
            myWaiting.Start();
            this.Cursor = Cursors.Wait;
            return myWaiting;
        }

        /// <summary>
        /// Accepts null: the spinner is then left alone, but the mask and the wait cursor are still
        /// cleared.
        /// </summary>
        void StopWaitingControl(UserControl oWaiting)
        {
            if (null != oWaiting)
            {
                (oWaiting as UCWaiting).Stop();
                _root.Children.Remove(oWaiting);
            }
            this._maskSpinner.Visibility = Visibility.Hidden;
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Runs on the UI thread after the login worker finishes. It shows any error, removes the
        /// spinner and ends the panel's busy state, then updates the panel and may move on to step
        /// 2.
        /// </summary>
        private void Login_Finished(object oState, string strMsg)
        {
            if (!string.IsNullOrEmpty(strMsg))
            {
                string strCaption = IsVideoShare ?
                                    Properties.Resources.fs_Title_ShareYourVideos :
                                    Properties.Resources.fs_Title_ShareYourPhotos;
                Window owner = UtilFuncs.GetAncestorWindow(this);
                MessageBox.Show(owner, strMsg, strCaption, MessageBoxButton.OK, MessageBoxImage.Warning);

            }
            UserControl ucWaiting = null;
            // Finds the spinner among _root's children rather than through _Waiting, so nothing is
            // stopped when it is not currently shown.
            foreach (UIElement child in _root.Children)
            {
                if (child is UCWaiting)
                {
                    ucWaiting = child as UserControl;
                    break;
                }
            }
            StopWaitingControl(ucWaiting);
            this._userSign.IsLogining = false;

            SignParameters sp = oState as SignParameters;
            if (null != sp)
            {
                this._userSign.ChangeUIObjectsForSign(sp.IsLogin, sp.UserInfomation);
                // Moves on only after a successful login that asked to continue. Stored files take
                // priority over the transcode handler, and with neither the wizard stays on step
                // 1.
                if (sp.IsLogin && sp.JumpToNextStep)
                {
                    if (FBService.Instance.HasUploadedFiles)
                    {
                        AutomaticJumpToInforPage(FBService.Instance.UploadedFiles);
                    }
                    else if (FBService.Instance.UseTranscodeHandler)
                    {
                        AutomaticJumpToInforPage(null);
                    }
                }
            }
        }

        /// <summary>
        /// Ends the waiting state started by helper_CreateWaitingControl, finding the spinner in
        /// _root the same way as Login_Finished.
        /// </summary>
        private void Uploading_Finished(object oState)
        {
            UserControl ucWaiting = null;
            foreach (UIElement child in _root.Children)
            {
                if (child is UCWaiting)
                {
                    ucWaiting = child as UserControl;
                    break;
                }
            }
            StopWaitingControl(ucWaiting);
        }
        #endregion
    }
}
