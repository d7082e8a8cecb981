using System.Windows;

namespace ShareVideo14
{
    /// <summary>
    /// Tells that the upload is published. "Don't show again" turns the dialog off through
    /// ShowUploadFinishedDialogAgain.
    /// </summary>
    public partial class UploadFinishedPage : Window
    {
        public UploadFinishedPage()
        {
            InitializeComponent();
        }

        public string DescptionMessage
        {
            get { return DescriptionText.Text; }
            set { DescriptionText.Text = value; }
        }

        private bool _uploadingVideo;

        /// <summary>
        /// Picks the window title for videos or photos.
        /// </summary>
        public bool UploadingVideo
        {
            get { return _uploadingVideo; }
            set
            {
                _uploadingVideo = value;
                Title = value ? Properties.Resources.fs_Title_ShareYourVideos : Properties.Resources.fs_Title_ShareYourPhotos;
            }
        }

        void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            ShareAPI.Settings.CurSettings.ShowUploadFinishedDialogAgain = chkDontShow.IsChecked != true;
            Close();
        }
    }
}
