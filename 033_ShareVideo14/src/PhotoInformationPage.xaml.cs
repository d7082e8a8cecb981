/*
 * Collects the album, location and description for a photo upload and passes them to the host
 * through ueUploadingFiles. The host fills the album combo through PhotoFileInformation, which
 * puts a "-1" entry first for creating a new album. Choosing that entry shows the new-album box
 * and, through a binding with an inverting converter, makes the description and location boxes
 * editable. Choosing an existing album shows its caption and location read-only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Data;
using System.Globalization;

namespace ShareVideo14
{
    /// <summary>
    /// Interaction logic for PhotoInformationPage.xaml
    /// </summary>
    public partial class PhotoInformationPage : UserControl, IShareFileInfo, IUploadingFileEvents
    {
        #region bool to visibility conversion for UI
        /// <summary>
        /// Bindable source for the new-album mode: the box's Visibility and the two text boxes'
        /// IsReadOnly all bind to ShowNewAlbum, so one assignment updates all three.
        /// </summary>
        private sealed class ShowNewAlbumTextBox : INotifyPropertyChanged
        {
            private Visibility _ShowNewAlbum;

            public ShowNewAlbumTextBox(bool bShow)
            {
                // Hidden, not Collapsed, so the box keeps its layout space while it is not shown.
                _ShowNewAlbum = (bShow) ? Visibility.Visible : Visibility.Hidden;
            }

            public Visibility ShowNewAlbum
            {
                get
                {
                    return _ShowNewAlbum;
                }
                set
                {
                    _ShowNewAlbum = value;
                    // Raising PropertyChanged is what pushes the new value to the bound controls.
                    OnPropertyChanged("ShowNewAlbum");
                }
            }

            private void OnPropertyChanged(string strProp)
            {
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(strProp));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }
        #endregion

        private sealed class Visibility2BooleanConvertor : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                Visibility s = (Visibility)value;
                // Example: Visible gives false, so the fields are editable while a new album is
                // being named; Hidden or Collapsed gives true, so they are read-only.
                return s == Visibility.Visible ? false : true;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The bindings that use this converter only read from the source.
                throw new NotSupportedException();
            }
        }
        private ShowNewAlbumTextBox _ShowNewAlbumText = new ShowNewAlbumTextBox(false);
        DispatcherTimer tm = new DispatcherTimer();

        public PhotoInformationPage()
        {
            InitializeComponent();
            // Needs FBService.InitSvr to have run before the page is built, so that the button
            // names the chosen service.
            btDone.Content = string.Format(Properties.Resources.fs_Done, FBService.Instance.theSvrName);

            // The items are fsAlbum objects: the combo shows AlbumName, and SelectedValue gives
            // AlbumID.
            cboAlbum.DisplayMemberPath = "AlbumName";
            cboAlbum.SelectedValuePath = "AlbumID";

            //Init the visibility of controls
            Binding bind = new Binding("ShowNewAlbum");
            bind.Source = _ShowNewAlbumText;
            newAlbumText.SetBinding(VisibilityProperty, bind);

            bind = new Binding("ShowNewAlbum");
            bind.Source = _ShowNewAlbumText;
            bind.Converter = new Visibility2BooleanConvertor();
            DescriptionText.SetBinding(TextBoxBase.IsReadOnlyProperty, bind);
            LocationText.SetBinding(TextBoxBase.IsReadOnlyProperty, bind);

            newAlbumText.TextChanged += new TextChangedEventHandler(newAlbumText_TextChanged);
            IsVisibleChanged += new DependencyPropertyChangedEventHandler(PhotoInformationPage_IsVisibleChanged);

            // Pressing Enter moves focus from the album name to the location box, and from there
            // to the description box.
            newAlbumText.KeyUp += delegate(object sender, KeyEventArgs e)
            {
                if (e.Key == Key.Return)
                {
                    Keyboard.Focus(LocationText);
                }
            };

            LocationText.KeyUp += delegate(object sender, KeyEventArgs e)
            {
                if (e.Key == Key.Return)
                {
                    Keyboard.Focus(DescriptionText);
                }
            };
        }

        void PhotoInformationPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Convert.ToBoolean(e.NewValue))
            {
                tm.Interval = new TimeSpan(500);
                // One-shot: the Tick handler stops the timer after it has focused the album box.
                tm.Tick += delegate(object o, EventArgs ae)
                {
                    if (null != newAlbumText)
                    {
                        newAlbumText.Focus();
                    }
                    tm.Stop();
                    tm.IsEnabled = false;
                };
                tm.IsEnabled = true;
                tm.Start();
            }
        }

        void newAlbumText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(newAlbumText.Text))
            {
                // The empty box is dimmed; full opacity comes back once text is typed.
                newAlbumText.Opacity = 0.4;
            }
            else
            {
                if (newAlbumText.Opacity != 1.0)
                {
                    newAlbumText.Opacity = 1.0;
                }
            }
        }

        #region Shared event
        public event EventHandler ueCancelLoading;
        public event EventHandler ueUploadingFiles;
        #endregion

        #region IShareFileInfo Members

        public void VideoFileInformation(string strFullPath, System.Windows.Media.ImageSource imThumbnail)
        {
            throw new NotSupportedException();
        }
        public void PhotoFileInformation(ShareAPI.fsAlbums albums, string location)
        {
            if (null != albums)
            {
                //Add new album 
                ShareAPI.fsAlbum newAlbm = new ShareAPI.fsAlbum();
                // Id that cboAlbum_SelectionChanged recognises as the new-album entry.
                newAlbm.AlbumID = "-1";
                newAlbm.AlbumName = Properties.Resources.fs_AddNewAlbum;
                newAlbumText.Text = string.Empty;

                // Inserts into the caller's collection, so the new-album entry becomes its first
                // album as well.
                albums.Insert(0, newAlbm);
                cboAlbum.ItemsSource = albums;
                // Selecting index 0 raises SelectionChanged, which switches the page into
                // new-album mode.
                cboAlbum.SelectedIndex = 0;
            }
            else
            {
                // With no albums the combo is empty, and submitting for an existing album then
                // sends a null AlbumID.
                cboAlbum.ItemsSource = null;
            }

            btDone.IsEnabled = true;
            btCancel.IsEnabled = true;
        }
        #endregion

        private bool DescriptEditable
        {
            get
            {
                return _ShowNewAlbumText.ShowNewAlbum != Visibility.Visible;
            }
        }

        void ButtonDone_Click(object sender, RoutedEventArgs e)
        {
            // With no listener, Done does nothing and the buttons stay enabled.
            if (null != ueUploadingFiles)
            {
                UploadingFileEventArgs fsUEArg = new UploadingFileEventArgs();
                fsUEArg.DescritionText = DescriptionText.Text;
                fsUEArg.LocationID = LocationText.Text;
                fsUEArg.IsNewAlbum = _ShowNewAlbumText.ShowNewAlbum == Visibility.Visible;

                if (fsUEArg.IsNewAlbum)
                {
                    string albumName = newAlbumText.Text;
                    // For a new album, AlbumID carries the trimmed album name, not an id.
                    fsUEArg.AlbumID = albumName.Trim();
                    // A name made only of spaces trims to empty and is refused; the buttons stay
                    // enabled for another try.
                    if (string.IsNullOrEmpty(fsUEArg.AlbumID))
                    {
                        MessageBox.Show(ShareVideo14.Properties.Resources.fs_EmptyAlbum, ShareVideo14.Properties.Resources.fs_Facebook,
                              MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }
                else
                {
                    // For an existing album this is the selected item's AlbumID.
                    fsUEArg.AlbumID = (string)cboAlbum.SelectedValue;
                }

                // Both buttons are disabled before raising the event to block a second submit;
                // PhotoFileInformation, or the host after a failed upload, enables them again.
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

        private void cboAlbum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 means nothing is selected, as after ItemsSource is cleared or replaced.
            if (cboAlbum.SelectedIndex == -1)
                return;

            ShareAPI.fsAlbum item = cboAlbum.SelectedItem as ShareAPI.fsAlbum;
            if (null == item)
                return;

            // Matches the new-album entry added by PhotoFileInformation.
            if (item.AlbumID == "-1")
            {
                _ShowNewAlbumText.ShowNewAlbum = System.Windows.Visibility.Visible;
                // The fields are cleared so text from an album shown earlier is not sent with the
                // new one.
                DescriptionText.Text = string.Empty;
                LocationText.Text = string.Empty;

                if (string.IsNullOrEmpty(newAlbumText.Text))
                {
                    newAlbumText.Opacity = 0.4;
                }
                else
                {
                    newAlbumText.Opacity = 1.0;
                }
                newAlbumText.Focus();
            }
            else
            {
                // An existing album's caption and location are shown read-only through the
                // converter binding.
                _ShowNewAlbumText.ShowNewAlbum = System.Windows.Visibility.Hidden;
                DescriptionText.Text = item.AlbumCaption;
                LocationText.Text = item.Location;
            }
        }
    }
}
