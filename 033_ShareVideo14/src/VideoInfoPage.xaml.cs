using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ShareVideo14
{
    /// <summary>
    /// Step 2 for a video: shows the file and its thumbnail, takes title, description, tags,
    /// category (YouTube only) and privacy, and raises ueUploadingFiles with them.
    /// </summary>
    public partial class VideoInfoPage : UserControl, IShareFileInfo, IUploadingFileEvents
    {
        public VideoInfoPage()
        {
            InitializeComponent();
            btDone.Content = string.Format(Properties.Resources.fs_Done, FBService.Instance.theSvrName);
            if (!FBService.Instance.IsYouTube)
            {
                CategoryLabel.Visibility = Visibility.Collapsed;
                cboCategory.Visibility = Visibility.Collapsed;
            }
        }

        #region Shared event
        public event EventHandler ueCancelLoading;
        public event EventHandler ueUploadingFiles;
        #endregion

        #region IShareFileInfo Members

        /// <summary>
        /// An empty path clears the page. The title starts as the file name without extension and,
        /// with a transcoder, the tags start as its default tag.
        /// </summary>
        public void VideoFileInformation(string strFullPath, ImageSource imThumbnail)
        {
            bool bHasFile = !string.IsNullOrEmpty(strFullPath);
            FileNameText.Text = bHasFile ? Path.GetFileName(strFullPath) : string.Empty;
            TitleText.Text = bHasFile ? Path.GetFileNameWithoutExtension(strFullPath) : string.Empty;
            imgThumbnail.Source = imThumbnail;
            DescriptionText.Text = string.Empty;
            TagText.Text = (bHasFile && FBService.Instance.UseTranscodeHandler) ? FBService.Instance.TransCodingHandler.GetDefaultTag() : string.Empty;
            chkPrivate.IsChecked = false;
            if (bHasFile && FBService.Instance.IsYouTube && null == cboCategory.ItemsSource)
            {
                cboCategory.ItemsSource = ShareAPI.Category.GetCategories();
                cboCategory.SelectedIndex = 0;
            }

            btDone.IsEnabled = true;
            btCancel.IsEnabled = true;
        }

        public void PhotoFileInformation(ShareAPI.fsAlbums albums, string location)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// The service's rules check title, description and tags first; the first one refused is
        /// named in a message and focused, and nothing is raised.
        /// </summary>
        void ButtonDone_Click(object sender, RoutedEventArgs e)
        {
            if (null != ueUploadingFiles)
            {
                ShareAPI.UploadTo svr = FBService.Instance.theSvr;
                string strErr = null;
                TextBox refused = !svr.VerifyTitle(TitleText.Text, ref strErr) ? TitleText
                                : !svr.VerifyDesc(DescriptionText.Text, ref strErr) ? DescriptionText
                                : !svr.VerifyTag(TagText.Text, ref strErr) ? TagText : null;
                if (null != refused)
                {
                    MessageBox.Show(strErr ?? Properties.Resources.fs_Title_Text, FBService.Instance.theSvrName,
                          MessageBoxButton.OK, MessageBoxImage.Warning);
                    refused.Focus();
                    return;
                }

                UploadingFileEventArgs fsUEArg = new UploadingFileEventArgs();
                fsUEArg.FileTitle = TitleText.Text;
                fsUEArg.DescritionText = DescriptionText.Text;
                fsUEArg.Tag = TagText.Text;
                fsUEArg.Category = cboCategory.SelectedItem as ShareAPI.Category;
                fsUEArg.IsPrivate = chkPrivate.IsChecked == true;

                // Disabled until the next VideoFileInformation, to block a second submit.
                btDone.IsEnabled = false;
                btCancel.IsEnabled = false;

                ueUploadingFiles(sender, fsUEArg);
            }
        }

        void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            if (null != ueCancelLoading)
            {
                ueCancelLoading(sender, e);
            }
        }
    }
}
