/*
 * Rips the selected audio CD tracks into encoded, tagged files in a chosen folder, and moves the
 * task screen through its states while it does so. The constructor hooks the engine's media events
 * and the extract task's events. Choosing a drive, or a media change, calls DisplayAlbumInfo,
 * which fills the track list and the album fields from the disc's audio TOC. The rip button runs
 * RunJob, then RunJobCore, which queues the selected tracks with their tags, locks the path and
 * starts the engine task. From then on the progress, error, cancel and complete callbacks switch
 * TaskUIState between ProgressBusy, Error, Complete and Normal. The album artist and title fields
 * are shared by the display, the output path and the tags, so they follow the last disc displayed;
 * the timing counters are reset before each rip and after it completes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;

using System.Windows.Automation;

using UTrace;

using PelvaNia;
using PelvaNia.Framework;

using Valletra.WPF.Utils;
using Valletra.WPF.Windows;
using Valletra.WPF.Windows.Interop;
using Valletra.RCPlugin.RcBurnSupport;
using Valletra.PluginFramework;

namespace RcAudio
{
    public partial class ConvertCDTask : RcTaskUI
    {
        #region PrivateVar

        /// <summary>
        /// The rip job. The engine reports per-track events through it, such as file collisions and
        /// the start of each track. It is the same object as _DiscTask.
        /// </summary>
        private RCEngineLib.ExtractTrackTaskPx _ExtractTask = null;
        /// <summary>
        /// The same object as _ExtractTask, seen through its disc-task interface. That interface
        /// carries the drive, start and cancel, and the progress, error, cancel and complete
        /// events.
        /// </summary>
        private RCEngineLib.DiscTaskPx _DiscTask = null;
        /// <summary>
        /// Set by the progress Cancel command and cleared by RunJobCore. It only switches the
        /// progress text to the canceling message.
        /// </summary>
        private bool _CancelBurn;
        private RCEngineLib.EnginePx _Engine = null;
        /// <summary>
        /// True until the first Activate command, which then syncs the track list with the drive
        /// selected at that moment.
        /// </summary>
        private bool _firstActivate = true;
        

        /// <summary>
        /// The album artist and title read from the disc, or the unknown-artist and unknown-album
        /// strings when the disc has none. They feed the output subfolders and the artist and album
        /// tags of every queued track.
        /// </summary>
        private string _AlbumArtist;
        private string _AlbumTitle;
        /// <summary>
        /// Running totals passed by ref to AudioHelper.CalculateEstimateTimeRemaining. They are
        /// zeroed by _ClearPrivateVariables.
        /// </summary>
        private int _SumOfSectorsPerSecond;
        private int _NumberOfSamplesTaken;
        /// <summary>
        /// Sum of TrackPx.Length over the queued tracks, passed to the time estimate.
        /// </summary>
        private int _TotalSectorCount;
        /// <summary>
        /// Counts progress callbacks so that the time estimate is recalculated only on every third
        /// one.
        /// </summary>
        private int _TickCount;
        /// <summary>
        /// Zero-based queue position reported by OnExtractTrackStart. The progress text shows it
        /// plus one.
        /// </summary>
        private int _IndexOfCurrentlyExtractingTrack;
        #endregion PrivateVar

        /// <summary>
        /// Creates the rip task and joins the engine, task and list events to the handlers below.
        /// The destination is the folder saved in ExtractToDir, My Music when none is saved.
        /// </summary>
        public ConvertCDTask()
        {
            // Must run first: the MyDriveList resource and the named controls used below only
            // exist after it.
            InitializeComponent();

            // Media events let inserting or removing a disc refresh the track list without any
            // user action.
            this._Engine = RxBurnEngine.GetEngine();
            this._Engine.OnNewMedia += _Engine_OnNewMedia;
            this._Engine.OnNoMedia += _Engine_OnNoMedia;

            this._ExtractTask = new RCEngineLib.ExtractTrackTaskPxClass();
            this._ExtractTask.OnFileReplace += _ExtractTask_OnFileReplace;
            this._ExtractTask.OnExtractTrackStart += _ExtractTask_OnExtractTrackStart;
            // The extract task also implements DiscTaskPx. The handlers hooked through both views
            // belong to the same object.
            this._DiscTask = this._ExtractTask as RCEngineLib.DiscTaskPx;
            this._DiscTask.OnCancelled += _DiscTask_OnCancelled;
            this._DiscTask.OnProgress += _DiscTask_OnProgress;
            this._DiscTask.OnError += _DiscTask_OnError;
            this._DiscTask.OnComplete += _DiscTask_OnComplete;

            string extractToDir = Properties.Settings.Default.ExtractToDir;
            // Tag keeps the raw base folder. Text shows that folder plus the optional artist and
            // album subfolders, built here without creating directories.
            this.DestinationText.Tag = string.IsNullOrEmpty(extractToDir) ? Environment.GetFolderPath(Environment.SpecialFolder.MyMusic) : extractToDir;
            this.DestinationText.Text = this.SetupOutputPath(false);

            this.DriveCombobox.IsSynchronizedWithCurrentItem = true;
            // The default drive is preselected before SelectionChanged is hooked, so this
            // selection does not run DisplayAlbumInfo yet. The first display waits for the first
            // activation.
            this.SelectDefaultDrive();
            this.DriveCombobox.SelectionChanged += DriveCombobox_SelectionChanged;
            this.TrackList.SelectionChanged += TrackList_SelectionChanged;
        }

        #region Task_UI_Methods
        private void cmdBindingActivate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            this.DriveCombobox.Focus();
            if (this._firstActivate)
            {
                this._firstActivate = false;
                
                //Need to sync the drive selection and tracks displayed here the first time this task is selected.
                DriveList theDriveList = this.Resources["MyDriveList"] as DriveList;
                // GetSelectedDrive can return null. The list then stays empty until a selection
                // change or a media event.
                RCEngineLib.DrivePx drive = theDriveList.GetSelectedDrive();
                if (drive != null)
                {
                    this.DisplayAlbumInfo(drive);
                }
            }
        }

        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Handled reports whether the help launch succeeded.
            if (e.Parameter != null && (e.Parameter is HelpArgs))
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchHelp("Create_mp3s.chm::/rc_convert_audio.html");
            }
        }

        private void cmdBindingTutorial_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && (e.Parameter is HelpArgs))
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchTutorial("Convert_to_mp3.htm");
            }
        }
        #endregion Task_UI_Methods

        #region Drive_Methods

        //PreSelect the last used drive
        private void SelectDefaultDrive()
        {
            // With no saved reader, the combo keeps the selection it already has.
            if (string.IsNullOrEmpty(Properties.Settings.Default.LastReader))
            {
                return;
            }

            //Find the item in the list which has the matching description
            DriveList theDriveList = this.Resources["MyDriveList"] as DriveList;

            foreach (DriveItem drive in theDriveList)
            {
                // Matching uses Description text, which RunJobCore saves after each rip. If no
                // item matches, the selection is left as it was.
                if (drive.Description == Properties.Settings.Default.LastReader)
                {
                    this.DriveCombobox.SelectedItem = drive;
                    break;
                }
            }
        }

        private void TrackList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Sums TrackPx.Length over the selected items. For example, three selected tracks give
            // "<SelectedTracks>: 3 (<formatted time>)", a single track uses the singular resource
            // without a count, and no selection clears the text.
            IList li = TrackList.SelectedItems;
            IEnumerator ienum = li.GetEnumerator();

            int iTotalTime = 0;
            int iNumTracksSelected = 0;

            while (ienum.MoveNext())
            {
                // The cast relies on DisplayAlbumInfo adding only ConvertTrackInfoItem objects to
                // the list.
                iTotalTime += (ienum.Current as ConvertTrackInfoItem).TrackPx.Length;
                iNumTracksSelected++;
            }
            if (iNumTracksSelected == 0)
            {
                ExtraInfo.Text = "";
            }
            else if (iNumTracksSelected == 1)
            {
                ExtraInfo.Text = 
                    string.Format("{0}: 1 ({1})", 
                    Properties.Resources.Convert_SelectedTrack, 
                    DiscTaskHelper.FormatTime(iTotalTime));
            }
            else
            {
                ExtraInfo.Text =
                    string.Format("{0}: {1} ({2})", 
                    Properties.Resources.Convert_SelectedTracks, 
                    iNumTracksSelected, 
                    DiscTaskHelper.FormatTime(iTotalTime));
            }
        }

        #endregion Drive_Methods

        #region UI_Methods
        private void DisableControls()
        {
            //Everything needs to be disbaled except this:
            //  "Cancel"
            //  Burn, Scratch, Convert dropdown menu 
            this.TrackList.IsEnabled = false;
            // Busy = true below also stops DisplayAlbumInfo from re-enabling BurnBtn while a rip
            // runs, even if new media arrives.
            this.BurnBtn.IsEnabled = false;

            this.DriveCombobox.IsEnabled = false;
            this.BrowseButton.IsEnabled = false;
            this.EjectButton.IsEnabled = false;
            this.DestinationText.IsEnabled = false;

            this.SelectAll.IsEnabled = false;
            this.DeselectAll.IsEnabled = false;
            Busy = true;
        }

        private void EnableControls()
        {
            //Turn them all back on
            this.TrackList.IsEnabled = true;
            // Called by the cancel, done and error handlers, and by RunJobCore when a start fails.
            // Clearing Busy lets DisplayAlbumInfo enable the rip button again.
            this.BurnBtn.IsEnabled = true;

            this.DriveCombobox.IsEnabled = true;
            this.BrowseButton.IsEnabled = true;
            this.DestinationText.IsEnabled = true;
            this.EjectButton.IsEnabled = true;

            this.SelectAll.IsEnabled = true;
            this.DeselectAll.IsEnabled = true;
            Busy = false;
            this.UnlockPaths();
        }

        #endregion UI_Methods

        #region Drive_Events
        void _Engine_OnNoMedia(RCEngineLib.DrivePx drive)
        {
            // DrivePx.index is compared with the combo index, so this relies on the combo listing
            // drives in the engine's order. DriveCombobox_SelectionChanged relies on the same
            // order when it indexes _Engine.
            if (drive.index == this.DriveCombobox.SelectedIndex)
            {
                DisplayAlbumInfo(drive);
            }
        }

        private void DriveCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection change rebuilds the list for the drive at the same index in the
            // engine.
            DisplayAlbumInfo(this._Engine[this.DriveCombobox.SelectedIndex]);
        }
        void _Engine_OnNewMedia(RCEngineLib.DrivePx drive)
        {
            if (drive.index == this.DriveCombobox.SelectedIndex)
            {
                DisplayAlbumInfo(drive);
            }
            else
            {
                // New media in a drive that is not selected switches the selection to that drive.
                // The SelectionChanged handler then displays its album.
                this.DriveCombobox.SelectedIndex = drive.index;
            }
        }

        private void EjectButton_Click(object sender, RoutedEventArgs e)
        {
            RCEngineLib.DrivePx drive = this._Engine[this.DriveCombobox.SelectedIndex];
            // Ejecting is handled by the shared burn dialog helper for the selected drive.
            CommonBurnDlg.HandleEjectButtonClick(drive, this);
        }

        private void DestinationClick(object sender, RoutedEventArgs e)
        {
            string temp;
            string dirPath = Win32.SelectFolder(Properties.Resources.Convert_SelectPath, out temp, Application.Current.MainWindow);
            // An empty or null path, such as after the folder dialog is cancelled, leaves the
            // destination unchanged.
            if (!string.IsNullOrEmpty(dirPath))
            {
                // The chained assignment stores the folder both as the display base and as the
                // saved setting, and Save persists it for the next start.
                this.DestinationText.Tag = Properties.Settings.Default.ExtractToDir = dirPath;
                this.DestinationText.Text = this.SetupOutputPath(false);
                Properties.Settings.Default.Save();
            }
        }

        #endregion Drive_Methods

        #region Burn_methods
        private void _BurnButton_Click(object sender, RoutedEventArgs e)
        {
            DriveList theDriveList = this.Resources["MyDriveList"] as DriveList;
            // When no drive is selected, nothing happens and the controls stay enabled.
            if (theDriveList.GetSelectedDrive() == null)
            {
                return;
            }
            //Disable controls
            DisableControls();

            //Run the  job..
            RunJob();
        }
        #endregion Burn_methods

        #region DMIt
        private void _MusicOptionsButton_Click(object sender, RoutedEventArgs e)
        {
            PluginMgr.Current.ShowOptionsDlg(this.TaskInfo);
        }
        #endregion DMIt

        #region RCengine_methods
        private void RunJob()
        {
            //Lock the UI,
            PluginMgr.Current.LockUI(true);

            //Do it
            RunJobCore();

            //Should not have to do this do to the UI callback locking itself down but, just to be safe..
            PluginMgr.Current.LockUI(false);
        }

        /// <summary>
        /// Queues the selected tracks of the selected drive, named as the list shows them and
        /// tagged with the album's artist and title, and starts the rip into the output folder.
        /// The engine reports the rest through the _DiscTask events.
        /// </summary>
        private void RunJobCore()
        {
            DriveList theDriveList = this.Resources["MyDriveList"] as DriveList;
            RCEngineLib.DrivePx drive = theDriveList.GetSelectedDrive();
            DriveItem driveItem = this.DriveCombobox.SelectedItem as DriveItem;
            if (driveItem != null)
            {
                // Saved so that SelectDefaultDrive preselects this reader next time.
                Properties.Settings.Default.LastReader = driveItem.Description;
                Properties.Settings.Default.Save();
            }

            // The counters are zeroed first because the loop below adds each queued track's length
            // into _TotalSectorCount.
            this._ClearPrivateVariables();
            this._CancelBurn = false;
            // Empties the queue from any earlier run, so that GetKBsNeeded, TrackCount and the
            // progress text describe only this job.
            this._ExtractTask.ClearTracks();
            this._DiscTask.drive = drive;
            this._DiscTask.EjectWhenDone = false;
            this._DiscTask.UnlockWhenDone = true;

            try
            {
                // Passing true creates the artist and album subfolders now. If that throws, for
                // example because access is denied, the write-fault error page appears and the
                // method returns with the controls still disabled; the error page buttons then
                // re-enable them.
                this._ExtractTask.OutputDirectory = this.SetupOutputPath(true);
            }
            catch (Exception e)
            {
                TraceOut.Error(e);
                this.ShowStartupError(RCEngineLib.ProjectResultType.prrErrorWriteFaultBad, this, this._DiscTask);
                return;
            }

            RCEngineLib.EncoderType encoderType = Properties.Settings.Default.EncoderType;
            RCEngineLib.EncoderQuality encoderQuality = (RCEngineLib.EncoderQuality)Properties.Settings.Default.EncoderQuality;
            // The type the options page shows: the saved one when it is listed, otherwise the last one listed.
            CodecInfo[] encoders = EncodersDecoders.EncoderList;
            // The VBR bit of the saved quality chooses between the VBR and CBR entries for the
            // type. For example, if the saved type is not listed and three encoders exist,
            // encoders[2] is used. An empty list keeps the saved type.
            if (EncodersDecoders.GetEncoderInfo(encoderType, (encoderQuality & RCEngineLib.EncoderQuality.VBR) == RCEngineLib.EncoderQuality.VBR) == null && encoders.Length > 0)
            {
                encoderType = encoders[encoders.Length - 1].EncoderType;
            }
            string extension = EncodersDecoders.GetEncoderTypeExtension(encoderType);
            foreach (ConvertTrackInfoItem cur in this.TrackList.Items)
            {
                // The loop walks Items rather than SelectedItems, so the queue follows list order
                // and not the order in which tracks were clicked.
                if (!this.TrackList.SelectedItems.Contains(cur))
                {
                    continue;
                }
                // TrackNumber is the one-based disc number given by DisplayAlbumInfo, while the
                // engine takes it zero-based; disc track 3 becomes source 2. The tags below are
                // keyed by this same source number.
                int sourceTrack = cur.TrackNumber - 1;
                // The title tag falls back to the list's display name when the disc gives no track
                // title.
                string title = string.IsNullOrEmpty(cur.TrackPx.title) ? cur.DisplayName : cur.TrackPx.title;
                // The file name is DisplayName, a dot and the encoder extension, with bad
                // file-name characters trimmed; for example "Song" with "wma" gives "Song.wma".
                this._ExtractTask.AddTrack(DiscTaskHelper.TrimBadFileNameChars(string.Format("{0}.{1}", cur.DisplayName, extension)),
                    sourceTrack, encoderType, encoderQuality);
                this._ExtractTask.SetTrackTag(sourceTrack, RCEngineLib.TrackTagType.TrackTagTitle, title);
                this._ExtractTask.SetTrackTag(sourceTrack, RCEngineLib.TrackTagType.TrackTagArtist, this._AlbumArtist);
                this._ExtractTask.SetTrackTag(sourceTrack, RCEngineLib.TrackTagType.TrackTagAlbum, this._AlbumTitle);
                this._TotalSectorCount += cur.TrackPx.Length;
            }

            // If the path cannot be locked, the controls come back and nothing starts. The queued
            // tracks stay until the next ClearTracks.
            if (!CommonBurnDlg.TryLockPath(drive, this))
            {
                this.EnableControls();
                return;
            }

            // The return value only reports whether the start succeeded. Progress, errors and
            // completion arrive later through the _DiscTask events.
            RCEngineLib.ProjectResultType result = this._DiscTask.Start(RCEngineLib.StartDiscTaskType.StartStartDiscTask);
            if (result != RCEngineLib.ProjectResultType.OK)
            {
                this.ShowStartupError(result, this, this._DiscTask);
                // Lock, disconnect and data-connection errors leave the error page out; the
                // controls come back at once then.
                if (this.TaskUIState != PelvaNia.Framework.TaskUIState.Error)
                {
                    this.EnableControls();
                }
            }
        }

        long GetKBsNeeded()
        {
            // Only used for the not-enough-space message in ShowStartupError.
            long kbsNeed = 0;

            try
            {
                RCEngineLib.EncoderType encType;
                RCEngineLib.EncoderQuality encQuality;
                string strPath;
                int length;
                bool fReplacePauseTracks;
                int TrackNum;

                for (int i = 0; i < this._ExtractTask.TrackCount; i++)
                {
                    // GetTrack takes the position in the rip queue that RunJobCore filled. The
                    // length reported for each queued track is summed as the space figure shown
                    // in the not-enough-space message.
                    this._ExtractTask.GetTrack(i, out strPath, out TrackNum, out encType, out encQuality, out length, out fReplacePauseTracks);
                    kbsNeed += length;
                }
            }
            catch (System.Exception e)
            {
                // On an exception, the total summed so far is returned.
                TraceOut.Error(e);
            }

            return kbsNeed;
        }

        void _ExtractTask_OnFileReplace(string FilePath, int numberOfCollisions, out RCEngineLib.ReplaceResultType replacetype)
        {
             // Called by the engine when an output path already exists. Every branch below assigns
             // replacetype before returning.
             string sPathwoDrive = FilePath.TrimEnd(System.IO.Path.VolumeSeparatorChar);

             string sFolder = System.IO.Path.GetDirectoryName(FilePath).TrimEnd(System.IO.Path.VolumeSeparatorChar);

             string sFileName = System.IO.Path.GetFileName(FilePath);

             string msg;
             // The attributes decide whether the folder-replace or the file-replace message text
             // is used.
             if ((File.GetAttributes(FilePath) & FileAttributes.Directory)
                                   == FileAttributes.Directory)
             {
                 msg = string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsConfirmFolderReplace"), sFolder, sFileName);
             }
             else
             {
                 msg = string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsConfirmFileReplace"), sFolder, sFileName);
             }

             //Multiple Collisions detected. Show FileReplaceDlg.
             if (numberOfCollisions > 1)
             {
                 // With more than one collision, the dialog's Yes maps to replace, No to rename,
                 // Cancel to cancel the whole task, and an error or unknown result to
                 // replace-none.
                 replacetype = RCEngineLib.ReplaceResultType.rrtReplaceNone;
                 FileReplaceDlgResult result = FileReplaceDlg.Show(msg);
                 switch (result)
                 {
                     case FileReplaceDlgResult.frdResultYes:
                         replacetype = RCEngineLib.ReplaceResultType.rrtReplaceFile;
                         break;
                     case FileReplaceDlgResult.frdResultNo:
                         replacetype = RCEngineLib.ReplaceResultType.rrtRenameFile;
                         break;
                     case FileReplaceDlgResult.frdResultCancel:
                         replacetype = RCEngineLib.ReplaceResultType.rrtCancelTask;
                         break;
                     default:
                     case FileReplaceDlgResult.frdResultError:
                         replacetype = RCEngineLib.ReplaceResultType.rrtReplaceNone;
                         break;
                 }
             }
             //If just one collision detected. Show Common MessageBox
             else
             {
                 // With a single collision, only Yes replaces the file. No, or closing the box,
                 // renames it, so this path never cancels the task.
                 MessageBoxResult result = PluginMgr.Current.ShowMessageBox(this, msg, MessageBoxButton.YesNo, MessageBoxImage.Question);
                 if (result == MessageBoxResult.Yes)
                 {
                     replacetype = RCEngineLib.ReplaceResultType.rrtReplaceFile;
                 }
                 else
                 {
                     replacetype = RCEngineLib.ReplaceResultType.rrtRenameFile;
                 }
             }
        }

        void _ExtractTask_OnExtractTrackStart(int index)
        {
            //Stash this so it can be used when setting up the Progress controls.
            this._IndexOfCurrentlyExtractingTrack = index;
        }

        private string SetupOutputPath(bool createDirs)
        {
            // Trailing separators are trimmed so that the appended separators are not doubled. For
            // example, Tag "D:\Music\" with artist A and album B gives "D:\Music\A\B" when
            // appending is on.
            string folder = this.DestinationText.Tag.ToString().TrimEnd(Path.DirectorySeparatorChar);

            StringBuilder outFolder = new StringBuilder(folder);

            if (Properties.Settings.Default.AppendArtistAndAlbum)
            {
                //Append the Artist name
                if (!string.IsNullOrEmpty(DiscTaskHelper.TrimBadPathChars(this._AlbumArtist)))
                {
                    // A name that is empty after its bad path characters are removed adds no
                    // subfolder; the album name is still checked on its own.
                    outFolder.Append(Path.DirectorySeparatorChar);
                    outFolder.Append(DiscTaskHelper.TrimBadPathChars(this._AlbumArtist));

                    if (createDirs)
                    {
                        // CreateDirectory makes any missing levels and does nothing if the folder
                        // already exists. The artist folder is created before the album folder is
                        // appended.
                        Directory.CreateDirectory(outFolder.ToString());
                    }
                }

                //Append the Album name
                if (!string.IsNullOrEmpty(DiscTaskHelper.TrimBadPathChars(this._AlbumTitle)))
                {
                    outFolder.Append(Path.DirectorySeparatorChar);
                    outFolder.Append(DiscTaskHelper.TrimBadPathChars(this._AlbumTitle));

                    if (createDirs)
                    {
                        Directory.CreateDirectory(outFolder.ToString());
                    }
                }
            }

            return outFolder.ToString();
        }

        void _DiscTask_OnCancelled()
        {
            //Update the task state
            TaskUIState = PelvaNia.Framework.TaskUIState.Normal;
            EnableControls();
        }

        void _DiscTask_OnProgress(RCEngineLib.TaskProgressPx progress)
        {
            //Update the numbers that are displayed on the screen
            RCEngineLib.DiscTaskPx dtask = this._ExtractTask as RCEngineLib.DiscTaskPx;
            // Called repeatedly while extracting. The bar follows the engine's percent, and the
            // speed fields are hidden because only time is shown.
            ProgressData.Percent = progress.Percent;
            ProgressData.SpeedValuesVisibility = System.Windows.Visibility.Hidden;

            ProgressData.AdditionalText = AudioHelper.GetConvertProgressAddtionalText(this._ExtractTask, this._IndexOfCurrentlyExtractingTrack);
            ProgressData.DriveText = dtask.drive.GetDescription(PluginMgr.Current.Language);
            // When the engine reports more than 30 s left, a local estimate is recalculated on
            // ticks 0, 3, 6 and so on, and counted down by one second on the ticks in between.
            // When the engine reports 0 but more than 1 s is still shown, the countdown continues;
            // in every other case the engine's value is shown directly.
            if (progress.TimeLeft > 30)
            {
                if (_TickCount % 3 == 0)
                {
                    ProgressData.SecondsLeft = AudioHelper.CalculateEstimateTimeRemaining(progress, this._ExtractTask.TrackCount, _TotalSectorCount, ref _SumOfSectorsPerSecond, ref _NumberOfSamplesTaken);
                    _TickCount = 0;
                }
                else
                {
                    if (ProgressData.SecondsLeft > 0)
                    { ProgressData.SecondsLeft -= 1; }
                }
            }
            else if (progress.TimeLeft == 0 && ProgressData.SecondsLeft > 1)
            {
                ProgressData.SecondsLeft -= 1;
            }
            else
            {
                ProgressData.SecondsLeft = progress.TimeLeft;
            }
            _TickCount++;
            // The state is set only when it differs, so repeated progress calls do not re-apply
            // ProgressBusy.
            if (this.TaskUIState != PelvaNia.Framework.TaskUIState.ProgressBusy)
            {
                this.TaskUIState = PelvaNia.Framework.TaskUIState.ProgressBusy;
            }

            if (this._CancelBurn==true)
            {
                ProgressData.Text = PelvaNia.Properties.Resources.RcsCanceling;
            }
            else
            {
                ProgressData.Text = PelvaNia.Properties.Resources.RcsConverting;
                // The resource is a format string filled with the one-based current track and the
                // queue size; a current index of 1 with five tracks gives 2 and 5.
                ProgressData.Text = string.Format(ProgressData.Text, this._IndexOfCurrentlyExtractingTrack + 1, this._ExtractTask.TrackCount);
            }

            
        }

        void _DiscTask_OnError(RCEngineLib.TaskErrorPx Error)
        {

            // ShowErrorInfo fills ErrorData first, then the state switches to show the error page.
            ShowErrorInfo(Error, this, this._DiscTask, Error);
            TaskUIState = PelvaNia.Framework.TaskUIState.Error;
           
        }

        void _DiscTask_OnComplete()
        {
            // Completion forces the bar to 100 even if the last progress call reported less.
            ProgressData.Percent = 100;

            //Update the UI
            this.CompleteData.ShowDone = true;
            CompleteData.Text = PelvaNia.Properties.Resources.RcsTaskCompleteSuccess;

            //Update the GUI
            this.CompleteData.ShowDiscLabeler = false;
            this.CompleteData.ShowMakeAnother = false;
            TaskUIState = PelvaNia.Framework.TaskUIState.Complete;

            // Only the counters are reset. The list and the disabled controls stay until the Done
            // command.
            _ClearPrivateVariables();
        }

        #endregion RCengine_methods

        #region Select Deselect All

        private void _SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            this.TrackList.SelectAll();
        }

        private void _DeselectAllButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting null clears every selection, which fires TrackList_SelectionChanged and
            // blanks ExtraInfo.
            this.TrackList.SelectedItem = null;
        }
        #endregion

        #region DisplayAlbum
        private void DisplayAlbumInfo(RCEngineLib.DrivePx drive)
        {
            // Everything is cleared first, so an invalid or non-audio disc leaves an empty list,
            // blank album fields, the insert-disc status and a disabled rip button.
            TrackList.Items.Clear();
            // Raised after clearing so that the placeholder bound to PostItContentCisibility
            // reappears while the list is empty.
            NotifyPropertyChanged("PostItContentCisibility");

            this._AlbumTitle = "";
            TitleText.Text = "";

            this._AlbumArtist = "";
            ArtistText.Text = "";

            ExtraInfo.Text = "";
            DriveStatus.Text = "";
            

            // The audio TOC is read. Only CDA, mixed-mode and enhanced-audio discs are accepted.
            RCEngineLib.DiscPx disc = drive.get_Disc(RCEngineLib.DiscInfoType.diAudioTocInfo);
            if ((disc.Valid == false) ||
                (
                    (disc.LogicalType != RCEngineLib.MediaLogicalType.mltDetectedCDA) &&
                    (disc.LogicalType != RCEngineLib.MediaLogicalType.mltDetectedMixedMode) &&
                    (disc.LogicalType != RCEngineLib.MediaLogicalType.mltDetectedEnhancedAudio)
                )
               )
            {
                DriveStatus.Text = Properties.Resources.Audio_Insert_AudioDisc;
                BurnBtn.IsEnabled = false;
                return;
            }

            //Set the Album Title
            if (string.IsNullOrEmpty(disc.title))
            {
                // The unknown-album string also becomes the album folder name and the album tag.
                this._AlbumTitle = PelvaNia.Properties.Resources.RcsUnknownAlbum;
            }
            else
            {
                this._AlbumTitle = disc.title;
            }

            TitleText.Text = this._AlbumTitle;

            //Set the Artist
            if (string.IsNullOrEmpty(disc.artist))
            {
                this._AlbumArtist = PelvaNia.Properties.Resources.RcsUnknownArtist;
            }
            else
            {
                this._AlbumArtist = disc.artist;
            }
            ArtistText.Text = this._AlbumArtist;
            
            //Populate the listview!
            RCEngineLib.TrackPx track;
            // Disc tracks are numbered from 1. Non-audio tracks, such as a data track on a
            // mixed-mode disc, are skipped, but each item keeps its disc number i, so the numbers
            // can have gaps.
            for (int i = 1; i <= disc.TrackCount; i++)
            {
                track = disc.get_Track(i);
                if (track.TrackType == RCEngineLib.TrackType.trkAudio)
                {
                    ConvertTrackInfoItem con = new ConvertTrackInfoItem(track, i);

                    TrackList.Items.Add(con);
                }
            }

            // All tracks start selected. This fires SelectionChanged, which shows the count and
            // total time.
            TrackList.SelectAll();
            NotifyPropertyChanged("PostItContentCisibility");
            // The destination display is refreshed because the artist and album may have changed
            // the subfolders.
            this.DestinationText.Text = this.SetupOutputPath(false);
            // The Busy check keeps the rip button disabled if a disc is read while a rip is
            // running.
            if (!this.Busy)
            {
                BurnBtn.IsEnabled = true; 
            }
        }

        public Visibility PostItContentCisibility
        {
            get
            {
                // The placeholder is visible only while the list has no items.
                if (TrackList.Items.Count <= 0)
                    return Visibility.Visible;
                else
                    return Visibility.Hidden;
            }
        }
        #endregion DisplayAlbum

        #region TaskUIMethods
        private void cmdBindingProgressCancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The flag is set first so that progress callbacks arriving before the cancel finishes
            // show the canceling text.
            _CancelBurn = true;
            this._DiscTask.cancel();
        }

        private void cmdBindingDone_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.TaskUIState = PelvaNia.Framework.TaskUIState.Normal;
            EnableControls();
        }

        private void cmdBindingErrorOk_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.TaskUIState = PelvaNia.Framework.TaskUIState.Normal;
            EnableControls();
        }

        private void cmdBindingErrorRetry_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Retry leaves the error page and runs the start path again. The controls are still
            // disabled from the failed run, and _BurnButton_Click disables them once more.
            this.TaskUIState = PelvaNia.Framework.TaskUIState.Normal;

            _BurnButton_Click(sender, e);
        }

        private void cmdBindingErrorCancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EnableControls();
            this.TaskUIState = PelvaNia.Framework.TaskUIState.Normal;
        }

        private void cmdBindingErrorExplain_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Help.LaunchHelp("RC_Online_Help.chm::/RC_main_recording_error.html");
        }
        #endregion TaskUIMethods

        #region Private_Methods
        /// <summary>
        /// Reads the queue entry at _IndexOfCurrentlyExtractingTrack, returning its path, encoder
        /// settings and track number and discarding the length and pause flag.
        /// </summary>
        private void _GetCurExtractingFileName(out string strPath, out RCEngineLib.EncoderType et, out RCEngineLib.EncoderQuality eq, out int iTrackNumber)
        {
            int length;
            bool fReplacePauseTracks;
            this._ExtractTask.GetTrack(this._IndexOfCurrentlyExtractingTrack, out strPath, out iTrackNumber, out et, out eq, out length, out fReplacePauseTracks);
        }

        private void _ClearPrivateVariables()
        {
            // Resets the estimate inputs and the current track index. It runs before queuing and
            // after completion.
            this._SumOfSectorsPerSecond = 0;
            this._NumberOfSamplesTaken = 0;
            this._TotalSectorCount = 0;
            this._TickCount = 0;
            this._IndexOfCurrentlyExtractingTrack = 0;
       }
        #endregion Private_Methods

        #region Error_methods
        public void ShowStartupError(RCEngineLib.ProjectResultType error, RcTaskUI taskUI, RCEngineLib.DiscTaskPx discTask)
        {
            // Maps a start result to error text and buttons. Lock, disconnect and data-connection
            // results set no text and return the screen to Normal; every other result shows the
            // Error page.
            taskUI.ErrorData.Reset();

            bool stayInCurrentDlg = true;


            switch (error)
            {
                case (RCEngineLib.ProjectResultType.prrErrorOpenDisc):
                    taskUI.ErrorData.Text = Properties.Resources.Convert_ErrorReadingDisc;
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.Ok;
                    break;

                case (RCEngineLib.ProjectResultType.prrBadInputNoTracks):
                    taskUI.ErrorData.Text = Properties.Resources.Convert_NoTracksSelected;
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.Ok;
                    break;

                case (RCEngineLib.ProjectResultType.prrErrorNotEnoughSpace):
                    // The space figure is the queued track lengths summed by GetKBsNeeded and
                    // formatted by FormatKB.
                    taskUI.ErrorData.Text = string.Format(Properties.Resources.ResourceManager.GetString("Convert_ErrorSpaceNeeded"), DiscTaskHelper.FormatKB(this.GetKBsNeeded()));
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.OkCancel;
                    break;

                case (RCEngineLib.ProjectResultType.prrErrorGoFaultBad):
                case (RCEngineLib.ProjectResultType.prrErrorWriteFaultBad):
                    taskUI.ErrorData.Text = Properties.Resources.Convert_BadTarget;
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.Ok;
                    break;

                case (RCEngineLib.ProjectResultType.prrErrorDriveBusy):
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.OkCancel;
                    taskUI.ErrorData.Text = DiscTaskHelper.CreateDriveBusyString(discTask);
                    break;

                case RCEngineLib.ProjectResultType.prrErrorDriveLocked:
                case RCEngineLib.ProjectResultType.prrErrorDriveDisconnected:
                case RCEngineLib.ProjectResultType.prrErrorWriterDataConnection:
                    stayInCurrentDlg = false;
                    break;

                case RCEngineLib.ProjectResultType.prrErrorReadingDeviceInformation:
                case RCEngineLib.ProjectResultType.prrErrorDriveInfoFault:
                    taskUI.ErrorData.Text = PelvaNia.Properties.Resources.RcsNoDriveDetected;
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.Ok;
                    break;

                case RCEngineLib.ProjectResultType.prrErrorDestinationFileInUse:
                    taskUI.ErrorData.Text = Properties.Resources.Convert_ErrorDestFileInUse;
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.Ok;
                    break;

                case RCEngineLib.ProjectResultType.prrErrorInvalidCommand:
                default:
                    // Any unlisted result shows the generic read-error text. Except for
                    // InvalidCommand, the result's enum name is appended after a blank line.
                    StringBuilder message = new StringBuilder();
                    message.Append(Properties.Resources.Convert_ErrorReadingDisc);
                    if (error != RCEngineLib.ProjectResultType.prrErrorInvalidCommand)
                    {
                        message.AppendLine();
                        message.AppendLine();
                        message.Append(PelvaNia.Properties.Resources.RcsErrorCode);
                        message.Append(error.ToString());
                    }
                    
                    taskUI.ErrorData.Text = message.ToString();
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.OkRetry;
                    break;
            }

            if (stayInCurrentDlg)
            {
                // Error state displays the ErrorData filled above, which was reset at the start so
                // that no text from an earlier error remains.
                taskUI.TaskUIState = PelvaNia.Framework.TaskUIState.Error;
            }
            else
            {
                taskUI.TaskUIState = PelvaNia.Framework.TaskUIState.Normal;
            }
        }

        public static void ShowErrorInfo
            (RCEngineLib.TaskErrorPx Error, RcTaskUI taskUI, RCEngineLib.DiscTaskPx discTask, RCEngineLib.TaskErrorPx taskError)
        {
            // Static, so it uses only the passed task UI and task. ErrorData is reset first so
            // that no earlier text or buttons carry over.
            taskUI.ErrorData.Reset();

            // A failure during the verify phase shows only the verify message and returns, leaving
            // the buttons as Reset left them.
            if (discTask.CurrentPhase == RCEngineLib.StartDiscTaskType.sdtVerify)
            {
                taskUI.ErrorData.Text = PelvaNia.Properties.Resources.RcsErrorVerify;
                
                return;
            }


            switch (Error.Error)
            {
                case RCEngineLib.ProjectResultType.prrErrorCouldNotCreateTemp:
                    // A temp-file failure shows the hard-disk write message, with sense details in
                    // the advanced text and the explain link enabled.
                    taskUI.ErrorData.Text = PelvaNia.Properties.Resources.RcsErrorWriteHDD;
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.OkRetry;
                    taskUI.ErrorData.ShowAdvanced = true;
                    taskUI.ErrorData.AdvancedText = DiscTaskHelper.GetSenseError(taskError);
                    taskUI.ErrorData.ShowExplain = true;
                    
                    break;
                default:
                    StringBuilder message = new StringBuilder();
                    message.Append(PelvaNia.Properties.Resources.RcsErrWriteErrorRetry);
                    // Cancelled and InvalidCommand errors omit the enum name. All other errors
                    // append it after a blank line.
                    if ((Error.Error != RCEngineLib.ProjectResultType.prrErrorInvalidCommand) &&
                        (Error.Error != RCEngineLib.ProjectResultType.prrErrorCanceled))
                    {
                        message.AppendLine();
                        message.AppendLine();
                        message.Append(Error.Error.ToString());
                    }
                    taskUI.ErrorData.Text = message.ToString();
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.OkRetry;
                    taskUI.ErrorData.ShowAdvanced = true;
                    taskUI.ErrorData.AdvancedText = DiscTaskHelper.GetSenseError(taskError);
                    taskUI.ErrorData.ShowExplain = true;
                    break;
            }
        }
        #endregion Error_methods

    }
}
