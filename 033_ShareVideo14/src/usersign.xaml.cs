/*
 * Implements a sign-in panel where the user logs in to a sharing service and then picks videos or
 * photos to upload. The fsSignForVideo setter swaps the title, description, background, logo and
 * button text to match the mode and the service that FBService.Instance reports. Sign-in and
 * sign-out clicks go to host handlers through a SignParameters object, and ChangeUIObjectsForSign
 * redraws the links and welcome text from what the handler wrote back. The select button logs in
 * first if needed. It then either hands off to the transcode path with a null file list, or shows
 * an open-file dialog and raises fsUploadFilesSelected with the chosen paths.
 */
using ShareVideo14.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Net;

namespace ShareVideo14
{
    /// <summary>
    /// 提供一对参数：是否已经登陆到Facebook？已经登陆Facebook的话登陆的Facebook账号是用户的哪个账号？
    /// </summary>
    public sealed class SignParameters
    {
        /// <summary>
        /// The defaults describe a signed-out result, so a handler that fills in nothing leaves the
        /// panel showing the sign-in links.
        /// </summary>
        public SignParameters()
        {
            IsLogin = false;
            UserInfomation = string.Empty;
            JumpToNextStep = false;
        }

        public bool IsLogin { get; set; }
        public string UserInfomation { get; set; }
        public bool JumpToNextStep { get; set; }
    }
    /// <summary>
    /// UserSign.xaml 的交互逻辑
    /// </summary>
    public partial class UserSign : UserControl
    {
        private Brush SignTextSaveColor;
        private Brush _brUnFocused = new SolidColorBrush(Color.FromArgb(0xFF, 0xAD, 0xAB, 0xAB));

        public UserSign()
        {
            InitializeComponent();
            // Assigning through the property runs its setter, which applies the video-mode texts
            // and logo; it must come after InitializeComponent because the setter writes to named
            // elements.
            fsSignForVideo = true;
            fsAlreadyLogin = false;
            UserInfoText.Text = string.Empty;

            // In transcode mode the button reads fs_Next; an exception from the resource lookup or
            // the assignment is dropped, and the label from the markup stays.
            if (FBService.Instance.UseTranscodeHandler)
            {
                try
                {
                    SelectFilesButton.Content = ShareVideo14.Properties.Resources.fs_Next;
                }
                catch (Exception)
                {
                }
            }
        }

        private void SignInText_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock LocalSignInText = sender as TextBlock;
        }

        private void SignInText_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock LocalSignInText = sender as TextBlock;
        }

        private void SignUpText_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void SignUpText_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        #region "事件定义和响应函数"
        public event SignDelegate fsSignIn;
        public event SignDelegate fsSignOut;
        public event SignDelegate fsSignUp;
        public event UploadFilesSelectedDelegate fsUploadFilesSelected;
        private bool _fsSignForVideo;

        public bool fsSignForVideo
        {
            get { return _fsSignForVideo; }
            set
            {
                _fsSignForVideo = value;
                // In photo mode only Facebook and G+ get a description and background; for other
                // services only the button text and title change.
                if (!_fsSignForVideo)
                {
                    SelectFilesButton.Content = ShareVideo14.Properties.Resources.fs_AddPhotoButton;
                    broadcastText.Text = ShareVideo14.Properties.Resources.fs_SignForPhoto_Title;
                    if (FBService.Instance.IsFacebook)
                    {
                        broadcastDescText.Text = ShareVideo14.Properties.Resources.fs_SignForPhoto_Desc;
                        LayoutRoot.Background = TryFindResource("share_photos_dialog") as ImageBrush;
                    }
                    else
                        if (FBService.Instance.IsGPlus)
                        {
                            broadcastDescText.Text = ShareVideo14.Properties.Resources.fs_SignForPhoto_Desc_GPlus;
                            LayoutRoot.Background = TryFindResource("share_photos_dialog") as ImageBrush;
                            ServiceLogo.Fill = TryFindResource("logo_GooglePlus") as ImageBrush;
                        }
                }
                else
                {
                    // Video mode handles WeGame, YouTube and G+; for any other service, Facebook
                    // included, the texts and logo keep whatever they held before.
                    if (FBService.Instance.IsWeGame)
                    {
                        broadcastDescText.Text = ShareVideo14.Properties.Resources.fs_SignForVideo_Desc_WeGame;
                        broadcastText.Text = ShareVideo14.Properties.Resources.fs_SignForVideo_WeGame;
                        ServiceLogo.Fill = TryFindResource("logo_WeGame") as ImageBrush;
                    }
                    else
                        if (FBService.Instance.IsYouTube)
                        {
                            broadcastDescText.Text = ShareVideo14.Properties.Resources.fs_SignForVideo_Desc_YouTube;
                            broadcastText.Text = ShareVideo14.Properties.Resources.fs_SignForVideo_YouTube;
                            ServiceLogo.Fill = TryFindResource("logo_YouTube") as ImageBrush;
                        }
                        else if (FBService.Instance.IsGPlus)
                        {
                            broadcastDescText.Text = ShareVideo14.Properties.Resources.fs_SignForVideo_Desc_GPlus;
                            broadcastText.Text = ShareVideo14.Properties.Resources.fs_SignForVideo_GPlus;
                            ServiceLogo.Fill = TryFindResource("logo_GooglePlus") as ImageBrush;
                        }
                }
            }
        }
        /// <summary>
        /// Written by ChangeUIObjectsForSign and by the select button; SetupUserHasLoginInformation
        /// reads it, so a host must set it before calling that method.
        /// </summary>
        public bool fsAlreadyLogin { get; set; }

        public void SetupUserHasLoginInformation(string strUserInfoText)
        {
            ChangeUIObjectsForSign(fsAlreadyLogin, strUserInfoText);
        }

        private void SignInText_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Ignored while the select button is running a login, so a sign-in or sign-out cannot
            // start during it.
            if (IsLogining)
                return;

            TextBlock LocalSenderText = sender as TextBlock;
            if (LocalSenderText != null)
            {
                // The event is copied into a local so the null check and the call use the same
                // handler list.
                SignDelegate localDelegate = null;

                SignParameters lp = null;
                bool bSignIn = (LocalSenderText == SignInText);
                if (bSignIn)
                {
                    localDelegate = fsSignIn;
                    lp = new SignParameters();
                    // After signing in, files or a project the host handed over open step 2.
                    lp.JumpToNextStep = true;
                }
                else
                {
                    localDelegate = fsSignOut;
                    lp = new SignParameters();
                }
                if (localDelegate != null)
                {
                    // Handlers are expected to write the outcome into lp, and the panel is redrawn
                    // from it; a sign-out handler that leaves the defaults returns the panel to
                    // its signed-out look.
                    localDelegate(lp);
                    ChangeUIObjectsForSign(lp.IsLogin, lp.UserInfomation);
                }
            }
        }


        private void SignUpText_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Any values the sign-up handler writes into its SignParameters are never read back.
            SignDelegate localDelegate = fsSignUp;
            if (localDelegate != null)
                localDelegate(new SignParameters());
        }
        #endregion

        public void ChangeUIObjectsForSign(bool IsSignIn, string strUserInfo)
        {
            // A signed-out state always clears the welcome text, even when a user string is
            // passed. For example, (true, "abc") shows fs_Welcome, a space and abc, while (false,
            // "abc") shows nothing.
            if (!IsSignIn)
                strUserInfo = string.Empty;
            fsAlreadyLogin = IsSignIn;
            if (string.IsNullOrEmpty(strUserInfo))
            {
                UserInfoText.Text = string.Empty;
            }
            else
            {
                UserInfoText.Text = ShareVideo14.Properties.Resources.fs_Welcome + " " + strUserInfo;
            }

            SignInText.Visibility = (IsSignIn ? Visibility.Hidden : Visibility.Visible);
            // The sign-out link appears only when signed in and the service is neither Facebook
            // nor G+; for those two services it stays hidden.
            SignOutText.Visibility = (IsSignIn && !FBService.Instance.IsFacebook && !FBService.Instance.IsGPlus ? Visibility.Visible : Visibility.Hidden);
            SignUpText.Visibility = (IsSignIn ? Visibility.Hidden : Visibility.Visible);
            VerticalLineText.Visibility = (IsSignIn ? Visibility.Hidden : Visibility.Visible);
            // Re-applied on every redraw, so in transcode mode fs_Next replaces the photo-mode
            // label that the fsSignForVideo setter may have set.
            if (FBService.Instance.UseTranscodeHandler)
            {
                try
                {
                    SelectFilesButton.Content = ShareVideo14.Properties.Resources.fs_Next;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 把 「选择Facebook上载文件」按钮禁用
        /// </summary>
        public void ucDisableSelectVideoFiles()
        {
            SelectFilesButton.IsEnabled = false;
        }
        /// <summary>
        /// Set only while AddFilesButton_Click runs a login; both click handlers return early while
        /// it is true.
        /// </summary>
        public bool IsLogining { get; set; }

        private void AddFilesButton_Click(object sender, RoutedEventArgs e)
        {
            if (IsLogining)
                return;

            // If the local flag is already set, login is skipped. Otherwise the service is asked
            // whether it holds a session, and Login is called only if it does not.
            if (!fsAlreadyLogin)
            {
                if (!FBService.Instance.IsLogined)
                {
                    try
                    {
                        IsLogining = true;
                        this.Cursor = Cursors.Wait;

                        // A false result leaves fsAlreadyLogin false, so the method returns at the
                        // check after this block.
                        if (FBService.Instance.Login())
                        {
                            fsAlreadyLogin = true;
                            string strUserInfo = FBService.Instance.UserInformation;
                            ChangeUIObjectsForSign(fsAlreadyLogin, strUserInfo);
                        }
                    }
                    catch (WebException ex)
                    { // 断网
                        // Only a DNS failure shows a no-connection warning, titled for video or
                        // photo mode. Other web errors and all other exceptions are swallowed and,
                        // like a failed login, end the click at the check below.
                        if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                        {
                            string txtTitle = fsSignForVideo ? ShareVideo14.Properties.Resources.fs_Title_ShareYourVideos : ShareVideo14.Properties.Resources.fs_Title_ShareYourPhotos;
                            string txtMsg = ShareVideo14.Properties.Resources.fs_No_Intnet_Connection;

                            Window wOwner = UtilFuncs.GetAncestorWindow(this);
                            MessageBox.Show(wOwner, txtMsg, txtTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Runs whether login succeeded, failed or threw, so neither the flag nor
                        // the wait cursor is left behind.
                        IsLogining = false;
                        this.Cursor = Cursors.Arrow;
                    }
                }
                else
                {
                    // The service already holds a session, so the panel only syncs its flag and
                    // welcome text.
                    fsAlreadyLogin = true;
                    string strUserInfo = FBService.Instance.UserInformation;
                    ChangeUIObjectsForSign(fsAlreadyLogin, strUserInfo);
                }
                if (!fsAlreadyLogin)
                    return;
            }

            // In transcode mode the file dialog is skipped and handlers receive null instead of
            // paths; when no handler is attached, the dialog is shown anyway.
            if (FBService.Instance.UseTranscodeHandler)
            {
                UploadFilesSelectedDelegate eventHandler = fsUploadFilesSelected;
                if (eventHandler != null)
                {
                    eventHandler(null);
                    return;
                }
            }

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            // Video mode allows one file, starting in Documents; photo mode allows several,
            // starting in Pictures.
            if (fsSignForVideo)
            {
                dlg.Filter = ShareVideo14.Properties.Resources.fs_VideoExtensions;
                dlg.FilterIndex = 0;
                dlg.Title = ShareVideo14.Properties.Resources.fs_SelectFilesTitleForVideo;
                dlg.Multiselect = false;
                dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                dlg.Filter = ShareVideo14.Properties.Resources.fs_PhotoExtensions;
                dlg.FilterIndex = 3;
                dlg.Title = ShareVideo14.Properties.Resources.fs_SelectFilesTitleForPhoto;
                dlg.Multiselect = true;
                dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
            Window wAncestor = UtilFuncs.GetAncestorWindow(this);
            Nullable<bool> dialogResult = dlg.ShowDialog(wAncestor);
            // ShowDialog yields true only when the user confirms a selection; on cancel or close
            // nothing is raised.
            if ((dialogResult.HasValue && dialogResult.Value == true))
            {
                UploadFilesSelectedDelegate eventHandler = fsUploadFilesSelected;
                if (eventHandler != null)
                {
                    // Both branches pass an array, so handlers can treat video and photo results
                    // alike; a video pick arrives as a one-element array.
                    if (fsSignForVideo)
                        eventHandler(new string[] { dlg.FileName });
                    else
                        eventHandler(dlg.FileNames);
                }
            }
        }
    }
}
