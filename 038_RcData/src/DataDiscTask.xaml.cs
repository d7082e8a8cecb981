/*
 * Builds a data disc project in the engine, mirrors its items in a list bound to the UI, and
 * records it. Adding and removing always change _Project and _Files together at the same index,
 * and UpdateProject then refreshes the bit budget and the Remove button. Burn_Click checks the
 * drive and items, splits the paths into discs, locks the drive, configures _BurnTask and starts
 * job 0. Each engine completion raises _Job and queues the next job until every disc has been
 * recorded _Copies times. An error, a cancel or the last completion returns the UI state, unlocks
 * the drive and clears Busy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using RCEngineLib;
using PelvaNia.Framework;
using Valletra.PluginFramework;
using Valletra.RCPlugin.RcBurnSupport;
using Valletra.WPF.Windows;
using RcData.Properties;

using Forms = System.Windows.Forms;

namespace RcData
{
    /// <summary>
    /// The data disc task: the files and folders to record (FileListItems, kept in the same order
    /// as the engine's project items), the drive and its disc with the bit budget, an optional boot
    /// image from MakeBootableDlg, and the burn. With spanning on, a project larger than the disc
    /// is cut into several discs; each disc is recorded as many times as the copies box asks.
    /// </summary>
    public partial class DataDiscTask : RcTaskUI
    {
        /// <summary>
        /// Taken from the plugin manager's RCEngine service; its media events refresh the disc text
        /// and bit budget.
        /// </summary>
        private EnginePx _EnginePx;
        private DriveList _DriveList;
        /// <summary>
        /// _Project holds what the user has added and gives the project size; the recording runs on
        /// _BurnTask, which StartJob refills with one disc's items, so a spanned burn leaves the
        /// project as it is.
        /// </summary>
        private PlaylistTaskPx _Project = new PlaylistTaskPxClass();
        private PlaylistTaskPx _BurnTask = new PlaylistTaskPxClass();
        private FileListItems _Files = new FileListItems();
        /// <summary>
        /// Null when no boot image is chosen; set by MakeBootable_Click and cleared when the
        /// bootable box is unchecked.
        /// </summary>
        private string _BootImage;

        // The burn in progress: the items of each disc, the copies of each, the job being recorded.
        private List<List<string>> _Discs;
        private int _Copies;
        /// <summary>
        /// Counts from 0 up to the number of discs times _Copies; the disc a job records is _Job /
        /// _Copies.
        /// </summary>
        private int _Job;
        /// <summary>
        /// Set by StatusCancel_Click so the progress handler shows the canceling text; StartJob
        /// clears it for each job.
        /// </summary>
        private bool _CancelBurn;

        public DataDiscTask()
        {
            InitializeComponent();

            _EnginePx = PluginMgr.Current.ServiceList["RCEngine"].GetService(typeof(EnginePxClass)) as EnginePx;
            _EnginePx.OnNewMedia += new DriveEventHandler(_EnginePx_OnMediaChanged);
            // New and removed media both go to one handler, since either changes the disc type and
            // capacity.
            _EnginePx.OnNoMedia += new DriveEventHandler(_EnginePx_OnMediaChanged);

            _DriveList = new DriveList();
            // The drive last used for a burn (saved by Burn_Click) is selected before
            // CurrentChanged is subscribed, so this selection runs no handler; the constructor's
            // own refresh calls cover it.
            foreach (DriveItem item in _DriveList)
            {
                if (item.Path == Settings.Default.LastRecorder)
                    _DriveList.View.MoveCurrentTo(item);
            }
            _DriveList.View.CurrentChanged += new EventHandler(DriveList_CurrentChanged);
            DriveCombobox.ItemsSource = _DriveList;
            BitBudgetFooter.SetDriveList(_DriveList);

            FileBurnList.ItemsSource = _Files;

            // Hooked once here; these events carry every burn from job to job.
            _BurnTask.OnInsertMedia += new TaskInsertMediaEventHandler(discTask_OnInsertMedia);
            _BurnTask.OnFileError += new PlaylistFileErrorEventHandler(discTask_OnFileError);
            _BurnTask.OnProgress += new TaskProgressEventHandler(discTask_OnProgress);
            _BurnTask.OnComplete += new TaskEventHandler(discTask_OnComplete);
            _BurnTask.OnError += new TaskErrorEventHandler(discTask_OnError);
            _BurnTask.OnCancelled += new TaskEventHandler(discTask_OnCancelled);

            MakeBootableButton.Visibility = MyPlugin.EnableBootableDisc ? Visibility.Visible : Visibility.Collapsed;

            // Both refreshes run after the drive list and footer are set up, as they read the
            // selected drive and the footer's disc capacity.
            UpdateDiscTypeInfo();
            UpdateProject();
        }

        #region Project

        private void AddFiles_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Multiselect = true;
            // The folder last browsed opens the next dialog; an empty setting leaves the dialog's
            // own start folder.
            if (!string.IsNullOrEmpty(Settings.Default.LastBrowseDir))
                dlg.InitialDirectory = Settings.Default.LastBrowseDir;

            if (dlg.ShowDialog(Application.Current.MainWindow) == true)
            {
                // Only the first chosen file's folder is kept for next time.
                Settings.Default.LastBrowseDir = Path.GetDirectoryName(dlg.FileNames[0]);
                AddItems(dlg.FileNames);
            }
        }

        private void AddFolder_Click(object sender, RoutedEventArgs e)
        {
            Forms.FolderBrowserDialog dlg = new Forms.FolderBrowserDialog();
            dlg.SelectedPath = Settings.Default.LastBrowseDir;

            if (dlg.ShowDialog() == Forms.DialogResult.OK)
            {
                Settings.Default.LastBrowseDir = dlg.SelectedPath;
                AddItems(new string[] { dlg.SelectedPath });
            }
        }

        /// <summary>
        /// Each file or folder goes at the disc's root under its own name; one whose name is there
        /// already is left out and named to the user.
        /// </summary>
        private void AddItems(string[] paths)
        {
            StringBuilder notAdded = new StringBuilder();
            foreach (string path in paths)
            {
                // TrimEnd drops a trailing separator so a folder path ending in a separator still
                // gives its folder name rather than an empty one.
                string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));
                // The item is appended at position ItemCount; only when the engine answers OK does
                // it go into _Files, which keeps the two lists index-aligned. Any other result
                // puts the path into the warning.
                if (_Project.AddItem(name, path, _Project.ItemCount) == ProjectResultType.OK)
                    _Files.Add(new FileListItem(path, FileErrorType.NoError));
                else
                    DiscTaskHelper.AppendStringToList(notAdded, path, Environment.NewLine);
            }

            // One warning names every refused path, one per line.
            if (notAdded.Length > 0)
                PluginMgr.Current.ShowMessageBox(this, PelvaNia.Properties.Resources.RcsErrFilesNotAdded + Environment.NewLine + notAdded,
                    MessageBoxButton.OK, MessageBoxImage.Warning);

            // UpdateProject then reads the engine's new size for the bit budget.
            ProjectModified = true;
            UpdateProject();
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            // Walks from the end so removing index i leaves the indexes still to check unchanged:
            // with items 1 and 3 selected, 3 goes first and 1 is still 1. The same index is
            // removed from both lists to keep them aligned.
            for (int i = _Files.Count - 1; i >= 0; i--)
            {
                if (FileBurnList.SelectedItems.Contains(_Files[i]))
                {
                    _Project.RemoveItem(i);
                    _Files.RemoveAt(i);
                }
            }
            ProjectModified = true;
            UpdateProject();
        }

        private void MakeBootable_Click(object sender, RoutedEventArgs e)
        {
            MakeBootableDlg dlg = new MakeBootableDlg();
            dlg.ShowDialog();
            // Only an OK result stores the path; unchecking the box later clears it again through
            // BootableCheck_Unchecked.
            if (dlg.Result == MessageBoxResult.OK)
            {
                _BootImage = dlg.ImagePath.Text;
                BootImageText.Text = _BootImage;
                BootableCheck.IsChecked = true;
                BootImagePanel.Visibility = Visibility.Visible;
            }
        }

        private void BootableCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            // With null, StartJob gives no disc a boot image.
            _BootImage = null;
            BootImagePanel.Visibility = Visibility.Collapsed;
        }

        private void Options_Click(object sender, RoutedEventArgs e)
        {
            // The dialog may change EnableSpanning, so the bit budget is recomputed once the call
            // returns.
            PluginMgr.Current.ShowOptionsDlg(TaskInfo);
            UpdateProject();
        }

        /// <summary>
        /// The bit budget follows the project's size and the spanning setting; with spanning, the
        /// discs needed are the full ones plus the one the rest goes on.
        /// </summary>
        private void UpdateProject()
        {
            long projectKB = _Project.TaskKBSize;
            long discKB = BitBudgetFooter.DiscCapacityKB;

            BitBudgetFooter.EnableAutoDiscSpanning = Settings.Default.EnableSpanning;
            BitBudgetFooter.ProjectUsedKB = projectKB;
            // Rounds up: a 10,000 KB project on a 4,000 KB disc gives (10,000 + 3,999) / 4,000 = 3
            // discs; spanning off, no disc size or a project that fits gives 1. This counts KB
            // only, while Burn_Click places whole items and can need more discs.
            BitBudgetFooter.NumberOfDiscs = (Settings.Default.EnableSpanning && discKB > 0 && projectKB > discKB) ? (int)((projectKB + discKB - 1) / discKB) : 1;

            // Remove needs at least one listed item.
            RemoveButton.IsEnabled = (_Files.Count > 0);
        }

        #endregion

        #region Drive

        private void DriveList_CurrentChanged(object sender, EventArgs e)
        {
            UpdateDiscTypeInfo();
            UpdateProject();
        }

        private void _EnginePx_OnMediaChanged(DrivePx drive)
        {
            UpdateDiscTypeInfo();
            UpdateProject();
        }

        private void UpdateDiscTypeInfo()
        {
            // No selected drive gives an empty text; otherwise the engine's available disc info is
            // described, with the please-insert text handed to the helper as well.
            DrivePx drive = _DriveList.GetSelectedDrive();
            DiscTypeInfoText.Text = (drive != null)
                ? DiscTaskHelper.GetDiscTypeString(drive.get_Disc(DiscInfoType.DiscInfoTypeAvailable), PelvaNia.Properties.Resources.RcsPleaseInsertDisc)
                : string.Empty;
        }

        private void EjectButton_Click(object sender, RoutedEventArgs e)
        {
            CommonBurnDlg.HandleEjectButtonClick(_DriveList.GetSelectedDrive(), this);
        }

        #endregion

        #region Burn

        private void Burn_Click(object sender, RoutedEventArgs e)
        {
            DrivePx drive = _DriveList.GetSelectedDrive();
            // Each check returns before the drive is locked, so a refused burn leaves nothing to
            // unlock.
            if (drive == null)
            {
                MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsNoDriveDetected, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (_Files.Count == 0)
            {
                PluginMgr.Current.ShowMessageBox(this, PelvaNia.Properties.Resources.RcsErrorNoFilesToBurn, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Paths are copied in list order, which SplitIntoDiscs keeps across the discs.
            List<string> items = new List<string>();
            foreach (FileListItem item in _Files)
                items.Add(item.Path);

            // A disc size of 0 puts every item on one disc without reading any sizes, which is how
            // spanning off is handled.
            _Discs = DataDiscJob.SplitIntoDiscs(items, Settings.Default.EnableSpanning ? BitBudgetFooter.DiscCapacityKB : 0);
            if (_Discs == null)
            {
                // One file or folder is larger than a whole disc, so spanning cannot place it.
                PluginMgr.Current.ShowMessageBox(this, string.Format(PelvaNia.Properties.Resources.RcsErrorDestDiscTooSmall,
                    DiscTaskHelper.FormatKB(_Project.TaskKBSize)), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // From here on, every way the burn ends (error, cancel, last completion) unlocks the
            // drive.
            if (CommonBurnDlg.TryLockPath(drive, this) == false) return;

            // Remembered so the constructor selects this drive next time.
            Settings.Default.LastRecorder = drive.Path;
            _Copies = DataDiscJob.Copies(CopiesBox.Text);
            _Job = 0;
            _BurnTask.drive = drive;
            // Record mode, file systems and verify are set once for the whole burn; StartJob only
            // swaps items, boot image and label per job.
            DataDiscJob.Configure(_BurnTask);
            StartJob();
        }

        /// <summary>
        /// Records job _Job: disc _Job / _Copies of the project, the boot image on the first disc
        /// only.
        /// </summary>
        private void StartJob()
        {
            _CancelBurn = false;
            // The same _BurnTask is reused for every disc and copy, so the previous job's items
            // must go first.
            _BurnTask.ClearItems();
            // With 3 copies, jobs 0, 1 and 2 record disc 0 and jobs 3, 4 and 5 record disc 1.
            foreach (string path in _Discs[_Job / _Copies])
            {
                string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));
                // A source gone since it was added stays listed, so the engine's file check names it (discTask_OnFileError).
                if (_BurnTask.AddItem(name, path, _BurnTask.ItemCount) == ProjectResultType.ProjectResultType_FileNotFound)
                    _BurnTask.fileContainer.AddFile(path, "\\" + name);
            }
            // Every copy of the first disc gets the image, since _Job / _Copies is 0 for jobs 0 to
            // _Copies - 1.
            _BurnTask.BootImage = (_Job / _Copies == 0) ? _BootImage : null;
            // Each disc is labelled with today's date as year-month-day, passed through
            // DiscTaskHelper.TrimBadVolumeNameChars.
            _BurnTask.VolumeLabel = DiscTaskHelper.TrimBadVolumeNameChars(DateTime.Now.ToString("yyyy-MM-dd"));

            ProgressData.Text = PelvaNia.Properties.Resources.RcsRecording;
            ProgressData.Percent = 0;
            TaskUIState = TaskUIState.Progress;
            Busy = true;

            // A start refused at once goes straight to the error view; otherwise the engine's
            // events carry the job on.
            ProjectResultType result = _BurnTask.Start(StartDiscTaskType.StartDiscTask_OneStep);
            if (result != ProjectResultType.OK)
                ShowError(result, false);
        }

        private void discTask_OnInsertMedia(DrivePx drive, NeedMediaType mediaType, out bool cancel)
        {
            // Any answer but OK in the media prompt cancels the burn.
            cancel = !(CommonBurnDlg.PromptForMedia(this, drive, mediaType) == MessageBoxResult.OK);
        }

        private void discTask_OnFileError(FileErrorType reason, FileInfoPx file, out bool cancel)
        {
            // A FileListItem is built only to get the error text for the reason.
            string text = PelvaNia.Properties.Resources.RcsErrFilesNotRecorded + Environment.NewLine + file.SourcePath + Environment.NewLine
                + new FileListItem(file.SourcePath, reason).ErrorText + Environment.NewLine + Environment.NewLine + PelvaNia.Properties.Resources.RcsContinue;
            // Yes goes on without the file; any other answer cancels.
            cancel = (PluginMgr.Current.ShowMessageBox(this, text, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes);
        }

        private void discTask_OnProgress(TaskProgressPx progress)
        {
            // Shows canceling once the user has asked to cancel, while the engine still reports
            // progress.
            ProgressData.Text = _CancelBurn ? PelvaNia.Properties.Resources.RcsCanceling : PelvaNia.Properties.Resources.RcsRecording;
            ProgressData.Percent = progress.Percent;
            ProgressData.SecondsLeft = progress.TimeLeft;
            ProgressData.AdditionalText = DiscTaskHelper.FormatProgressTextKB(progress);
            ProgressData.DriveText = _BurnTask.drive.GetDescription(PluginMgr.Current.Language);
        }

        /// <summary>
        /// Starts the next disc or copy once this run has ended; after the last one the task is
        /// complete.
        /// </summary>
        private void discTask_OnComplete()
        {
            // The count goes up first: with 2 discs and 3 copies, the sixth completion makes _Job
            // 6, which is not below 6, so the burn ends.
            _Job++;
            if (_Job < _Discs.Count * _Copies)
            {
                // Queued on the dispatcher rather than called here, so the next job starts after
                // this engine event handler has returned.
                Dispatcher.BeginInvoke(new Action(StartJob));
                return;
            }

            CompleteData.Text = PelvaNia.Properties.Resources.RcsTaskCompleteSuccess;
            CompleteData.ShowDone = true;
            TaskUIState = TaskUIState.Complete;
            UnlockPaths();
            Busy = false;
            BurnTaskHelper.PlaybackDINGSound();
        }

        private void discTask_OnError(TaskErrorPx error)
        {
            // An error during the verify phase gets the verify message, whatever its code.
            ShowError(error.Error, _BurnTask.CurrentPhase == StartDiscTaskType.sdtVerify);
        }

        private void discTask_OnCancelled()
        {
            // A cancel ends the whole burn: only the completion handler starts further jobs, so no
            // later disc or copy runs.
            TaskUIState = TaskUIState.Normal;
            UnlockPaths();
            Busy = false;
        }

        private void ShowError(ProjectResultType result, bool verifying)
        {
            // Earlier error data is cleared and the view gets one button, which goes to
            // StatusOK_Click.
            ErrorData.Reset();
            ErrorData.ErrorButtons = ErrorButtons.Button1;
            // Verify is tested first, so a verify error never shows the space or busy message.
            if (verifying)
                ErrorData.Text = PelvaNia.Properties.Resources.RcsErrorVerify;
            else if (result == ProjectResultType.TE_NoDestSpace)
                ErrorData.Text = string.Format(PelvaNia.Properties.Resources.RcsErrorDestDiscTooSmall, DiscTaskHelper.FormatKB(_BurnTask.TaskKBSizeFromTooFullError));
            else if (result == ProjectResultType.TE_DRIVE_BUSY)
                ErrorData.Text = DiscTaskHelper.CreateDriveBusyString(_BurnTask);
            else
                ErrorData.Text = PelvaNia.Properties.Resources.RcsErrWriteErrorRetry;
            // An error ends the whole burn as a cancel does; no later job is started.
            TaskUIState = TaskUIState.Error;
            UnlockPaths();
            Busy = false;
        }

        #endregion

        #region Host panel commands

        /// <summary>
        /// The host panel's Done and error OK: back to the project.
        /// </summary>
        private void StatusOK_Click(object sender, RoutedEventArgs e)
        {
            // Returns from the done and error views to the project view.
            TaskUIState = TaskUIState.Normal;
        }

        /// <summary>
        /// The host panel's progress Cancel, run once the user has confirmed it there.
        /// </summary>
        private void StatusCancel_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before cancel() so progress events that come while the engine stops
            // show the canceling text.
            _CancelBurn = true;
            _BurnTask.cancel();
        }

        #endregion
    }
}
