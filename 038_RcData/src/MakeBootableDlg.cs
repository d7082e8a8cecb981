/*
 * Lets the user choose a boot source, either an existing image file or the first removable drive,
 * and leaves the chosen path in ImagePath. The constructor restores the last path and source from
 * user settings, then ShowImageSelection detects the drive and validates the path. Choosing the
 * drive and pressing OK switches the window to progress mode and starts CreateFloppyImage. Its
 * background thread copies the drive into a temporary file, passing progress and cancellation
 * through the dispatcher. FloppyImageDone then either shows OK to accept the image or deletes the
 * file and returns to selection.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Windows.Media.Animation;
using UTrace;
using System.Windows.Threading;
using Valletra.WPF.Windows.Controls;
using PelvaNia.Framework;
using System.Windows.Interop;
using PelvaNia;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;
using System.Threading;

using Forms = System.Windows.Forms;


namespace RcData
{
    /// <summary>
    /// Interaction logic for MakeBootableDlg.xaml
    /// </summary>
    public partial class MakeBootableDlg : Window
    {
        /// <summary>
        /// Set when drive reading starts and cleared only when it fails or is cancelled, so after a
        /// successful read OK closes the dialog instead of starting another read.
        /// </summary>
        bool _RunningImageJob = false;
        /// <summary>
        /// Stays Cancel unless OKBtn_Click sets it, so closing the window any other way reports
        /// Cancel.
        /// </summary>
        MessageBoxResult _Result = MessageBoxResult.Cancel;
        /// <summary>
        /// Set on the UI thread by a confirmed cancel and reaches the reader thread only through
        /// test_OnProgress, so the reader sees it after the current chunk finishes.
        /// </summary>
        bool _CancelImageJob = false;
        /// <summary>
        /// Root name of the drive found by GetFirstRemovableDrive, such as "A:\"; null when there
        /// is none, and then the drive option is disabled.
        /// </summary>
        string _FirstFloppy = null;


        /// <summary>
        /// Handlers are attached before the saved values are assigned, so assigning the text and
        /// the radio button runs them. ShowImageSelection runs last because it may override the
        /// saved choice when no removable drive exists.
        /// </summary>
        public MakeBootableDlg()
        {
            Owner = Application.Current.MainWindow;
            InitializeComponent();

            ((TextBoxBase)ImagePath).TextChanged += new TextChangedEventHandler(ImagePath_TextChanged);
            ImagePath.Text = Properties.Settings.Default.LastImageFile;

            BootableImage.Checked += new RoutedEventHandler(BootableImage_Checked);
            BootableFloppy.Checked += new RoutedEventHandler(BootableFloppy_Checked);

            if ( Properties.Settings.Default.BootImageFromHD )
                BootableImage.IsChecked = true;
            else
                BootableFloppy.IsChecked = true;

            ShowImageSelection();
        }


        void ImagePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetImageTextVisibility();
        }

        /// <summary>
        /// The drive option needs no file, so OK is allowed whatever the path box holds.
        /// </summary>
        void BootableFloppy_Checked(object sender, RoutedEventArgs e)
        {
            OKButton.IsEnabled = true;
        }

        void BootableImage_Checked(object sender, RoutedEventArgs e)
        {
            ValidateImagePath();
        }


        /// <summary>
        /// Checks the file shown in the path box. OK is disabled only when the image option is
        /// chosen and that file is empty or no longer exists.
        /// </summary>
        void ValidateImagePath()
        {
            if (BootableImage.IsChecked == true)
            {
                if (string.IsNullOrEmpty(ImagePath.Text) || 
                    !File.Exists(ImagePath.Text) )
                {
                    OKButton.IsEnabled = false;
                    return;
                }
            }

            OKButton.IsEnabled = true;
        }
        
        /// <summary>
        /// Browsing implies the image option, and checking it runs ValidateImagePath through the
        /// Checked handler. The final call re-checks after a possible new path. A cancelled file
        /// dialog leaves the path unchanged.
        /// </summary>
        private void BrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            BootableImage.IsChecked = true;

            var dlg = new Forms.OpenFileDialog();

            dlg.ValidateNames = true;
            dlg.Multiselect = false;
            dlg.Filter = Properties.Resources.StrBootFilesFilter;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;

            string initDir;

            // With no remembered file the dialog opens in the documents folder; otherwise it opens
            // in the last file's folder with that file preselected.
            if (string.IsNullOrEmpty(Properties.Settings.Default.LastImageFile))
            {
                initDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                initDir = Path.GetDirectoryName(Properties.Settings.Default.LastImageFile);
                dlg.FileName = Properties.Settings.Default.LastImageFile;
            }

            dlg.InitialDirectory = initDir;

            if (dlg.ShowDialog() == Forms.DialogResult.OK)
            {
                // Saved at once, so the next dialog starts with this file.
                Properties.Settings.Default.LastImageFile = dlg.FileName;
                Properties.Settings.Default.Save();

                ImagePath.Text = dlg.FileName;
            }

            ValidateImagePath();
        }

        /// <summary>
        /// OK does one of three things: accepts a finished drive image, accepts the image file and
        /// remembers that choice, or starts reading the drive. Any exception is only traced, and
        /// the dialog stays open.
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OK is hidden while reading, so this branch is reached only after
                // DisplayOKSuccess.
                if (_RunningImageJob)
                {
                    // We are done!
                    _Result = MessageBoxResult.OK;
                    Close();
                }
                else if (BootableImage.IsChecked == true)
                {
                    Properties.Settings.Default.BootImageFromHD = true;
                    Properties.Settings.Default.Save();

                    _Result = MessageBoxResult.OK;
                    Close();
                }
                else
                {
                    // Create a floppy image and write it
                    CreateFloppyImage();
                }
            }
            catch (Exception exc) 
            {
                TraceOut.Error(exc);
            }
        }


        /// <summary>
        /// Win32 values passed to CreateFile and DeviceIoControl; SectorsPerRead is how many
        /// sectors each Read asks for.
        /// </summary>
        const uint GENERIC_READ = 0x80000000;
        const uint FILE_SHARE_READ_WRITE = 0x3;
        const uint OPEN_EXISTING = 3;
        const uint IOCTL_DISK_GET_DRIVE_GEOMETRY = 0x70000;
        const int SectorsPerRead = 18;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern SafeFileHandle CreateFile(string fileName, uint access, uint share, IntPtr security, uint creation, uint flags, IntPtr template);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool DeviceIoControl(SafeFileHandle device, uint code, IntPtr inBuffer, int inSize, [Out] int[] outBuffer, int outSize, out int returned, IntPtr overlapped);

        /// <summary>
        /// Reads the chosen drive, sector by sector, into a temporary image on a thread of its own.
        /// Each read is reported to test_OnProgress on this dialog's thread, whose cancel stops the
        /// reading. A finished image's path goes into ImagePath, where the caller reads it.
        /// </summary>
        void CreateFloppyImage()
        {
            _RunningImageJob = true;
            _CancelImageJob = false;
            ShowProgress();

            string image = GetTempImageName();
            // DriveInfo names end in a separator. For example, "A:\" becomes "\\.\A:", which opens
            // the volume itself rather than its root folder.
            string device = @"\\.\" + _FirstFloppy.TrimEnd('\\');
            Thread reader = new Thread(delegate()
            {
                Exception error = null;
                bool cancel = false;
                try
                {
                    using (SafeFileHandle handle = CreateFile(device, GENERIC_READ, FILE_SHARE_READ_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero))
                    {
                        // DISK_GEOMETRY: cylinders (two ints), media type, tracks per cylinder,
                        // sectors per track, bytes per sector.
                        int[] geometry = new int[6];
                        int returned;
                        // 24 bytes is the size of the structure. An invalid handle or a failed
                        // call raises Win32Exception with the last error, and that error reaches
                        // FloppyImageDone.
                        if (handle.IsInvalid || !DeviceIoControl(handle, IOCTL_DISK_GET_DRIVE_GEOMETRY, IntPtr.Zero, 0, geometry, 24, out returned, IntPtr.Zero))
                            throw new Win32Exception();

                        // Cylinders are rebuilt from two 32-bit halves, then multiplied by tracks
                        // per cylinder and sectors per track. For example, 80 cylinders, 2 tracks
                        // and 18 sectors per track give 2880 sectors.
                        int totalSectors = (int)(((uint)geometry[0] | ((long)geometry[1] << 32)) * geometry[3] * geometry[4]);
                        int sectorSize = geometry[5];
                        byte[] buffer = new byte[SectorsPerRead * sectorSize];
                        using (FileStream source = new FileStream(handle, FileAccess.Read, 1))
                        using (FileStream target = File.Create(image))
                        {
                            int sector = 0;
                            while (sector < totalSectors && !cancel)
                            {
                                // The last chunk may be shorter: 2880 sectors end exactly after
                                // 160 chunks of 18, but 2890 would end with a chunk of 10.
                                int count = Math.Min(SectorsPerRead, totalSectors - sector);
                                int read = source.Read(buffer, 0, count * sectorSize);
                                if (read != count * sectorSize)
                                    throw new IOException(string.Format(Properties.Resources.ResourceManager.GetString("StrSectorsRead"), sector, totalSectors));
                                target.Write(buffer, 0, read);
                                sector += count;
                                // Invoke blocks until test_OnProgress returns on the UI thread, so
                                // cancel is written before the loop condition reads it.
                                Dispatcher.Invoke(new Action(delegate { test_OnProgress(sector, totalSectors, out cancel); }));
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any failure is kept and passed to the UI thread, since an exception escaping
                    // this thread would end the process.
                    error = exc;
                }
                // BeginInvoke queues the result without waiting, and it runs alike for success,
                // failure and cancel.
                Dispatcher.BeginInvoke(new Action(delegate { FloppyImageDone(image, error, cancel); }));
            });
            // A background thread does not keep the process alive if the application exits
            // mid-read.
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// A finished image waits for OK; a failed or cancelled one is deleted and the choice is
        /// offered again.
        /// </summary>
        void FloppyImageDone(string image, Exception error, bool cancel)
        {
            if (error == null && !cancel)
            {
                ImagePath.Text = image;
                DisplayOKSuccess();
                return;
            }

            if (error != null)
            {
                TraceOut.Error(error);
                Valletra.WPF.Windows.MessageBoxWindow.Show(RxCertificates.ProductName, error.Message, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The file may not exist if opening the drive or the geometry call failed before
            // File.Create ran.
            if (File.Exists(image))
                File.Delete(image);
            // Clearing the flag lets OK start a new read or accept a file again.
            _RunningImageJob = false;
            ShowImageSelection();
        }

        /// <summary>
        /// Cancel is removed, so the way forward is OK, which then closes with OK because the job
        /// flag is still set.
        /// </summary>
        void DisplayOKSuccess()
        {
            OKButton.IsEnabled = true;
            OKButton.Visibility = Visibility.Visible;
            CancelButton.IsEnabled = false;
            CancelButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Builds &lt;temp&gt;\year-month-day_hourminute.img, and the trim keeps a single
        /// separator. Two reads in the same minute get the same name, and File.Create overwrites
        /// the earlier file.
        /// </summary>
        string GetTempImageName()
        {
            return string.Format("{0}{6}{1:D2}-{2:D2}-{3:D2}_{4:D2}{5:D2}.img", 
                System.IO.Path.GetTempPath().TrimEnd(System.IO.Path.DirectorySeparatorChar),
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                DateTime.Now.Hour, DateTime.Now.Minute,
                System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Returns the first removable drive in DriveInfo.GetDrives order, or false with null when
        /// there is none.
        /// </summary>
        bool GetFirstRemovableDrive(out string drive)
        {
            DriveInfo[] drives = DriveInfo.GetDrives();

            foreach (DriveInfo d in drives)
            {
                if (d.DriveType == DriveType.Removable)
                {
                    drive = d.Name;
                    return true;
                }
            }

            drive = null;
            return false;
        }

        /// <summary>
        /// Runs on the UI thread once per chunk. totalSector cannot be zero here, because the loop
        /// does not run when there are no sectors. Integer math truncates: 18 of 2880 shows 0, and
        /// 1440 shows 50.
        /// </summary>
        void test_OnProgress(int currentSector, int totalSector, out bool cancel)
        {
            SelectCaption.Text = Properties.Resources.StrReadingDisc;

            _TaskProgress.Value = 100*currentSector / totalSector;
            
            _ProgressStatus.Text = string.Format(Properties.Resources.ResourceManager.GetString("StrSectorsRead"), 
                currentSector, totalSector);

            // Hands the cancel request back to the reader thread through the out parameter.
            cancel = _CancelImageJob;
        }

        /// <summary>
        /// With no read running, Cancel closes the window. During a read it only asks for
        /// confirmation and sets the flag, and the read stops at the next progress call.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!_RunningImageJob)
            {
                this.Close();
                _Result = MessageBoxResult.Cancel;
            }
            else
            {
                if (Valletra.WPF.Windows.MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsCancelConfirm, 
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    _CancelImageJob = true;
            }
        }


        /// <summary>
        /// An empty path shows the browse prompt in place of the path box, and a filled one does
        /// the reverse.
        /// </summary>
        void SetImageTextVisibility()
        {
            if (string.IsNullOrEmpty(ImagePath.Text))
            {
                BrowseImagePrompt.Visibility = Visibility.Visible;
                ((UIElement)ImagePath).Visibility = Visibility.Collapsed;
            }
            else
            {
                BrowseImagePrompt.Visibility = Visibility.Collapsed;
                ((UIElement)ImagePath).Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Cancel is left visible and enabled so a read can be stopped.
        /// </summary>
        void ShowProgress()
        {
            _TaskProgress.Visibility = Visibility.Visible;
            _ProgressStatus.Visibility = Visibility.Visible;

            BrowseImage.Visibility = Visibility.Hidden;
            OKButton.Visibility = Visibility.Hidden;
            BootableFloppy.Visibility = Visibility.Hidden;
            BootableImage.Visibility = Visibility.Hidden;
            SelectCaption.Text = "";
            ((UIElement)ImagePath).Visibility = Visibility.Collapsed;
            BrowseImagePrompt.Visibility = Visibility.Hidden;

            _TaskProgress.IsEnabled = true;
            _ProgressStatus.IsEnabled = true;
            BrowseImage.IsEnabled = false;
            OKButton.IsEnabled = false;
            BootableFloppy.IsEnabled = false;
            BootableImage.IsEnabled = false;
            SelectCaption.IsEnabled = false;
            ((UIElement)ImagePath).IsEnabled = false;
        }

        /// <summary>
        /// Restores every selection control and re-detects the removable drive on each call, so a
        /// drive inserted or removed since the last call is reflected.
        /// </summary>
        void ShowImageSelection()
        {
            _TaskProgress.Visibility = Visibility.Hidden;
            _ProgressStatus.Visibility = Visibility.Hidden;

            SelectCaption.Text = Properties.Resources.StrSelectMakeBootable;

            BrowseImage.Visibility = Visibility.Visible;
            OKButton.Visibility = Visibility.Visible;
            CancelButton.Visibility = Visibility.Visible;
            BootableFloppy.Visibility = Visibility.Visible;
            BootableImage.Visibility = Visibility.Visible;
            SelectCaption.Visibility = Visibility.Visible;
            
            SetImageTextVisibility();

            _TaskProgress.IsEnabled = false;
            _ProgressStatus.IsEnabled = false;
            BrowseImage.IsEnabled = true;
            // Enabled unconditionally here; the closing ValidateImagePath may disable it again.
            OKButton.IsEnabled = true;
            CancelButton.IsEnabled = true;
            BootableFloppy.IsEnabled = true;
            BootableImage.IsEnabled = true;
            SelectCaption.IsEnabled = true;
            ((UIElement)ImagePath).IsEnabled = true;

            if (GetFirstRemovableDrive(out _FirstFloppy))
                BootableFloppy.Content = string.Format(Properties.Resources.ResourceManager.GetString("StrBootableFloppy"), _FirstFloppy);
            else
            {
                // With no drive, the image option is forced, which also runs ValidateImagePath
                // through the Checked handler.
                BootableFloppy.Content = Properties.Resources.StrNoFloppy;
                this.BootableFloppy.IsChecked = false;
                this.BootableImage.IsChecked = true;
                this.BootableFloppy.IsEnabled = false;
            }

            ValidateImagePath();
        }

        /// <summary>
        /// Read by the caller after the window closes. OK means ImagePath holds the chosen boot
        /// image.
        /// </summary>
        public MessageBoxResult Result
        {
            get
            {
                return _Result;
            }
        }
    }   // End MakeBootableDlg class
}
