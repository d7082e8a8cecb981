/*
 * Drives a WPF screen that gathers audio files, folders, playlists and CD tracks into a playlist
 * task and burns them to an optical disc, together with an autorun entry and a launcher. Each add
 * runs on a BackgroundWorker while the UI thread pumps messages. Folders and files become task
 * items, and playlists are expanded into their audio files. CD track files are first ripped by a
 * separate extract task into a temporary folder, then added like ordinary files. The field
 * _CurDiskTask points at whichever engine task is running, and engine events move TaskUIState
 * through Progress, Complete, Error and Options; a busy counter shared by the file collection and
 * the add paths keeps the controls disabled until every begin is matched by an end.
 */
namespace RcAudio
{
    #region Using directives

    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.ComponentModel;

    using Valletra.RCPlugin.RcBurnSupport;
	using Valletra.RCPlugin.RcLabellerSupport;
    using Valletra.WPF.Windows;
    using Valletra.PluginFramework;

    using PelvaNia.Framework;

    using UTrace;

    #endregion

    public partial class JukeboxDiscTask : RcTaskUI
    {
        // Creating a Dependency Property, which enables the main window to save the value of this Task.
        public static DependencyProperty SupportedAllFileTypesList_Property = 
            DependencyProperty.Register("SupportedAllFileTypesList", typeof(string),
               typeof(JukeboxDiscTask));

        #region Project saving

        private const uint SAVEFILE_VERSION = 0x0002;

        private const uint SAVEFILE_STARTTAG = 0xffaaffaa;
        private const uint SAVEFILE_ENDTAG = 0xaaffaaff;

        #endregion

        #region Data

        // Data

        private string _DiscTypeInfo;

        /// <summary>
        /// Engine handle from RxBurnEngine; its new-media, no-media and reading events keep
        /// DiscTypeInfo in step with the drive selected in the combo box.
        /// </summary>
        private RCEngineLib.EnginePx _EnginePx;
        /// <summary>
        /// Burn task holding the disc layout. _FileItems wraps it for display, and ConfigureJob
        /// casts it to DiscTaskPx and RecordDiscTaskPx to set the drive and recording options.
        /// </summary>
        private RCEngineLib.PlaylistTaskPx _PlaylistTask;
        /// <summary>
        /// Ripping task for CD tracks. _AddToExtract queues tracks on it with _ExtractTaskTempDir
        /// as the output folder, and _CleanupExtractTask clears them again.
        /// </summary>
        private RCEngineLib.ExtractTrackTaskPx _ExtractTrackTask;
        /// <summary>
        /// The engine task now running. ConfigureJob points it at the burn task, _AddFilteredFiles
        /// points it at the extract task, and _CleanupExtractTask sets it to null. The progress
        /// Cancel command calls cancel() on whichever task it holds.
        /// </summary>
        private RCEngineLib.DiscTaskPx _CurDiskTask;

        /// <summary>
        /// Display wrapper over the burn task's items. Its busy begin and end events feed
        /// ContainerBusy, and its size changes feed the footer.
        /// </summary>
        private FileInfoItems _FileItems;
        private CollectionViewSource _FileItemsView;

        /// <summary>
        /// Set by the progress Cancel command so that later progress events show only the
        /// cancelling text. ConfigureJob and the cancelled, file-error and cleanup handlers reset
        /// it.
        /// </summary>
        private bool _CancelBurn = false;
        /// <summary>
        /// Zero-based index of the track being ripped, taken from OnExtractTrackStart; the progress
        /// text shows it plus one.
        /// </summary>
        private int _CurExtractTrack = 0;
        /// <summary>
        /// Output paths of the tracks queued in the current rip, in queue order. They are handed to
        /// _AddFiles when ripping completes, and _CleanupExtractTask clears the list.
        /// </summary>
        private List<string> _ExtractedFiles;
        /// <summary>
        /// Number of ContainerBusy(true) calls not yet matched by a false. It is changed only
        /// through Interlocked, so begin and end events raised on other threads still count
        /// correctly.
        /// </summary>
        private long _ContainerBusyCount = 0;
        private bool _LabellerInstalled = false;
        private DriveList _DriveList;
        /// <summary>
        /// Folder that receives ripped tracks, normally a JukeboxTask folder under the user temp
        /// path. If that folder cannot be created, the temp path itself is used, and
        /// _DeleteExtractedFiles removes the folder only while it still has the default value.
        /// </summary>
        private string _ExtractTaskTempDir;
        /// <summary>
        /// Ripped tracks in use by the list, each with a reference count. The count rises when the
        /// same track is added again and falls when an entry is removed; while the list holds
        /// items, UnableToSaveProject stays true.
        /// </summary>
        private List<ExtractedTrackItem> _ExtractedItems;
        /// <summary>
        /// When true, _AddFiles ends with the error report and control re-enable of _PostAddItems.
        /// A caller sets it false to defer that step, and _AddFiles sets it back to true either
        /// way.
        /// </summary>
        private bool _PostAddCheckFiles = false;
        /// <summary>
        /// Number of inputs in the current add. _PostAddItems uses it to choose between a single
        /// message box and the error list, and _HandlePlaylists adds one when a playlist yields
        /// files.
        /// </summary>
        private int _NumFilesAdding = 0;
        private List<string> _SupportedMusicFileTypesList;
        private List<string> _SupportedPlaylistFileTypesList;
        private List<string> _SupportedAllAudioFileTypesList;

        // Progress tracking
        private int _SumOfSectorsPerSecond = 0;
        /// <summary>
        /// Running totals passed by reference to AudioHelper.CalculateEstimateTimeRemaining while
        /// ripping. ClearConvertVars resets them together with _TotalSectorCount and _TickCount.
        /// </summary>
        private int _NumberOfSamplesTaken = 0;
        /// <summary>
        /// Sum of the sector lengths of every track queued for ripping, added up in
        /// _AddFilteredFiles and used by the remaining-time estimate.
        /// </summary>
        private int _TotalSectorCount = 0;
        /// <summary>
        /// Counts rip progress events so that the remaining-time estimate is recalculated only on
        /// every third one.
        /// </summary>
        private int _TickCount = 0;

        /// <summary>
        /// Temporary path of the generated autorun file. _CreateAutorunTempFile sets it, and the
        /// path is deleted after the burn finishes or fails.
        /// </summary>
        private string m_strAutorunFilePath;

        /// <summary>
        /// Files that failed to add or check, each with an error code and text. _CheckFileListDlg
        /// reports them, and most add and burn paths clear the list first.
        /// </summary>
        private FileListItems _FilesInError;

        private delegate void ContainerSizeSectorsChangedDelegate();
        private delegate void EnableControlsDelegate();

#endregion

#region Constructor

        /// <summary>
        /// Creates the engine tasks the screen works on and joins their events, the file list and
        /// QuickFind to the handlers below.
        /// </summary>
        public JukeboxDiscTask()
        {
            InitializeComponent();

            _EnginePx = RxBurnEngine.GetEngine();
            _EnginePx.OnNewMedia += _EnginePx_OnNewMedia;
            _EnginePx.OnNoMedia += _EnginePx_OnNoMedia;
            _EnginePx.OnReading += _EnginePx_OnReading;
            AudioHelper.UseWMADRMDll(_EnginePx);

            _PlaylistTask = new RCEngineLib.PlaylistTaskPxClass();
            _PlaylistTask.OnStart += discTask_OnStart;
            _PlaylistTask.OnCheckMedia += discTask_OnCheckMedia;
            _PlaylistTask.OnInsertMedia += discTask_OnInsertMedia;
            _PlaylistTask.OnProgress += discTask_OnProgress;
            _PlaylistTask.OnPreEnd += discTask_OnPreEnd;
            _PlaylistTask.OnComplete += discTask_OnComplete;
            _PlaylistTask.OnError += discTask_OnError;
            _PlaylistTask.OnCancelled += discTask_OnCancelled;
            _PlaylistTask.OnEnd += discTask_OnEnd;
            _PlaylistTask.OnFileCheckStart += audioTask_OnFileCheckStart;
            _PlaylistTask.OnFileCheckProgress += audioTask_OnFileCheckProgress;
            _PlaylistTask.OnFileError += audioTask_OnFileError;
            _PlaylistTask.OnFileCheckEnd += audioTask_OnFileCheckEnd;

            _ExtractTrackTask = new RCEngineLib.ExtractTrackTaskPxClass();
            _ExtractTrackTask.OnStart += extractDiscTask_OnStart;
            _ExtractTrackTask.OnCheckMedia += extractDiscTask_OnCheckMedia;
            _ExtractTrackTask.OnProgress += extractDiscTask_OnProgress;
            _ExtractTrackTask.OnPreEnd += extractDiscTask_OnPreEnd;
            _ExtractTrackTask.OnComplete += extractDiscTask_OnComplete;
            _ExtractTrackTask.OnError += extractDiscTask_OnError;
            _ExtractTrackTask.OnCancelled += extractDiscTask_OnCancelled;
            _ExtractTrackTask.OnEnd += extractDiscTask_OnEnd;
            _ExtractTrackTask.OnExtractTrackStart += _ExtractTrackTask_OnExtractTrackStart;
            _ExtractTrackTask.OnFileReplace += _ExtractTrackTask_OnFileReplace;

            // The file collection is built on the burn task, so the list display and the task
            // items share one source. The view wraps DisplayedFiles for the list control.
            _FileItems = new FileInfoItems(_PlaylistTask);
            _FileItems.OnContainerBusyBegin += _FileItems_OnContainerBusyBegin;
            _FileItems.OnContainerBusyEnd += _FileItems_OnContainerBusyEnd;
            _FileItems.ContainerSizeKBChanged += _FileItems_ContainerSizeKBChanged;
            _FileItemsView = new CollectionViewSource();
            _FileItemsView.Source = _FileItems.DisplayedFiles;
            FileBurnList.ItemsSource = _FileItemsView.View;

            _ExtractedFiles = new List<string>();
            _ExtractedItems = new List<ExtractedTrackItem>();
            _FilesInError = new FileListItems();
            // Ripped tracks go to a dedicated temp subfolder so that _DeleteExtractedFiles can
            // remove the whole folder afterwards.
            _ExtractTaskTempDir = Path.Combine(Path.GetTempPath(), "JukeboxTask");
            // Normal adds end with the error report; the file-open handlers turn this off before
            // each add.
            _PostAddCheckFiles = true;

            _SupportedMusicFileTypesList = EncodersDecoders.GetSearchFilterList(EncodersDecoders.DecoderList);
            _SupportedPlaylistFileTypesList = EncodersDecoders.GetSearchFilterList(EncodersDecoders.PlaylistList);
            _SupportedAllAudioFileTypesList = EncodersDecoders.GetSearchFilterList(EncodersDecoders.AllAudioList);
            // The comma list of every audio type is stored in the dependency property, and
            // _CheckFileListDlg uses it to fill in the error texts.
            SupportedAllFileTypesList = EncodersDecoders.GetCommaDelimitedList(EncodersDecoders.GetList(EncodersDecoders.AllAudioList));

            Service labeller = PluginMgr.Current.ServiceList["RcLabeller"];
            DiscLabeller discLabeller = (labeller != null) ? labeller.GetService(typeof(DiscLabeller)) as DiscLabeller : null;
            // The disc labeller button on the completion page is offered only when the RcLabeller
            // service exists and reports itself installed.
            _LabellerInstalled = (discLabeller != null) && discLabeller.IsInstalled;

            _DriveList = new DriveList();
            DriveCombobox.ItemsSource = _DriveList;
            DriveCombobox.DisplayMemberPath = "Description";
            DriveCombobox.IsSynchronizedWithCurrentItem = true;
            DriveCombobox.SelectionChanged += DriveCombobox_SelectionChanged;
            BitBudgetFooter.ProjectType = BitBudgetFooterControl.ProjectTypes.BBBC_Jukebox;
            BitBudgetFooter.SetDriveList(_DriveList);

            QFToggle.Visibility = MyPlugin.ShowQuickFind ? Visibility.Visible : Visibility.Collapsed;
            QFToggle.Click += QFToggle_Click;
            QuickFindCtrl.TaskUI = this;
            QuickFindCtrl.OnQuickFindAdding += _QuickFindAddEvent;
            QuickFindCtrl.OnQuickFindInsertAudioCD += _QuickFindInsertAudioCD;

            MainUIGrid.SizeChanged += MainUIGrid_SizeChanged;
            FileBurnList.DragOver += FileBurnList_DragOver;
            FileBurnList.Drop += FileBurnList_Drop;
            FileBurnList.KeyDown += FileBurnList_KeyDown;
            FileBurnList.SelectionChanged += FileBurnList_SelectionChanged;

            // Starts with Remove and the move buttons disabled, since nothing is selected, and the
            // disc status filled in for the first selected drive.
            UpdateDelUpDwnBtns();
            UpdateDiscTypeInfo();
        }

#endregion

#region Destructor

        // Destructor
        ~JukeboxDiscTask()
        {
            // On finalization, releases the reference counts of ripped tracks and tries to delete
            // the temporary rip folder.
            _DeleteExtractedFiles();
        }

#endregion

#region WPF methods

        private void MainUIGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the table region as wide as the grid, then applies the column limits for the
            // new width at once.
            MainTableRegion.Width = MainUIGrid.ActualWidth;
            MainTableRegion_SizeChanged(sender, e);
        }

        private void MainTableRegion_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The first column may take whatever is left after the middle column and the minimum
            // of the last one. With a region of 800, a middle column of 200 and a last-column
            // minimum of 150, its MaxWidth becomes 450.
            MainTableRegionColumn0.MaxWidth = Math.Min(MainTableRegion.ActualWidth, MainTableRegion.Width) - MainTableRegionColumn1.ActualWidth - MainTableRegionColumn2.MinWidth;
            // Need to set actual width too in case it is bigger than the max otherwise
            if (MainTableRegionColumn0.ActualWidth > MainTableRegionColumn0.MaxWidth)
            {
                MainTableRegionColumn0.Width = new GridLength(MainTableRegionColumn0.MaxWidth);
            }
        }

        /// <summary>
        /// Native time calls used by _AddFolderToPlaylistTask to stamp folders added below the root
        /// with the current local time.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern bool GetSystemTimeAsFileTime(
            out System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern bool FileTimeToLocalFileTime(
            [System.Runtime.InteropServices.In] 
          ref System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime,
            out System.Runtime.InteropServices.ComTypes.FILETIME lpLocalFileTime);

        /// <summary>
        /// Shows or hides QuickFind. When checked, the file list and the empty-list note move to
        /// the right column beside the splitter and lose their left margin. When cleared, both span
        /// all three columns again and the left margin copies the right one.
        /// </summary>
        private void QFToggle_Click(object sender, RoutedEventArgs e)
        {
            Thickness margin = FileBurnList.Margin;
            if (QFToggle.IsChecked == true)
            {
                margin.Left = 0;

                QuickFindCtrl.Visibility = Visibility.Visible;
                QFSplitter.SetValue(Grid.RowSpanProperty, 2);
                QFSplitter.Visibility = Visibility.Visible;
                FileBurnList.SetValue(Grid.ColumnProperty, 2);
                FileBurnList.SetValue(Grid.ColumnSpanProperty, 1);
                FileBurnList.Margin = margin;

                // Compensate for removal of FileBurnList from 'column 2' by keeping the X AC burn dialog in column 2
                PostItContent.SetValue(Grid.ColumnProperty, 2);
                PostItContent.SetValue(Grid.ColumnSpanProperty, 1);
            }
            else
            {
                margin.Left = margin.Right;

                QuickFindCtrl.Visibility = Visibility.Collapsed;
                QFSplitter.SetValue(Grid.RowSpanProperty, 1);
                QFSplitter.Visibility = Visibility.Hidden;
                FileBurnList.SetValue(Grid.ColumnSpanProperty, 3);
                FileBurnList.SetValue(Grid.ColumnProperty, 0);
                FileBurnList.Margin = margin;

                // Compensate for removal of filelist from back
                PostItContent.SetValue(Grid.ColumnSpanProperty, 3);
                PostItContent.SetValue(Grid.ColumnProperty, 0);
            }
        }

        void FileBurnList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            UpdateDelUpDwnBtns();
        }

        private void DriveCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDiscTypeInfo();
        }

#endregion

#region Engine event handlers

        private void _EnginePx_OnReading(RCEngineLib.DrivePx drive)
        {
            // Shows the reading text only when the event concerns the drive selected in the combo
            // box; events for other drives are ignored.
            if (_DriveList != null && _DriveList.GetSelectedDrive() != null &&
           (drive.index == (_DriveList.GetSelectedDrive()).index))
            {
                DiscTypeInfo = PelvaNia.Properties.Resources.RcsReadingDisc;
            }
        }

        private void _EnginePx_OnNewMedia(RCEngineLib.DrivePx drive)
        {
            UpdateDiscTypeInfo(drive);
        }

        void _EnginePx_OnNoMedia(RCEngineLib.DrivePx drive)
        {
            UpdateDiscTypeInfo(drive);
        }

        void UpdateDiscTypeInfo()
        {
            // Initial state of binding will have no dest to update since content is not yet loaded. Rely on Content_Loaded to set when ready.
            if (_DriveList != null)
            {
                UpdateDiscTypeInfo(_DriveList.GetSelectedDrive());
            }
        }

        /// <summary>
        /// Events for other drives are ignored. For the selected drive, the available disc is read
        /// and turned into text, with the insert-disc prompt as fallback. With no selected drive,
        /// the text is cleared. The parameterless overload passes the selected drive itself, so it
        /// always matches.
        /// </summary>
        void UpdateDiscTypeInfo( RCEngineLib.DrivePx drive )
        {
            if (_DriveList != null && _DriveList.GetSelectedDrive() != null)
            {
                if (drive.index == (_DriveList.GetSelectedDrive()).index)
                {
                    RCEngineLib.DiscPx disc = (_DriveList.GetSelectedDrive()).get_Disc(RCEngineLib.DiscInfoType.DiscInfoTypeAvailable);
                    DiscTypeInfo = DiscTaskHelper.GetDiscTypeString(disc, PelvaNia.Properties.Resources.RcsPleaseInsertDisc);
                }
            }
            else
            {
                DiscTypeInfo = String.Empty;
            }
            base.NotifyPropertyChanged("DiscTypeInfo");
        }

        #endregion

        #region Get/Set Properties

        /// <summary>
        /// Text describing the disc in the selected drive; setting it raises a change notice so the
        /// binding refreshes.
        /// </summary>
        public string DiscTypeInfo
        {
            get
            {
                return _DiscTypeInfo;
            }
            set
            {
                _DiscTypeInfo = value;
                base.NotifyPropertyChanged("DiscTypeInfo");
            }
        }

        /// <summary>
        /// CLR wrapper over the registered dependency property, so the main window can save the
        /// value along with the task.
        /// </summary>
        public string SupportedAllFileTypesList
        {
            get { return (string)GetValue(SupportedAllFileTypesList_Property); }
            set { SetValue(SupportedAllFileTypesList_Property, value); }
        }
        #endregion
#region Binding Handlers

        // Binding handlers
        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Handled tells the caller whether the help page could be launched.
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Valletra.WPF.Utils.Help.LaunchHelp("Jukebox_disc.chm::/rc_jukebox_intro.html");
            }
        }

        private void cmdBindingTutorial_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Valletra.WPF.Utils.Help.LaunchTutorial("Jukebox_disc.htm");
            }
        }

        /// <summary>
        /// Saves to the current project file and asks for a name only when none is set. A blank
        /// answer leaves the project unsaved and is reported back through FileArgs.Cancelled. While
        /// ripped tracks are in the list, saving is refused with a message.
        /// </summary>
        private void cmdBindingFileSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            if (UnableToSaveProject == false)
            {
                bool cancelled = false;
                if (String.IsNullOrEmpty(ProjectFileName))
                {
                    ProjectFileName = AudioHelper.PromptForProjectSaveFileName(TaskInfo.DisplayName);
                    if (String.IsNullOrEmpty(ProjectFileName))
                    {
                        cancelled = true;
                    }
                }

                if (!cancelled)
                {
                    SaveProjectFile();
                }

                if (e.Parameter != null && e.Parameter is FileArgs)
                {
                    (e.Parameter as FileArgs).Cancelled = cancelled;
                }
            }
            else
            {
                MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsStagedFiles, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void cmdBindingFileSaveAs_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            if (UnableToSaveProject == false)
            {
                bool cancelled = false;
                // Save As always asks for a name. With a name, the project is saved there and the
                // name kept; with a blank answer nothing changes and Cancelled is reported.
                string fileName = AudioHelper.PromptForProjectSaveFileName(TaskInfo.DisplayName);
                if (!String.IsNullOrEmpty(fileName))
                {
                    ProjectFileName = fileName;
                    SaveProjectFile();
                }
                else
                {
                    cancelled = true;
                }

                if (e.Parameter != null && e.Parameter is FileArgs)
                {
                    (e.Parameter as FileArgs).Cancelled = cancelled;
                }
            }
            else
            {
                MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsStagedFiles, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void cmdBindingFileNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            // Ignored while busy; unsaved changes need a Yes before the list is cleared.
            if (Busy == true) return;

            if (ProjectModified == true)
            {
                if (PluginMgr.Current.ShowMessageBox(this, PelvaNia.Properties.Resources.RcsCancelConfirm, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    ConfigureNewProject();
                }
            }
            else
            {
                ConfigureNewProject();
            }
        }

        private void cmdBindingFileOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            if (Busy == true) return;
            // Busy and the container busy count are raised for the whole load and lowered at the
            // end, even when the project info is not valid.
            Busy = true;
            ContainerBusy(true);

            _FilesInError.Clear();
            ProjectFileInfo pfi = new ProjectFileInfo();

            if (e.Parameter != null && e.Parameter is ProjectFileInfo)
            {
                pfi = e.Parameter as ProjectFileInfo;
            }

            if (pfi != null && pfi.Valid)
            {
                JukeboxProjectInfo jpi = pfi.GetDataObject<JukeboxProjectInfo>();
                if (jpi != null && jpi.Valid)
                {
                    // The list is reset first, then each saved entry is added on its own: the
                    // source path is the file, and the folder of its saved media path is passed as
                    // the place in the disc layout.
                    ConfigureNewProject();
                    DisableControls();
                    ProjectFileName = pfi.FileName;
                    foreach (object item in jpi.Files.Items)
                    {
                        JukeboxSaveFileInfo sfi = item as JukeboxSaveFileInfo;
                        if (sfi == null) continue;
                        string[] fileArray = new string[1];
                        fileArray[0] = sfi.SourcePath;

                        // Suppresses the report after each add. _AddFiles sets the flag back to
                        // true after every call, so it has to be cleared again before each entry.
                        _PostAddCheckFiles = false;
                        _AddFiles(Path.GetDirectoryName(sfi.MediaPath), fileArray, false);
                    }
                    // Must be set after Add Files
                    ProjectModified = false;
                    // Passing 2 selects the error-list form instead of a single message box, so
                    // failures from every entry are shown together as information.
                    _CheckFileListDlg(2, false);
                    _PostAddCheckFiles = true;
                    UpdateDelUpDwnBtns();
                }
                else
                {
                    // A project file that is valid but holds no Jukebox data reports a load error
                    // and forgets the file name.
                    PluginMgr.Current.ShowMessageBox(this, string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsProjectLoadError"), ProjectFileName), MessageBoxButton.OK, MessageBoxImage.Error);
                    ProjectFileName = String.Empty;
                }
            }
            Busy = false;
            ContainerBusy(false);
        }

        private void cmdBindingFileOpenLegacy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            if (Busy == true) return;
            Busy = true;
            ContainerBusy(true);
            LegacyProjectFileInfo pfi = null;
            if (e.Parameter != null && e.Parameter is LegacyProjectFileInfo)
            {
                pfi = e.Parameter as LegacyProjectFileInfo;
            }

            _FilesInError.Clear();

            if (pfi != null && pfi.Valid)
            {
                // Reads older binary projects: a fixed-size header is skipped, then a tag and a
                // version are read, and only versions above 1 are loaded.
                BinaryReader br = new BinaryReader(File.OpenRead(pfi.FileName));

                // Skip over project file header
                br.ReadBytes(LegacyProjectFileInfo.FileHeaderSize);

                // Read start tag
                UInt32 tag = br.ReadUInt32();

                // Read version number
                UInt32 version = br.ReadUInt32();

                if (version > 1)
                {
                    ConfigureNewProject();

                    // The body is a count followed by that many pairs of strings, first the source
                    // file and then the path it had on the disc; the folder of the second string
                    // is passed as the media path.
                    UInt32 fileCount = br.ReadUInt32();
                    for (UInt32 i = 0; i < fileCount; i++)
                    {
                        string filename = LegacyProjectFileInfo.ReadString(ref br);
                        string source = LegacyProjectFileInfo.ReadString(ref br);

                        string[] fileArray = new string[1];
                        fileArray[0] = filename;

                        _PostAddCheckFiles = false;
                        _AddFiles(Path.GetDirectoryName(source), fileArray, false);
                    }

                    // Must be set after Add Files
                    ProjectModified = false;
                    _CheckFileListDlg(2, false);
                    _PostAddCheckFiles = true;
                    UpdateDelUpDwnBtns();
                }

                br.Close();
            }
            Busy = false;
            ContainerBusy(false);
        }

        private void cmdBindingActivate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            // Activating the task moves focus to the Add Music button.
            CommonBtn__Add_Music_.Focus();
        }

#endregion // Binding handlers

#region Handlers

        void _FileItems_OnContainerBusyBegin()
        {
            ContainerBusy(true);
        }

        void _FileItems_OnContainerBusyEnd()
        {
            ContainerBusy(false);
        }

        /// <summary>
        /// Counts nested busy periods. Each true disables the controls at once, and the controls
        /// come back only when matching falses bring the count to zero. For example, two begins and
        /// one end leave the count at 1 and the controls disabled.
        /// </summary>
        private void ContainerBusy(bool busy)
        {
            if (busy == true)
            {
                Interlocked.Increment(ref _ContainerBusyCount);
                DisableControls();
            }
            else if (Interlocked.Decrement(ref _ContainerBusyCount) == 0)
            {
                EnableControls();
            }
        }

        private void EnableControls()
        {
            // If not running on the same thread that created the Dispatcher, then invoke a handler for a delegate that contains the calling method name.
            // Code that modifies a UI control must call Invoke() or BeginInvoke() on the Dispatcher.
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                EnableControlsDelegate del = new EnableControlsDelegate(_EnableControls);
                // Dispatcher.Invoke is synchronous, so a worker thread that calls this waits until
                // the controls have been updated.
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, del);
                return;
            }

            _EnableControls();
        }

        /// <summary>
        /// Re-enables the editing controls and clears Busy. Remove and the move buttons are not
        /// switched on directly; they are left to UpdateDelUpDwnBtns, which applies the selection
        /// rules.
        /// </summary>
        private void _EnableControls()
        {
            FileBurnList.AllowDrop = true;
            FileBurnList.IsEnabled = true;
            DriveCombobox.IsEnabled = true;
            UnlockPaths();
            EjectButton.IsEnabled = true;
            BitBudgetFooter.IsEnabled = true;
            AddButton.IsEnabled = true;
            CommonBtn__Add_Music_.IsEnabled = true;
            CommonBtn__Add_Folder_.IsEnabled = true;            
            CommonBtn__Options_.IsEnabled = true;
            QFToggle.IsEnabled = true;
            QuickFindCtrl.IsEnabled = true;
            // The following must be explicity enabled in the event that the
            // controls are disabled while this task has its own OnActivate
            // event queued in the thread. When the queued OnActivate is
            // called it will disable the controls AFTER this method enabled
            // them - resulting in the disabled controls. To work around this
            // the following is explicitly enabled in the method.
            QuickFindCtrl._AddFromLibrary.IsEnabled = true;
            SaveAsPlaylist.IsEnabled = true;
            BurnButton.IsEnabled = true;
            UpdateDelUpDwnBtns();
            Busy = false;
        }

        private void DisableControls()
        {
            // If not running on the same thread that created the Dispatcher, then invoke a handler for a delegate that contains the calling method name.
            // Code that modifies a UI control must call Invoke() or BeginInvoke() on the Dispatcher.
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                EnableControlsDelegate del = new EnableControlsDelegate(_DisableControls);
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, del);
                return;
            }

            _DisableControls();
        }

        private void _DisableControls()
        {
            FileBurnList.AllowDrop = false;
            // Clears the selection before disabling the list. Remove and both move buttons are
            // switched off as well, and Busy is set.
            FileBurnList.SelectedIndex = -1;
            FileBurnList.IsEnabled = false;
            DriveCombobox.IsEnabled = false;
            BitBudgetFooter.IsEnabled = false;
            AddButton.IsEnabled = false;
            CommonBtn__Add_Music_.IsEnabled = false;
            CommonBtn__Add_Folder_.IsEnabled = false;
            CommonBtn__Remove_.IsEnabled = false;
            CommonBtn__MoveUp_.IsEnabled = false;
            CommonBtn__MoveDown_.IsEnabled = false;
            CommonBtn__Options_.IsEnabled = false;
            QFToggle.IsEnabled = false;
            QuickFindCtrl.IsEnabled = false;
            // The following must be explicity disabled in the event that the
            // controls are enabled while this task has its own OnActivate
            // event queued in the thread. When the queued OnActivate is
            // called it will enable the controls AFTER this method disabled
            // them - resulting in the disabled controls. To work around this
            // the following is explicitly disabled in the method.
            QuickFindCtrl._AddFromLibrary.IsEnabled = false;
            EjectButton.IsEnabled = false;
            SaveAsPlaylist.IsEnabled = false;
            BurnButton.IsEnabled = false;
            Busy = true;
        }

        void _FileItems_ContainerSizeKBChanged(object sender, ContainerSizeKBChangedEventArgs e)
        {
            UTrace.TraceOut.Info("--Entering _FileItems_ContainerSizeKBChanged()");
            // Size changes may be raised from the add workers, so the footer update is run on the
            // UI thread synchronously.
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                ContainerSizeSectorsChangedDelegate del = new ContainerSizeSectorsChangedDelegate(__FileItems_ContainerSizeKBChanged);
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, del);
            }
            else
            {
                __FileItems_ContainerSizeKBChanged();
            }
            UTrace.TraceOut.Info("--Leaving _FileItems_ContainerSizeKBChanged()");
        }

        private void __FileItems_ContainerSizeKBChanged()
        {
            int numfolders;
            int numitems;
            int numdeleted;

            // The footer gets the task's KB size only when the container holds at least one folder
            // or item; with none it is set to 0.
            _PlaylistTask.fileContainer.GetCounts(out numfolders, out numitems, out numdeleted);

            if(numfolders + numitems != 0)
            {
                BitBudgetFooter.ProjectUsedKB = _PlaylistTask.TaskKBSize;
            }
            else
            {
                BitBudgetFooter.ProjectUsedKB = 0;
            }
        }

        private void CmdBindingProgressCancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Cancels whichever engine task _CurDiskTask holds. The flag makes later progress
            // events show the cancelling text until the engine reports the cancel.
            _CurDiskTask.cancel();
            _CancelBurn = true;
        }

        private void CmdBindingDone_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Returns to the options page after a finished burn: the autorun temp file is deleted,
            // and the task and the controls are released.
            _DeleteAutorunTempFile();
            TaskUIState = TaskUIState.Options;
            AudioHelper.UnlockTask(this);
            EnableControls();
        }

        private void CmdBindingMakeAnother_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only switches the page; the controls stay as they are.
            TaskUIState = TaskUIState.Options;
        }

        private void CmdBindingDiscLabeler_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Service labellerService = PluginMgr.Current.ServiceList["RcLabeller"];
            if (labellerService != null)
            {
                DiscLabeller discLabellerService = labellerService.GetService(typeof(DiscLabeller)) as DiscLabeller;
                if (discLabellerService != null && discLabellerService.IsInstalled)
                {
                    int files; int folders; int kbyte;
                    // The labeller gets a default title, the current time as description, and
                    // three values from GetCounts: folders, then files, then the third value,
                    // which is sent as the disc size.
                    _PlaylistTask.fileContainer.GetCounts(out folders, out files, out kbyte);

                    // Prepare data to be sent to the labeler plugin
                    discLabellerService.DiscTitle = RcAudio.Properties.Resources.Jukebox_DefaultDiscTitle;
                    discLabellerService.Description = DateTime.Now.ToString();
                    discLabellerService.DiscSize = kbyte;
                    discLabellerService.FolderCount = folders;
                    discLabellerService.FileCount = files;
                    discLabellerService.RunData();
                }
            }
        }

        private void CmdBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void CmdBindingErrorOk_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // OK and Cancel on the error page undo the same things. The extra disc files are
            // dropped from the task, the autorun temp file is deleted, and the task and controls
            // are released.
            _DeleteExtraFiles();
            _DeleteAutorunTempFile();
            TaskUIState = TaskUIState.Options;
            AudioHelper.UnlockTask(this);
            EnableControls();
        }

        private void CmdBindingErrorCancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _DeleteExtraFiles();
            _DeleteAutorunTempFile();
            TaskUIState = TaskUIState.Options;
            AudioHelper.UnlockTask(this);
            EnableControls();
        }

        private void CmdBindingErrorRetry_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Retry runs the whole start sequence again, including ConfigureJob and the appendable
            // warning.
            StartBurn();
        }

        private void cmdBindingErrorExplain_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Valletra.WPF.Utils.Help.LaunchHelp("RC_Online_Help.chm::/RC_main_recording_error.html");
        }
#endregion //Handlers

#region Burn

        private void Burn_Click(object sender, RoutedEventArgs e)
        {
            // A selected drive is required before anything is locked or configured.
            if (_DriveList.GetSelectedDrive() == null)
            {
                MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsNoDriveDetected, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            StartBurn();
        }

		private void StartBurn()
		{
			// The UI is locked only while the job is set up and started. Start returns, and the
			// burn then goes on through the engine's events.
			PluginMgr.Current.LockUI(true);
			StartBurnCore();
			PluginMgr.Current.LockUI(false);
		}

		private void StartBurnCore()
		{
            DisableControls();
            // Must run before the lock check below, because it points _CurDiskTask at the burn
            // task and sets its drive. After a rip, the field may still hold the extract task or
            // null.
            ConfigureJob();

            // An empty list stops here with an error, and the controls are enabled again.
            if (FileBurnList.Items.Count == 0)
            {
                String str = PelvaNia.Properties.Resources.RcsErrorNoFilesToBurn;
                PluginMgr.Current.ShowMessageBox(this, str, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                EnableControls();
                return;
            }

            // A named project with changes is saved before burning.
            if(ProjectModified == true && !String.IsNullOrEmpty(ProjectFileName))
            {
                SaveProjectFile();
            }

            if (RcAudio.Properties.Settings.Default.WarnDiscsNotAppendable == true)
            {
                string str = RcAudio.Properties.Resources.Audio_WarnNotAppendable;
                string strApp = PelvaNia.Properties.Resources.RcsContinue;

                str += System.Environment.NewLine;
                str += System.Environment.NewLine;
                str += strApp;

                bool dontShowDlgAgain = false;
                MessageBoxResult messageBoxResult = PluginMgr.Current.ShowMessageBox(this,
                    str,
                    MessageBoxButton.YesNo, 
                    MessageBoxImage.Question, 
                    out dontShowDlgAgain);
                
                // Ticking the "don't show again" box turns the not-appendable warning off in saved
                // settings, even when the answer is No.
                if (dontShowDlgAgain == true)
                {
                    RcAudio.Properties.Settings.Default.WarnDiscsNotAppendable = false;
                    RcAudio.Properties.Settings.Default.Save();
                }
                
                if (messageBoxResult == MessageBoxResult.No)
                {
                    EnableControls();
                    return;
                }
            }

            // If the drive cannot be locked for this task, the burn is abandoned and the controls
            // come back.
            if (CommonBurnDlg.TryLockPath(_CurDiskTask.drive, this) == false)
            {
                EnableControls();
                return;
            }

            Busy = true;
            _FilesInError.Clear();
            // The autorun file, playlist name and Launch.exe are added just before starting. The
            // cancelled, complete and error-page handlers remove them again with
            // _DeleteExtraFiles.
            _CreateExtraFiles();

            RCEngineLib.ProjectResultType pRes = _CurDiskTask.Start(RCEngineLib.StartDiscTaskType.StartDiscTask_OneStep);
            // A cancelled start counts as normal here. Any other failed result enables the
            // controls, shows the error page and unlocks the task.
            if (pRes != RCEngineLib.ProjectResultType.ProjectResultType_Success &&
                pRes != RCEngineLib.ProjectResultType.ProjectResultType_Cancelled)
            {
                EnableControls();

                AudioHelper.ShowError(pRes, this, TaskUIState.Error, _PlaylistTask, null);
                AudioHelper.UnlockTask(this);
            }
        }

#region PlaylistTask handlers

        /* ****************************************************************************
         * discTask_OnCancelled
         * **************************************************************************** */
        void discTask_OnCancelled()
        {
            // Clears the cancel flag and the extra disc files, then returns to options with the
            // task unlocked and the controls enabled.
            _CancelBurn = false;
            _DeleteExtraFiles();
            TaskUIState = TaskUIState.Options;
            AudioHelper.UnlockTask(this);
            EnableControls();
        }

        /* ****************************************************************************
         * discTask_OnCheckMedia
         * **************************************************************************** */
        void discTask_OnCheckMedia(RCEngineLib.DrivePx drive, out bool cancel)
        {
            // Accepts whatever media the engine found.
            cancel = false;
        }

        /* ****************************************************************************
         * discTask_OnComplete
         * **************************************************************************** */
        void discTask_OnComplete()
        {
            // The completion page offers Done and, when the labeller is installed, the disc
            // labeller; Make Another and Save are hidden.
            CompleteData.ShowDone = true;
            CompleteData.ShowDiscLabeler = _LabellerInstalled;
            CompleteData.ShowMakeAnother = false;
			CompleteData.ShowSave = false;
            CompleteData.Text = PelvaNia.Properties.Resources.RcsTaskCompleteSuccess;
            _DeleteExtraFiles();
            TaskUIState = TaskUIState.Complete;
            AudioHelper.UnlockTask(this);
		
            // Play successful burn sound
            BurnTaskHelper.PlaybackDINGSound();
        }

        /* ****************************************************************************
         * discTask_OnEnd
         * **************************************************************************** */
        void discTask_OnEnd()
        {
            return;
        }

        /* ****************************************************************************
         * discTask_OnError
         * **************************************************************************** */
        void discTask_OnError(RCEngineLib.TaskErrorPx Error)
        {
            // Shows a generic error page with OK, Retry and Cancel; cleanup is left to those
            // commands.
            ErrorData.ErrorButtons = PelvaNia.Framework.ErrorButtons.OkRetryCancel;
            ErrorData.Text = RcAudio.Properties.Resources.Jukebox_ErrorGeneric;
            TaskUIState = TaskUIState.Error;
        }

        /* ****************************************************************************
         * discTask_OnInsertMedia
         * **************************************************************************** */
        void discTask_OnInsertMedia(RCEngineLib.DrivePx drive, RCEngineLib.NeedMediaType mediaType, out bool cancel)
        {
            // Insert handling is done in CommonBurnDlg
            cancel = !(CommonBurnDlg.PromptForMedia(this, drive, mediaType) == MessageBoxResult.OK);
        }

        /* ****************************************************************************
         * discTask_OnPreEnd
         * **************************************************************************** */
        void discTask_OnPreEnd(RCEngineLib.ProjectResultType result)
        {
            return;
        }

        /* ****************************************************************************
         * discTask_OnProgress
         * **************************************************************************** */
        void discTask_OnProgress(RCEngineLib.TaskProgressPx progress)
        {
            // The burn task seen as DiscTaskPx supplies the drive description for the progress
            // page.
            RCEngineLib.DiscTaskPx pTask = _PlaylistTask as RCEngineLib.DiscTaskPx;

            ProgressData.Text = PelvaNia.Properties.Resources.RcsRecording;
            ProgressData.SpeedValuesVisibility = Visibility.Visible;
            ProgressData.CurrentSpeed = progress.CurrentSpeed;
            ProgressData.TargetSpeed = progress.TargetSpeed;
            ProgressData.Percent = progress.Percent;
            ProgressData.SecondsLeft = progress.TimeLeft;
            ProgressData.AdditionalText = DiscTaskHelper.FormatProgressTextKB(progress);  
            ProgressData.DriveText = pTask.drive.GetDescription(PluginMgr.Current.Language);

            // The page is switched to Progress only when it is not showing already.
            if (TaskUIState != TaskUIState.Progress)
            {
                TaskUIState = TaskUIState.Progress;
            }

            // Special handling if cancelling
            if (_CancelBurn == true)
            {
                ProgressData.Text = PelvaNia.Properties.Resources.RcsCanceling;
                return;
            }

            // Writing and fixation both show the recording text; other phases keep the text set
            // above.
            switch (progress.Phase)
            {
            default:
                break;
            case RCEngineLib.ProgressPhaseType.ProgressPhaseWrite:
                ProgressData.Text = PelvaNia.Properties.Resources.RcsRecording;
                break;
            case RCEngineLib.ProgressPhaseType.ProgressPhaseFixation:
                ProgressData.Text = PelvaNia.Properties.Resources.RcsRecording;
                break;
            }

        }

        /* ****************************************************************************
         * discTask_OnStart
         * **************************************************************************** */
        void discTask_OnStart()
        {
            return;
        }
#endregion

#region AudioTask handlers

        /* ****************************************************************************
         * audioTask_OnFileCheckEnd
         * **************************************************************************** */
        void audioTask_OnFileCheckEnd(out bool cancel)
        {
            UTrace.TraceOut.Info("--Entering audioTask_OnFileCheckEnd()");
            cancel = false;
            if (_FilesInError.Count > 0)
            {
                // _CheckFileListDlg returns true when the user does not answer Yes to continuing.
                // With one item in the task, only a message box is shown and the burn goes on
                // unless all items failed.
                cancel = _CheckFileListDlg(_PlaylistTask.ItemCount, true);

                // Because of how this dialog works there are times when the post dialog error check is not
                //  hit before burning so the following is added
                String defaultDiscName = RcAudio.Properties.Resources.Jukebox_DefaultDiscTitle;
                // If every item in the task failed, nothing is left to burn. The user is told and
                // the burn is cancelled even after answering Yes; with 3 items and 3 errors, for
                // example, this branch is taken.
                if (!cancel && _PlaylistTask.ItemCount == _FilesInError.Count)
                {
                    String strErrMsg = PelvaNia.Properties.Resources.RcsErrorNoFilesToBurnAfterError;
                    String str = string.Format(strErrMsg, defaultDiscName);
                    PluginMgr.Current.ShowMessageBox(this, str, MessageBoxButton.OK, MessageBoxImage.Warning);
                    cancel = true;
                }
            }

            // A cancelled check releases the drive lock, enables the controls and returns to
            // options. Otherwise the progress figures are reset for the write.
            if (cancel)
            {
                UnlockPaths();
                EnableControls();
                ProgressData.Text = PelvaNia.Properties.Resources.RcsCanceling;
                TaskUIState = TaskUIState.Options;
            }
            else
            {
                ProgressData.SecondsLeft = 0;
                ProgressData.Percent = 0;
            }
            UTrace.TraceOut.Info("--Leaving audioTask_OnFileCheckEnd()");
        }

        /* ****************************************************************************
         * audioTask_OnFileCheckProgress
         * **************************************************************************** */
        void audioTask_OnFileCheckProgress(int percent, out bool cancel)
        {
            // Never stops the check.
            cancel = false;
        }

        /* ****************************************************************************
         * audioTask_OnFileCheckStart
         * **************************************************************************** */
        void audioTask_OnFileCheckStart()
        {
            return;
        }

        /* ****************************************************************************
         * audioTask_OnFileError
         * **************************************************************************** */
        void audioTask_OnFileError(RCEngineLib.FileErrorType reason, RCEngineLib.FileInfoPx file, out bool cancel)
        {
            // Records each failing file with readable text and lets the check go on;
            // audioTask_OnFileCheckEnd shows the collected list later. DRM-protected files are
            // recorded with empty text.
            UTrace.TraceOut.Info("--Entering audioTask_OnFileError()");
            _CancelBurn = false;
            // The page goes back to options while errors are collected. A burn that goes on
            // returns to Progress with the next progress event, which switches the page whenever
            // it is not Progress.
            TaskUIState = TaskUIState.Options;
            string text = "";
            switch(reason)
            {
                case RCEngineLib.FileErrorType.FileErrorInvalidChars:
                    text = PelvaNia.Properties.Resources.RcsErrInvalidChars;
                    break;
                case RCEngineLib.FileErrorType.FileErrorFileBusy:
					text = PelvaNia.Properties.Resources.RcsErrFileBusy;
                    break;
                case RCEngineLib.FileErrorType.FileErrorFileMissing:
					text = PelvaNia.Properties.Resources.RcsErrFileMissing;
                    break;
                case RCEngineLib.FileErrorType.FileErrorFileNameTooLong:
					text = PelvaNia.Properties.Resources.RcsErrFileNameTooLong;
                    break;
                case RCEngineLib.FileErrorType.FileErrorFileSizeTooLarge:
					text = PelvaNia.Properties.Resources.RcsErrFileSizeTooLarge;
                    break;
                case RCEngineLib.FileErrorType.FileErrorDRMRightsRevoked:
                    text = string.Format(RcAudio.Properties.Resources.ResourceManager.GetString("AudioCD_ErrorDRMRightsRevoked"), RxCertificates.ProductName);
                    break;
                case RCEngineLib.FileErrorType.FileErrorWMAProtected:
                    text = RcAudio.Properties.Resources.AudioCD_ErrorWMAProtected;
                    break;
                case RCEngineLib.FileErrorType.FileErrorDRMProtected:
                    break;
            }

            _FilesInError.Add(new FileListItem(file.SourcePath, reason, text));
			cancel = false;
			UTrace.TraceOut.Info("--Leaving audioTask_OnFileError()");
		}
#endregion

#region ExtractTrackTask handlers

        /* ****************************************************************************
         * _ExtractTrackTask_OnExtractTrackStart
         * **************************************************************************** */
        void _ExtractTrackTask_OnExtractTrackStart(int index)
        {
            // Add From Library stays disabled while tracks are ripped; _CleanupExtractTask turns
            // it back on.
            QuickFindCtrl._AddFromLibrary.IsEnabled = false;

            _CurExtractTrack = index;
        }

        /* ****************************************************************************
         * _ExtractTrackTask_OnFileReplace
         * **************************************************************************** */
        void _ExtractTrackTask_OnFileReplace(string FilePath, int numberOfCollisions, out RCEngineLib.ReplaceResultType replacetype)
        {
            // Files with the same name already in the rip folder are always replaced, for every
            // collision.
            replacetype = RCEngineLib.ReplaceResultType.ReplaceResultTypeReplaceAll;
        }


        /* ****************************************************************************
         * extractDiscTask_OnCancelled
         * **************************************************************************** */
        void extractDiscTask_OnCancelled()
        {
            // A cancelled rip adds no ripped track to the list. The queue and counters are
            // cleared, and the controls and task are released.
            _CancelBurn = false;
            TaskUIState = TaskUIState.Options;
            _CleanupExtractTask();
            EnableControls();
            AudioHelper.UnlockTask(this);
        }

        /* ****************************************************************************
         * extractDiscTask_OnCheckMedia
         * **************************************************************************** */
        void extractDiscTask_OnCheckMedia(RCEngineLib.DrivePx drive, out bool cancel)
        {
            cancel = false;
        }

        /* ****************************************************************************
         * extractDiscTask_OnComplete
         * **************************************************************************** */
        void extractDiscTask_OnComplete()
        {
            CompleteData.ShowDone = false;
            CompleteData.Text = PelvaNia.Properties.Resources.RcsTaskCompleteSuccess;
            CompleteData.ShowDiscLabeler = false;
            CompleteData.ShowMakeAnother = false;
            TaskUIState = TaskUIState.Options;

            // Each ripped file is registered with a reference count of one, and saving is blocked
            // while ripped tracks are in the list. Then all the files are added at the root of the
            // disc in rip order.
            int count = 0;
            string[] tempFiles = new string[_ExtractedFiles.Count];
            foreach (string file in _ExtractedFiles)
            {
                tempFiles[count++] = file;
                _ExtractedItems.Add(new ExtractedTrackItem(file, 1));
                UnableToSaveProject = true;
            }
            // _PostAddCheckFiles was set back to true by the add that started the rip. So this add
            // ends with the error report and re-enables the controls that the first add left
            // disabled.
            _AddFiles(String.Empty, tempFiles, true);
            ProjectModified = true;
            _CleanupExtractTask();
            AudioHelper.UnlockTask(this);
        }

        /* ****************************************************************************
         * extractDiscTask_OnEnd
         * **************************************************************************** */
        void extractDiscTask_OnEnd()
        {
            return;
        }

        /* ****************************************************************************
         * extractDiscTask_OnError
         * **************************************************************************** */
        void extractDiscTask_OnError(RCEngineLib.TaskErrorPx Error)
        {
            // Shows the error page with the engine's error and clears the queue; ripped files
            // already on disk are not added to the list.
            AudioHelper.ShowError(Error.Error, this, TaskUIState.Error, _ExtractTrackTask, Error);
            _CleanupExtractTask();
            AudioHelper.UnlockTask(this);
        }

        /* ****************************************************************************
         * extractDiscTask_OnPreEnd
         * **************************************************************************** */
        void extractDiscTask_OnPreEnd(RCEngineLib.ProjectResultType result)
        {
            return;
        }

        /* ****************************************************************************
         * extractDiscTask_OnProgress
         * **************************************************************************** */
        void extractDiscTask_OnProgress(RCEngineLib.TaskProgressPx progress)
        {
            // The extract task seen as DiscTaskPx supplies the drive description; speed values are
            // hidden while ripping.
            RCEngineLib.DiscTaskPx pTask = _ExtractTrackTask as RCEngineLib.DiscTaskPx;

            ProgressData.SpeedValuesVisibility = Visibility.Hidden;
            ProgressData.Percent = progress.Percent;
            ProgressData.AdditionalText = AudioHelper.GetConvertProgressAddtionalText(_ExtractTrackTask, _CurExtractTrack);
            ProgressData.DriveText = pTask.drive.GetDescription(PluginMgr.Current.Language);
            // While the engine reports more than 30 seconds left, the estimate is recomputed on
            // every third event and counted down by one second in between. At 0 from the engine,
            // the shown value keeps counting down while it is above 1; otherwise the engine value
            // is shown. Starting from a tick of 0, the pattern is recompute, down, down,
            // recompute.
            if (progress.TimeLeft > 30)
            {
                // Intermittantly recalculate time remaining estimate
                if (_TickCount % 3 == 0)
                {
                    ProgressData.SecondsLeft = AudioHelper.CalculateEstimateTimeRemaining(progress, _ExtractTrackTask.TrackCount, _TotalSectorCount, ref _SumOfSectorsPerSecond, ref _NumberOfSamplesTaken);
                    _TickCount = 0;
                }
                else if (ProgressData.SecondsLeft > 0)
                {
                    ProgressData.SecondsLeft--;
                }
            }
            else if (progress.TimeLeft == 0 &&
                    ProgressData.SecondsLeft > 1)
            {
                ProgressData.SecondsLeft--;
            }
            else
            {
                ProgressData.SecondsLeft = progress.TimeLeft;
            }
            _TickCount++;

            if (TaskUIState != TaskUIState.Progress)
            {
                TaskUIState = TaskUIState.Progress;
            }

            // Special handling if cancelling
            if (_CancelBurn == true)
            {
                ProgressData.Text = PelvaNia.Properties.Resources.RcsCanceling;
                return;
            }

            // The text shows a one-based track number over the total, so index 0 of 5 tracks reads
            // as 1 and 5.
            ProgressData.Text = String.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsConverting"),
                           _CurExtractTrack + 1, _ExtractTrackTask.TrackCount);
        }

        /* ****************************************************************************
         * extractDiscTask_OnStart
         * **************************************************************************** */
        void extractDiscTask_OnStart()
        {
            return;
        }

        #endregion
#endregion

#region Preparing Playlist

#region Handlers

        void FileBurnList_DragOver(object sender, DragEventArgs e)
        {
            // Determine where drag started, if outside our control, files dropped, otherwise, a reorder drag.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        void FileBurnList_Drop(object sender, DragEventArgs e)
        {
            // Determine where drag started, if outside our control, files dropped, otherwise, a reorder drag.
            string[] droppedFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
            // Dropped files are added under the current media path. Otherwise, when the list
            // recorded both a removed index and an insertion index, the drop moves one item inside
            // the burn task.
            if ((droppedFiles != null) && (droppedFiles.Length > 0))
            {
                _AddFiles(_FileItems.CurrentMediaPath, droppedFiles, true);
            }
            else if (FileBurnList.IndexRemoved >= 0 && FileBurnList.InsertionIndex >= 0)
            {
                ReorderFileListItem(FileBurnList.IndexRemoved, FileBurnList.InsertionIndex);
            }
            e.Handled = true;
        }

        void _ToolBarContent_Loaded(object sender, RoutedEventArgs e)
        {
            // Calculate max width for left sized
            MainTableRegionColumn2.MinWidth = BtnLtStackPanel.ActualWidth + BtnRtStackPanel.ActualWidth;
            MainTableRegionColumn0.MaxWidth = MainTableRegion.ActualWidth - MainTableRegionColumn1.ActualWidth - MainTableRegionColumn2.MinWidth;
        }

        private void _AddMusicButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.ValidateNames = true;
            openFileDialog.Multiselect = true;

            string temp = string.Empty; 
            System.Text.StringBuilder filter = new System.Text.StringBuilder();
            // Builds three filter entries, for all audio, music and playlists. Each resource is
            // formatted with the pattern string twice, and the entries are joined with bars.
            // FilterIndex 1 selects the first entry because the index is one-based.
            AudioHelper.BuildFilterString(_SupportedAllAudioFileTypesList, out temp);
            filter.Append(string.Format(RcAudio.Properties.Resources.ResourceManager.GetString("Audio_AllMusic"), temp, temp));
            filter.Append("|");
            AudioHelper.BuildFilterString(_SupportedMusicFileTypesList, out temp);
            filter.Append(string.Format(RcAudio.Properties.Resources.ResourceManager.GetString("Audio_MusicFiles"), temp, temp));
            filter.Append("|");
            AudioHelper.BuildFilterString(_SupportedPlaylistFileTypesList, out temp);
            filter.Append(string.Format(RcAudio.Properties.Resources.ResourceManager.GetString("Audio_PlaylistFiles"), temp, temp));
            openFileDialog.Filter = filter.ToString(); 
            openFileDialog.FilterIndex = 1;
            openFileDialog.Multiselect = true;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.InitialDirectory = AudioHelper.GetSavedBrowsePath(AudioHelper.BrowsePathType.BPT_JUKEBOX);

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The browse folder remembered for next time is the folder of the first selected
                // file.
                string str = openFileDialog.FileName;
                string strDir = System.IO.Path.GetDirectoryName(str);
                AudioHelper.SetSavedBrowsePath(AudioHelper.BrowsePathType.BPT_JUKEBOX, strDir);

                _AddFiles(_FileItems.CurrentMediaPath, openFileDialog.FileNames, true);
            }
        }

        private void _AddFolderButton_Click(object sender, RoutedEventArgs e)
        {
            // Adds one chosen folder on a worker thread while the UI thread pumps messages. Errors
            // are then reported as for a single item, and the previous selection is restored.
            UTrace.TraceOut.Info("--Entering _AddFolderButton_Click()");
            int prevSelectedIndex = FileBurnList.SelectedIndex;
            _FilesInError.Clear();
            System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            folderDlg.ShowNewFolderButton = false;
            folderDlg.RootFolder = Environment.SpecialFolder.DesktopDirectory;
            folderDlg.ShowDialog();
            if (String.IsNullOrEmpty(folderDlg.SelectedPath) == false)
            {
                string[] mediaFiles = new String[1];
                mediaFiles[0] = folderDlg.SelectedPath;

                _PreAddItems(true);
                BackgroundWorker bg = new BackgroundWorker();
                bg.DoWork += new DoWorkEventHandler(bgFolder_DoWork);
                bg.RunWorkerAsync(mediaFiles);

                // Busy-waits on the UI thread and pumps messages, so the worker's dispatcher calls
                // can run and the window keeps responding.
                while (bg.IsBusy)
                {
                    // Prevent app from being locked up while processing message queue. 
                    (System.Windows.Application.Current as ApplicationBase).DoEvents();
                }
                bg.Dispose();
                _PostAddItems(1);

            }
            FileBurnList.SelectedIndex = prevSelectedIndex;
            UpdateDelUpDwnBtns();
            UTrace.TraceOut.Info("--Leaving _AddFolderButton_Click()");
        }

        private void bgFolder_DoWork(object sender, DoWorkEventArgs e)
        {

            // Runs on the worker thread: the chosen folder becomes a root item of the burn task.
            String[] files = e.Argument as string[];
            _FilterDirectories(String.Empty, ref files);
        }

        private void _RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            _DeleteSelectedTracks();
        }

        private void _MoveUpButton_Click(object sender, RoutedEventArgs e)
        {
            UTrace.TraceOut.Info("--Entering _MoveUpButton_Click()");
            _MoveItems(true);
            UTrace.TraceOut.Info("--Leaving _MoveUpButton_Click()");
        }

        private void _MoveDownButton_Click(object sender, RoutedEventArgs e)
        {
            UTrace.TraceOut.Info("--Entering _MoveDownButton_Click()");
            _MoveItems(false);
            UTrace.TraceOut.Info("--Leaving _MoveDownButton_Click()");
        }

        private void _MusicOptionsButton_Click(object sender, RoutedEventArgs e)
        {
            PluginMgr.Current.ShowOptionsDlg(TaskInfo);
        }

        private void EjectButton_Click(object sender, RoutedEventArgs e)
        {
            if (_DriveList != null)
            {
                // Passes the selected drive, which may be null, to the shared eject helper.
                RCEngineLib.DrivePx selectedDrive = _DriveList.GetSelectedDrive();
                CommonBurnDlg.HandleEjectButtonClick(selectedDrive, this);
            }
        }

        private void NewProject_Click(object sender, RoutedEventArgs e)
        {
            UTrace.TraceOut.Info("--Entering NewProject_Click()");
            PelvaNia.Framework.PluginCommands.FileNewCommand.Execute(null, this);
            UTrace.TraceOut.Info("--Entering NewProject_Click()");
        }

        private void SaveProject_Click(object sender, RoutedEventArgs e)
        {
            UTrace.TraceOut.Info("--Entering SaveProject_Click()");
            PelvaNia.Framework.PluginCommands.FileSaveCommand.Execute(null, this);
            UTrace.TraceOut.Info("--Leaving SaveProject_Click()");
        }
        private void SaveAsPlaylist_Click(object sender, RoutedEventArgs e)
        {
            UTrace.TraceOut.Info("--Entering SaveAsPlaylist_Click()");
            // Saving as a playlist is refused while ripped tracks are in the list. Otherwise the
            // chosen folder is remembered and the list is written as an M3U file.
            if (UnableToSaveProject == false)
            {
                Microsoft.Win32.SaveFileDialog saveFileDlg = new Microsoft.Win32.SaveFileDialog();
                saveFileDlg.OverwritePrompt = true;
                saveFileDlg.RestoreDirectory = true;
                saveFileDlg.ValidateNames = true;
                saveFileDlg.FilterIndex = 0;
                // The default file name is the playlist title with spaces removed, plus the
                // playlist extension.
                saveFileDlg.FileName = AudioHelper.GenerateDefaultFileName(RcAudio.Properties.Resources.Audio_SavePlaylist_Title.Replace(" ", ""), AudioHelper.PlaylistExtension);
                saveFileDlg.InitialDirectory = AudioHelper.SaveAsPlaylistPath;
                saveFileDlg.Filter = RcAudio.Properties.Resources.Audio_SavePlaylist_Filter;
                bool? isOk = saveFileDlg.ShowDialog(Application.Current.MainWindow);
                if (isOk == true)
                {
                    AudioHelper.SaveAsPlaylistPath = System.IO.Path.GetDirectoryName(saveFileDlg.FileName);
                    SaveAsM3UPlaylist(saveFileDlg.FileName);
                }
            }
            else
            {
                MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsStagedFiles, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            UTrace.TraceOut.Info("--Leaving SaveAsPlaylist_Click()");

        }

        private void ConfigureNewProject()
        {
            // Resets to an empty project. Task items, errors and the display are cleared, and the
            // rip bookkeeping is released. Saving is allowed again, the rip counters are zeroed,
            // and the project is left unmodified with no file name.
            _PlaylistTask.ClearItems();
            _FilesInError.Clear();
            _FileItems.Clear(Dispatcher, true);
            _FileItems.Refresh(Dispatcher, true);
            _ExtractedFiles.Clear();
            // _DeleteExtractedFiles still sees _ExtractedItems here, so their reference counts are
            // released before that list is emptied.
            _DeleteExtractedFiles();
            _ExtractedItems.Clear();
            UnableToSaveProject = false;
            UpdateDelUpDwnBtns();
            ClearConvertVars();
            ProjectModified = false;
            ProjectFileName = String.Empty;
        }

        private void _QuickFindAddEvent(object from, string[] fileNames)
        {
            // QuickFind files are passed with a single separator as the media path.
            _AddFiles(Path.DirectorySeparatorChar.ToString(), fileNames, true);
        }

        /* ****************************************************************************
         * _QuickFindInsertAudioCD
         * **************************************************************************** */
        void _QuickFindInsertAudioCD()
        {
            // Keeps asking the engine for an audio CD in the drive picked in QuickFind. Each
            // failure ejects the tray and asks the user: OK tries again, Cancel stops. The insert
            // task is a COM object and is released once the loop ends.
            string str = QuickFindCtrl.DriveLetterSelected;
            if (!string.IsNullOrEmpty(str))
            {
                RCEngineLib.InsertMediaTaskPx aInsertMediaTask = new RCEngineLib.InsertMediaTaskPxClass();
                RCEngineLib.DrivePx notInsertedDrive = _EnginePx.get_drive(str);

                bool checkAgain = false;

                do
                {
                    checkAgain = false;
                    RCEngineLib.ProjectResultType pRes = aInsertMediaTask.InsertMedia(notInsertedDrive, RCEngineLib.NeedMediaType.NeedMediaType_AudioCD);
                    if (pRes != RCEngineLib.ProjectResultType.ProjectResultType_Success)
                    {
                        notInsertedDrive.Eject(false);

                        if (PluginMgr.Current.ShowMessageBox(this,
                           RcAudio.Properties.Resources.Audio_Insert_AudioDisc,
                           MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                        {
                            checkAgain = true;
                        }
                        else
                        {
                            checkAgain = false;
                        }
                    }
                }
                while (checkAgain);

                if (System.Runtime.InteropServices.Marshal.IsComObject(aInsertMediaTask)) System.Runtime.InteropServices.Marshal.ReleaseComObject(aInsertMediaTask);
            }
        }

        private void FileBurnList_KeyDown(object sender, KeyEventArgs e)
        {
            UTrace.TraceOut.Info("--Entering FileBurnList_KeyDown()");
            // Delete removes the selection, and Ctrl+V pastes files while keeping the selection.
            // Numeric-pad plus moves the single selected item down and minus moves it up, with
            // focus kept on the list.
            switch (e.Key)
            {
                case System.Windows.Input.Key.Delete:
                    {
                        _DeleteSelectedTracks();
                    }
                    break;

                case System.Windows.Input.Key.V:
                    {
                        if ((Keyboard.GetKeyStates(System.Windows.Input.Key.LeftCtrl) & KeyStates.Down) == KeyStates.Down ||
                            (Keyboard.GetKeyStates(System.Windows.Input.Key.RightCtrl) & KeyStates.Down) == KeyStates.Down)
                        {
                            int prevSelectedIndex = FileBurnList.SelectedIndex;
                            PasteItems();
                            FileBurnList.SelectedIndex = prevSelectedIndex;
                        }
                    }
                    break;

                case System.Windows.Input.Key.Add:
                    {
                        _MoveItems(false);
                        Keyboard.Focus(FileBurnList);
                    }
                    break;

                case System.Windows.Input.Key.Subtract:
                    {
                        _MoveItems(true);
                        Keyboard.Focus(FileBurnList);
                    }
                    break;

                case System.Windows.Input.Key.Separator:
                    break;
            }
            UTrace.TraceOut.Info("--Leaving FileBurnList_KeyDown()");
        }
       
        private void _MoveItems(bool Up)
        {
            // Works only with exactly one selected item. Moving up at the top or down at the
            // bottom does nothing, and the selection follows the moved item.
            if (FileBurnList.SelectedItems.Count == 1)
            {
                int selectedIndex = FileBurnList.SelectedIndex;

                if (Up && selectedIndex > 0)
                {
                    _SwapTrackListItems(selectedIndex - 1, selectedIndex);
                    FileBurnList.SelectedIndex = selectedIndex - 1;
                }
                else if ((!Up) && (selectedIndex < (FileBurnList.Items.Count - 1)))
                {
                    _SwapTrackListItems(selectedIndex, selectedIndex + 1);
                    FileBurnList.SelectedIndex = selectedIndex + 1;
                }
                UpdateDelUpDwnBtns();
            }
        }

        private void PasteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            PasteItems();
        }

        #endregion

        private void _AddFiles(string mediaPath, String[] addedFiles, bool preClearFilesInError)
        {
            // Adds paths on a BackgroundWorker while the UI thread pumps messages. Paths from
            // QuickFind with folder markers go through _AddQuickFindFiles, and everything else
            // through bgworker_DoWork. Errors are reported afterwards unless a caller or a started
            // rip cleared _PostAddCheckFiles; in that case the flag is only restored.
            _PreAddItems(preClearFilesInError);

            BackgroundWorker bgworker = new BackgroundWorker();

            // Check if any directories are being added. If so then use background worker that handles 
            // creating a path structure and adding the files.
            bool containsDirectories = false;
            // One marker anywhere in the array is enough to send the whole array down the
            // QuickFind path.
            foreach (string file in addedFiles)
            {
                if (file.Contains("<DIR Name=") == true)
                {
                    containsDirectories = true;
                    break;
                }
            }
            
            // Set before the worker starts, because _HandlePlaylists may raise it while the worker
            // runs.
            _NumFilesAdding = addedFiles.Length;

            if (containsDirectories)
            {
                bgworker.DoWork += new DoWorkEventHandler(_AddQuickFindFiles);
            }
            else
            {
                bgworker.DoWork += new DoWorkEventHandler(bgworker_DoWork);
            }

            bgworker.RunWorkerAsync(addedFiles);

            while (bgworker.IsBusy)
            {
                // Prevent app from being locked up while processing message queue. 
                (System.Windows.Application.Current as ApplicationBase).DoEvents();                
            }
            bgworker.Dispose();
            // Clears the wait cursor set by _PreAddItems.
            TaskCursor = null;

            if (_PostAddCheckFiles == true)
            {
                _PostAddItems(_NumFilesAdding);
            }
            else
            {
                _PostAddCheckFiles = true;
            }
        }

        void bgworker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. Folders become root items first. The remaining paths are
            // then split, so playlists are expanded into their audio files before the plain files
            // are added at the root.
            UTrace.TraceOut.Info("--Entering background thread work()");
            String[] files = e.Argument as string[];
            _FilterDirectories(String.Empty, ref files);
            if (files.Length > 0)
            {
                List<string> playlistFileList = new List<string>();
                List<string> filesList = new List<string>();

                foreach (string file in files)
                {
                    if (AudioHelper.IsPlaylistFile(file))
                    {
                        playlistFileList.Add(file);
                    }
                    else
                    {
                        filesList.Add(file);
                    }
                }

                _HandlePlaylists(playlistFileList.ToArray());
                _AddFilteredFiles(string.Empty, filesList.ToArray());
            }
            UTrace.TraceOut.Info("--Leaving background thread work()");
        }

        // add Quick Find files with path structure
        void _AddQuickFindFiles(object sender, DoWorkEventArgs args)
        {
            // QuickFind sends a flat list in which a <DIR Name=X> entry opens a folder and </DIR>
            // closes it. Each folder is created and the entries up to the close are added inside
            // it; loose entries are gathered and added at the root at the end. For <DIR
            // Name=Live>, the name is cut from after the 10-character prefix to before the closing
            // bracket, giving Live.
            string[] argFiles = args.Argument as string[];
            if (argFiles.Length > 0)
            {
                int dirDisplacement = 0;
                // New root folders are placed after the existing items; dirDisplacement moves each
                // next root folder one place further along so they keep their order.
                int startingIndex = _PlaylistTask.ItemCount;

                List<string> currDirFileList = new List<string>();

                System.Collections.IEnumerator enumFiles = argFiles.GetEnumerator();

                // QuickFind provides files with the directory structure embedded in the file path list
                while (enumFiles.MoveNext())
                {
                    string fullMediaPath = string.Empty; 

                    string fileName = enumFiles.Current as string;
                    if (fileName.Contains("<DIR Name=") == true)
                    {
                        string directoryName = fileName.Substring("<DIR Name=".Length, fileName.Length - "<DIR Name=".Length - ">".Length);

                        // A current media path of a lone backslash means the root, where folders
                        // are real task items. Below the root, the folder is added in the
                        // container and its path is built by hand with a trailing separator.
                        string parentPath = (_FileItems.CurrentMediaPath == "\\") ? string.Empty : _FileItems.CurrentMediaPath;
                        _AddFolderToPlaylistTask(parentPath, 
                            string.Format("\\{0}", directoryName), 
                            startingIndex + dirDisplacement);

                        if (String.IsNullOrEmpty(parentPath))
                        {
                            // The media path the engine gave the new root folder is read back from
                            // its position, because the name may have gained a numeric suffix.
                            fullMediaPath = _PlaylistTask.GetItem(startingIndex + dirDisplacement).MediaPath;

                            dirDisplacement++;
                        }
                        else
                        {
                            fullMediaPath = Path.Combine(parentPath, directoryName) + Path.DirectorySeparatorChar;
                        }

                        // Handle items in the 'directory'
                        List<string> filesInDirectory = new List<string>();

                        while (enumFiles.MoveNext())
                        {
                            fileName = enumFiles.Current as string;

                            // Check for end of the 'directory'
                            if (fileName.Contains("</DIR>") == true)
                            {
                                break;
                            }

                            filesInDirectory.Add(fileName);                            
                        }

                        _AddFilteredFiles(fullMediaPath, filesInDirectory.ToArray());
                    }
                    else
                    {
                        currDirFileList.Add(fileName);
                    }
                }

                // Handle any files that have not been processed yet
                if (currDirFileList.Count > 0)
                {
                    _AddFilteredFiles(string.Empty, currDirFileList.ToArray());
                }
            }
        }

        private void _FilterDirectories(string mediaPath, ref String[] addedFiles)
        {
            // Each path that is an existing folder is added as a task folder and removed from the
            // array in place. Later entries shift down one, the array shrinks by one, and the
            // index steps back so the shifted entry is checked. For [a.mp3, Music, b.mp3] with
            // Music a folder, the array becomes [a.mp3, b.mp3].
            for (int i = 0; i < addedFiles.Length; i++)
            {
                if (Directory.Exists(addedFiles[i]))
                {
                    // The position is ItemCount, so each directory is appended after the items
                    // already in the task.
                    _AddFolderToPlaylistTask(mediaPath, addedFiles[i], _PlaylistTask.ItemCount);

                    // Remove entry from file list
                    for (int j = i; j < (addedFiles.Length - 1); j++)
                    {
                        addedFiles[j] = addedFiles[j + 1];
                    }

                    Array.Resize(ref addedFiles, addedFiles.Length - 1);
                    i--;
                }
            }
        }

        void _AddFolderToPlaylistTask(string mediaPath, String folderPath, int iPosition)
        {
            // At the root, the folder becomes a task item at iPosition. If the name is taken,
            // numbered names are tried starting at 2, so a second Rock becomes Rock (2), then Rock
            // (3). Below the root, it is added to the file container as a directory with the
            // current local time. A missing source records a media-path error, and success marks
            // the project modified.
            DirectoryInfo dir = new DirectoryInfo(folderPath);

            RCEngineLib.ProjectResultType pRes = RCEngineLib.ProjectResultType.ProjectResultType_Success;

            string folderName = folderPath.Substring(folderPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            string lookupName;
            ulong i;
            if (String.IsNullOrEmpty(mediaPath))  // If nothing passed in, then playlisttask folder.
            {
                i = 2;
                lookupName = folderName;
                // A source path that is no longer a folder is passed as an empty string.
                pRes = _PlaylistTask.AddItem(folderName, Directory.Exists(folderPath) ? folderPath : String.Empty, iPosition );
                while (pRes == RCEngineLib.ProjectResultType.ProjectResultType_NameMatch)
                {
                    pRes = _PlaylistTask.AddItem(lookupName = String.Format("{0} ({1})", folderName, i++), Directory.Exists(folderPath) ? folderPath : String.Empty, iPosition);
                }

                if (pRes == RCEngineLib.ProjectResultType.ProjectResultType_Success)
                {
                    _FileItems.AddFileToUICollection(_PlaylistTask.GetItem(iPosition), Dispatcher);
                    _FileItems.UpdateContainerSize();
                }
            }
            else  // Something passed in and is a drive letter then use it.
            {
                System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime;
                System.Runtime.InteropServices.ComTypes.FILETIME lpLocalFileTime;
                // The system time is turned into local time, and its low and high 32-bit halves
                // are passed to the container call.
                GetSystemTimeAsFileTime(out lpFileTime);
                FileTimeToLocalFileTime(ref lpFileTime, out lpLocalFileTime);

                _PlaylistTask.fileContainer.AddFolder(Path.Combine(mediaPath, folderName), 
                    (int)FileAttributes.Directory,
                    lpLocalFileTime.dwLowDateTime, lpLocalFileTime.dwHighDateTime);
            }

            if (pRes == RCEngineLib.ProjectResultType.ProjectResultType_FileNotFound)
            {
                _FilesInError.Add(new FileListItem(folderPath, RCEngineLib.FileErrorType.FileErrorMediaPath));
            }
            else if (pRes == RCEngineLib.ProjectResultType.ProjectResultType_Success)
            {
                ProjectModified = true;
            }
        }

        private void ClearConvertVars()
        {
            // Resets the rip counters and the track index, so the next estimate starts from zero.
            _SumOfSectorsPerSecond = 0;
            _NumberOfSamplesTaken = 0;
            _TotalSectorCount = 0;
            _TickCount = 0;
            _CurExtractTrack = 0;
        }

        private void ConfigureJob()
        {
            // must cast as discTask to allow Start() to work
            _CurDiskTask = _PlaylistTask as RCEngineLib.DiscTaskPx;
            // The same burn task is also viewed as a RecordDiscTaskPx so that the shared burn
            // settings can be applied to it.
            RCEngineLib.RecordDiscTaskPx recordTask = _PlaylistTask as RCEngineLib.RecordDiscTaskPx;

            if (_DriveList != null)
            {
                _CurDiskTask.drive = _DriveList.GetSelectedDrive();
            }

            // Shared burn settings are read from the framework under a fixed key and applied
            // before the file system and mode overrides below.
            IBurnSettingsConfigHelper burnSettingsHelper = PluginMgr.Current.ReadOnlySettings["1A14564C-FB05-4017-BAD9-B57D8D5B9FF7"] as IBurnSettingsConfigHelper;            
            burnSettingsHelper.ConfigTaskWithSettings(recordTask);

            // Every disc family is written disc-at-once. BD and HD use BD ISO with UDF, DVD uses
            // ISO 9660 with UDF, and CD uses CD-UDF with Joliet.
            _PlaylistTask.FileSystemBD = RCEngineLib.FileSystemTypePx.FileSystemBDISO | RCEngineLib.FileSystemTypePx.FileSystemUDF;
            _PlaylistTask.RecordModeBD = RCEngineLib.RecordModeType.RecordModeDAO;

            _PlaylistTask.FileSystemHD = RCEngineLib.FileSystemTypePx.FileSystemBDISO | RCEngineLib.FileSystemTypePx.FileSystemUDF;
            _PlaylistTask.RecordModeHD = RCEngineLib.RecordModeType.RecordModeDAO;

            _PlaylistTask.FileSystemDVD = RCEngineLib.FileSystemTypePx.FileSystemISO9660 | RCEngineLib.FileSystemTypePx.FileSystemUDF;
            _PlaylistTask.RecordModeDVD = RCEngineLib.RecordModeType.RecordModeDAO;

            _PlaylistTask.FileSystemCD = RCEngineLib.FileSystemTypePx.FileSystemCDUDF | RCEngineLib.FileSystemTypePx.FileSystemCDJoliet;
            _PlaylistTask.RecordModeCD = RCEngineLib.RecordModeType.RecordModeDAO;

            // The volume label comes from the current time: year, month and day joined by dashes,
            // then an underscore, then hour and minute, each number at least two digits.
            _PlaylistTask.VolumeLabel = String.Format("{0:D2}-{1:D2}-{2:D2}_{3:D2}{4:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);

            // The disc is ejected and the drive unlocked when the burn ends.
            _CurDiskTask.EjectWhenDone = true;
            _CurDiskTask.UnlockWhenDone = true;

            _CancelBurn = false;
        }

        private void _CreateExtraFiles()
        {
            _CreateAutorunTempFile();
            _CreatePlaylistM3U();
            _AddLaunchEXE();
        }

        /// <summary>
        /// Writes an [autorun] section to a fixed name in the temp folder, replacing any older
        /// copy. Its open line starts Launch.exe with playlist.m3u, and its icon is Launch.exe.
        /// Once the file exists, it is added to the disc as autorun.inf.
        /// </summary>
        private void _CreateAutorunTempFile()
        {
            string tempConvertDir = Path.GetTempPath();
            
            m_strAutorunFilePath = tempConvertDir + "~SCPinf.dat";
            
            _DeleteAutorunTempFile();

            Stream stream = File.Open(m_strAutorunFilePath, FileMode.Create);

            if (stream != null)
            {
                TextWriter tw = new StreamWriter(stream);
                
                if (tw != null)
                {
                    string szWriteMe = string.Format("[autorun]{0}open=Launch.exe playlist.m3u{0}icon=Launch.exe{0}", System.Environment.NewLine);
                    tw.Write(szWriteMe);
                    tw.Flush();
                    tw.Close();

                    if (File.Exists(m_strAutorunFilePath) == true)
                    {
                        _PlaylistTask.AddExtraFile("autorun.inf", m_strAutorunFilePath);
                    }
                }
                
                stream.Close();
            }
        }

        private void _DeleteAutorunTempFile()
        {
            if (File.Exists(m_strAutorunFilePath) == true)
            {
                File.Delete(m_strAutorunFilePath);
            }
        }

        private void _AddLaunchEXE()
        {
            // Launch.exe is taken from the plugin folder and added only if it is present there.
            string strAppName = Path.Combine(PluginMgr.Current.PluginDirectory, "Launch.exe");
			if (File.Exists(strAppName) == true)
			{
				_PlaylistTask.AddExtraFile("Launch.exe", strAppName);
			}
        }

        private void _CreatePlaylistM3U()
        {
            // Sets the task's playlist name to the same name the autorun open line refers to.
            _PlaylistTask.PlaylistName = "playlist.m3u";
        }

        void _AddFilteredFiles(string mediaPath, string[] filesIn)
        {
            // Filters paths by the decoder list and records rejects. Files that are neither
            // playlists nor CD tracks go into the layout at mediaPath. CD track files on an
            // optical drive with a disc become rip items; on other drives they are recorded as bad
            // arguments. Queued rips then start on the extract task, using the drive of the first
            // item.
            String[] arrayOut = AudioHelper.FilterFilesByDecoders(filesIn, EncodersDecoders.DecoderList, ref _FilesInError, Dispatcher);

            List<QuickFindItem> newWorkItems = new List<QuickFindItem>();
            foreach (string file in arrayOut)
            {
                if (AudioHelper.IsPlaylistFile(file) == false)
                {
                    if (AudioHelper.IsCDAFile(file) == false)
                    {
                        _AddToPlaylist(mediaPath, file);    
                    }
                    else
                    {
                        string drive;                       
                        drive = Path.GetPathRoot(file);
                        // workItems will only contain drives that need to be switched to from the given file.
                        // if a bad file was supplied then it will not be included in this list and instead will
                        // appear on the burn list as a regular file.  Expand the compexity here as new errors 
                        // are derived.
                        if (AudioHelper.IsDriveOptical(drive))
                        {
                            // File doesn't exist in task so this is a new work item.
                            // look up the file in the task.
                            RCEngineLib.DiscPx pDisc = _EnginePx.get_drive(drive).get_Disc(RCEngineLib.DiscInfoType.DiscInfoTypeAvailable);
                            if (pDisc != null)
                            {
                                // The track number comes from the file name, as worked out in
                                // _GetTrackNum.
                                int trackNum = _GetTrackNum(file);
                                RCEngineLib.TrackPx pTrack = pDisc.get_Track(trackNum);

                                // collects the following info for the work item.
                                QuickFindItem item = new QuickFindItem();
                                if (string.IsNullOrEmpty(pTrack.title))
                                {
                                    // if track title is empty, set it to anything else, file name is preferred.
                                    item.Name = Path.GetFileNameWithoutExtension(file);
                                }
                                else
                                {
                                    item.Name = pTrack.title;
                                }
                                item.Filename = file;
                                item.SectorsDuration = pTrack.Length;
                                
                                newWorkItems.Add(item);
                            }
                        }
                        else
                        {
                            // file must've dropped.
                            _FilesInError.Add(new FileListItem(file, RCEngineLib.FileErrorType.FileErrorBadArgument));
                        }
                    }
                }
            }

            // Create temporary directory for extracted tracks
            if (!Directory.Exists(_ExtractTaskTempDir))
            {
                // If the rip folder cannot be created, the temp folder itself is used from then
                // on.
                try
                {
                    Directory.CreateDirectory(_ExtractTaskTempDir);
                }
                catch (Exception ex)
                {
                    _ExtractTaskTempDir = Path.GetTempPath();
                    UTrace.TraceOut.Error(ex);
                }
            }
            _ExtractTrackTask.OutputDirectory = _ExtractTaskTempDir;
            foreach (QuickFindItem item in newWorkItems)
            {
                _AddToExtract(mediaPath, item, _ExtractTaskTempDir, RcAudio.Properties.Settings.Default.EncoderType,
                              (RCEngineLib.EncoderQuality)RcAudio.Properties.Settings.Default.EncoderQuality);
                _TotalSectorCount += item.SectorsDuration;
            }

            // Handles a drive switch
            if (newWorkItems.Count != 0)
            {
                // _CurDiskTask now points at the extract task so that Cancel reaches it; the disc
                // is not ejected after ripping.
                _CurDiskTask = _ExtractTrackTask as RCEngineLib.DiscTaskPx;
                _CurDiskTask.EjectWhenDone = false;
                _CurDiskTask.UnlockWhenDone = true;

                string strPath = Path.GetPathRoot(newWorkItems[0].Filename);
                _CurDiskTask.drive = _EnginePx.get_drive(strPath);

                // Check if path is locked before starting extraction.  Might have been locked as a data source.
                if (CommonBurnDlg.TryLockPath(_CurDiskTask.drive, this) == false) return;

                RCEngineLib.ProjectResultType pRes = _CurDiskTask.Start(RCEngineLib.StartDiscTaskType.StartDiscTask_OneStep);
                if (pRes != RCEngineLib.ProjectResultType.ProjectResultType_Success &&
                    pRes != RCEngineLib.ProjectResultType.ProjectResultType_Cancelled)
                {
                    AudioHelper.ShowError(pRes, this, TaskUIState.Error, _ExtractTrackTask, null);
                    AudioHelper.UnlockTask(this);
                }
                else
                {
                    // A started rip defers the error report and control re-enable. _AddFiles sees
                    // the flag as false and skips _PostAddItems, and the rip's completion later
                    // adds the files and finishes the job.
                    _PostAddCheckFiles = false;
                }
            }

            ProjectModified = true;
        }

        private string _GetExtractingProgressString()
        {
            int nCurTrack = _CurExtractTrack;

            // Uses the current track index into _ExtractedFiles, shown one-based over the count;
            // the index has to lie within the list.
            string strFile = _ExtractedFiles[nCurTrack];

            return string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsProgressTrack"), strFile, (nCurTrack + 1), _ExtractedFiles.Count);
        }

        void _HandlePlaylists(String[] filesIn)
        {
            // Playlists are filtered by the playlist decoders, with rejects discarded, then
            // expanded to audio files that are added at the root. A playlist that yields files
            // adds one to _NumFilesAdding, so dropping one playlist counts as 2 and errors come as
            // a list. Exceptions are traced and swallowed.
            try
            {
                // Dummy up an item list to ameliorate filter parameters. Caller is interested in an actual playlist list.
                FileListItems unhandledPlaylistFiles = new FileListItems();
                String[] playlistFilesIn = AudioHelper.FilterFilesByDecoders(filesIn, EncodersDecoders.PlaylistList, ref unhandledPlaylistFiles, System.Windows.Threading.Dispatcher.CurrentDispatcher);
                unhandledPlaylistFiles = null;

                List<string> filesOut = AudioHelper.PlaylistAudioFiles(playlistFilesIn, ref _FilesInError);
                if (filesOut.Count > 0)
                {
                    _NumFilesAdding++;
                    _AddFilteredFiles(string.Empty, filesOut.ToArray());
                }
            }
            catch (Exception t)
            {
                UTrace.TraceOut.Error(t);
                UTrace.TraceOut.Info(t.InnerException);
            }
        }

        private string _GetCurExtractingFilename()
        {
            string path; int startAt; int duration; bool resume; 
            RCEngineLib.EncoderType encoderType;
            RCEngineLib.EncoderQuality encoderQuality;

            // Reads back the path of the current track from the extract task; the other outputs
            // are discarded.
            _ExtractTrackTask.GetTrack(_CurExtractTrack, out path, out startAt, out encoderType, out encoderQuality, out duration, out resume);
            return path;
        }

        private int _GetTrackNum(String fullFilename)
        {
            // Takes the two characters at index 5 of the file name as the track number, so
            // Track07.cda gives 7. Names shorter than seven characters throw
            // ArgumentOutOfRangeException, and non-digits throw FormatException. _AddToExtract
            // subtracts one where it needs a zero-based index.
            string filename = System.IO.Path.GetFileName(fullFilename);
            return int.Parse(filename.Substring(5,2));
        }

        private bool _SwapTrackListItems(int iItemA, int iItemB)
        {
            UTrace.TraceOut.Info("--Entering _SwapTrackListItems");
            try
            {
                // Swaps two entries through the file collection and marks the project modified;
                // any exception returns false.
                _FileItems.SwapItems(iItemA, iItemB);
                ProjectModified = true;
                UTrace.TraceOut.Info("--Leaving _SwapTrackListItems");
                return true;
            }
            catch
            {
                UTrace.TraceOut.Info("--Leaving _SwapTrackListItems");
                return false;
            }
        }

        private void _AddToPlaylist(string mediaPath, string fileName)
        {
            // Joins mediaPath and the file name. With no separator, the entry is a root item
            // appended at the end, retried with numbered names on NameMatch, so a second song.mp3
            // becomes song (2).mp3. With a separator, the file goes into the container under that
            // path.
            int displaceVal = 2;
            string strPath = String.Format("{0}{1}", mediaPath, Path.GetFileName(fileName));
            RCEngineLib.ProjectResultType pRes = RCEngineLib.ProjectResultType.ProjectResultType_NameMatch;
            if (!strPath.Contains(Path.DirectorySeparatorChar.ToString()))
            {
                int nIndex = _PlaylistTask.ItemCount;

                while (pRes == RCEngineLib.ProjectResultType.ProjectResultType_NameMatch)
                {
                    pRes = _PlaylistTask.AddItem(strPath, fileName, nIndex);
                    // The next candidate name is built after every attempt, but it is used only
                    // when that attempt hit an existing name.
                    strPath = String.Format("{0}{1} ({2}){3}", mediaPath, Path.GetFileNameWithoutExtension(fileName), displaceVal++, Path.GetExtension(fileName));
                }

                if (pRes == RCEngineLib.ProjectResultType.ProjectResultType_Success)
                {
                    _FileItems.AddFileToUICollection(_PlaylistTask.GetItem(nIndex), Dispatcher);
                    _FileItems.UpdateContainerSize();
                }

                if (pRes != RCEngineLib.ProjectResultType.ProjectResultType_Success)
                {
					// FileNotFound maps to a missing-file error; any other failure is recorded as
					// a bad argument.
					RCEngineLib.FileErrorType errorcode = RCEngineLib.FileErrorType.FileErrorBadArgument;
					switch (pRes)
					{
						case RCEngineLib.ProjectResultType.ProjectResultType_FileNotFound:
							errorcode = RCEngineLib.FileErrorType.FileErrorFileMissing;
							break;
						case RCEngineLib.ProjectResultType.ProjectResultType_BadArgument:
							errorcode = RCEngineLib.FileErrorType.FileErrorBadArgument;
							break;
					}
					_FilesInError.Add(new FileListItem(fileName, errorcode));
                }
            }
            else
            {
                _PlaylistTask.fileContainer.AddFile(fileName, strPath);
            }
        }

        private void _AddToExtract(string mediaPath, QuickFindItem qfi, string extractPath, RCEngineLib.EncoderType et, RCEngineLib.EncoderQuality eq)
        {
            try
            {
                // The output name is the title, an underscore, the length in sectors and the
                // encoder extension, with bad characters trimmed; Intro with 12345 sectors and a
                // wma extension gives Intro_12345.wma. If the list already holds that name at
                // mediaPath, the earlier rip in the temp folder is added again and its reference
                // count raised, instead of ripping the track twice.
                string name = DiscTaskHelper.TrimBadFileNameChars(String.Format("{0}_{1}.{2}",qfi.Name, qfi.SectorsDuration.ToString(), EncodersDecoders.GetEncoderTypeExtension(et)));
                string outfile = Path.Combine(extractPath, name);

                if (_FileItems.Exists(Path.Combine(mediaPath, name)))
                {
                    string [] file = new string[1]; file[0] = outfile;
                    _AddFilteredFiles(string.Empty, file);

                    // Increment reference count for this track
                    foreach (ExtractedTrackItem extractedItem in _ExtractedItems)
                    {
                        if (String.Compare(Path.Combine(extractPath, name), extractedItem.Path, true) == 0) 
                        {
                            extractedItem.IncrementReferenceCount();
                            break;
                        }
                    }
                } 
                else 
                {
                    // A new track is queued zero-based, and album, artist and title tags are set
                    // only where present.
                    int trackNum = _GetTrackNum(qfi.Filename) - 1;  // zero based
                    _ExtractTrackTask.AddTrack(name, trackNum, et, eq);
                    _ExtractedFiles.Add(outfile);

                    if (qfi.Album != null)
                    {
                        _ExtractTrackTask.SetTrackTag(trackNum, RCEngineLib.TrackTagType.TrackTagAlbum, qfi.Album);
                    }

                    if (qfi.Artist != null)
                    {
                        _ExtractTrackTask.SetTrackTag(trackNum, RCEngineLib.TrackTagType.TrackTagArtist, qfi.Artist);
                    }

                    if (qfi.Name != null)
                    {
                        _ExtractTrackTask.SetTrackTag(trackNum, RCEngineLib.TrackTagType.TrackTagTitle, qfi.Name);
                    }
                }
            }
            catch (Exception t)
            {
                // A failure for one track is traced, and the caller's loop goes on with the rest.
                UTrace.TraceOut.Error(t);
            }
        }

        private void _DeleteExtractedFiles()
        {
            // Drops every ripped track's reference count to zero, then removes the default rip
            // folder. A plain delete is tried first; if it fails, each file is deleted, and when
            // all of them succeed the folder delete is tried again. A fallback rip folder is left
            // alone.
            UTrace.TraceOut.Info("--Entering _DeleteExtractedFiles");
            // Delete Extract tracks
            if (_ExtractedItems != null && _ExtractedItems.Count > 0)
            {
                foreach (ExtractedTrackItem extractedItem in _ExtractedItems)
                {
                    while (extractedItem.ReferenceCount > 0)
                    {
                        extractedItem.DecrementReferenceCount();
                    }
                }
            }

            if (_ExtractTaskTempDir == Path.Combine(Path.GetTempPath(), "JukeboxTask"))  // delete Jukebox specific temp dir
            {
                if (Directory.Exists(_ExtractTaskTempDir))
                {
                    try
                    {
                        Directory.Delete(_ExtractTaskTempDir);
                    }
                    catch
                    {
                        UTrace.TraceOut.Info("Directory not empty - cannot delete");
                        // Leftover converted files, don't want to delete files that aren't there to be reburned in the 
                        // disc without converting them again
                        bool fileError = false;
                        string[] files = Directory.GetFiles(_ExtractTaskTempDir);
                        foreach (string file in files)
                        {
                            try
                            {
                                File.Delete(file);
                            }
                            catch
                            {
                                fileError = true;
                            }
                        }
                        if (!fileError)
                        {
                            try
                            {
                                Directory.Delete(_ExtractTaskTempDir);
                            }
                            catch
                            {
                                UTrace.TraceOut.Info(string.Format("Directory cannot be deleted: {0}", _ExtractTaskTempDir));
                            }
                        }
                        else
                        {
                            UTrace.TraceOut.Info(string.Format("Directory cannot be deleted: {0}", _ExtractTaskTempDir));
                        }
                    }
                }
            }
            UTrace.TraceOut.Info("--Leaving _DeleteExtractedFiles");

        }

        private void _CleanupExtractTask()
        {
            // Resets the rip state after completion, error or cancel: the flags are restored,
            // _CurDiskTask is cleared, and the queue and counters are emptied.
            _CancelBurn = false;
            _PostAddCheckFiles = true;
            _CurDiskTask = null;
            _ExtractedFiles.Clear();
            _ExtractTrackTask.ClearTracks();
            ClearConvertVars();

            // Explicitly enabled here in case it was disabled by one of the handlers. This will prevent the control
            // from being disabled after any queued OnActivate() events are processed.
            QuickFindCtrl._AddFromLibrary.IsEnabled = true;
        }

        private void _PreAddItems(bool preClearFilesInError)
        {
            // Shows the wait cursor, disables the controls and marks the task busy. The error list
            // is cleared only when asked, so file-open can collect errors across several adds.
            TaskCursor = Cursors.Wait;
            DisableControls();
            Busy = true;
            if(preClearFilesInError)
            {
                _FilesInError.Clear();
            }
        }

        private void _PostAddItems(int numItemsAttempted)
        {
            // Reports errors using the attempted count, refreshes the list and enables the
            // controls again.
            TaskCursor = null;
            _CheckFileListDlg(numItemsAttempted, false);
            _FileItems.Refresh(Dispatcher, true);
            Busy = false;
            EnableControls();
        }

        private void _DeleteSelectedTracks()
        {
            // The indices of the selected items are sorted and removed from highest to lowest, so
            // earlier removals do not shift later ones; selecting 1 and 4 removes 4, then 1. Each
            // removed ripped track lowers its reference count, and tracks that reach zero leave
            // _ExtractedItems. Once none remain, saving is allowed again, and an emptied list
            // counts as unmodified.
            List<int> pItemsToDelete = new List<int>();

            foreach (FileInfoItem nextItem in FileBurnList.SelectedItems)
            {
                pItemsToDelete.Add(FileBurnList.Items.IndexOf(nextItem));
            }

            if (pItemsToDelete.Count > 0)
            {
                pItemsToDelete.Sort();
                ProjectModified = true;
            }

            List<ExtractedTrackItem> itemsToRemove = new List<ExtractedTrackItem>();
            // start at the end of the list so all entries can be removed w/o a problem
            for (int i = (pItemsToDelete.Count - 1); i > -1; i--)
            {
                // Decrement reference count for converted track if removing a converted track object
                foreach (ExtractedTrackItem extractedItem in _ExtractedItems)
                {
                    if (String.Compare(_PlaylistTask.GetItem(pItemsToDelete[i]).SourcePath, extractedItem.Path, true) == 0)
                    {                        
                        extractedItem.DecrementReferenceCount();
                        if (extractedItem.ReferenceCount == 0)
                        {
                            itemsToRemove.Add(extractedItem);
                        }
                    }
                }
                _PlaylistTask.RemoveItem(pItemsToDelete[i]);
            }
            // Remove extracted item object out of _ExtractedItems if the count is 0
            foreach (ExtractedTrackItem extractedItem in itemsToRemove)
            {
                _ExtractedItems.Remove(extractedItem);
            }
            itemsToRemove.Clear();
            if (_ExtractedItems.Count == 0)
            {
                UnableToSaveProject = false;
            }

            _FileItems.Refresh(Dispatcher, true);

            if (FileBurnList.Items.Count == 0)
            {
                ProjectModified = false;
            }
            UpdateDelUpDwnBtns();
        }

        private void _DeleteExtraFiles()
        {
            // Clears from the task the extra disc files that _CreateExtraFiles added.
            _PlaylistTask.ClearExtraFiles();
        }

        /// <summary>
        /// Fills in readable text for some error codes, then reports the errors. With 0 or 1
        /// attempted adds, only the first error is shown in a message box. During a burn, the list
        /// dialog asks whether to continue, and any answer but Yes returns true, meaning cancel.
        /// Otherwise the list is shown for information only.
        /// </summary>
        private bool _CheckFileListDlg(int numFilesAdding, bool burnAttempted)
        {
            bool bCancelAll = false;
            foreach (FileListItem nextItem in _FilesInError)
            {
                String strError = nextItem.ErrorText;
                if (nextItem.Error == RCEngineLib.FileErrorType.FileErrorMediaPath)
                {
                    // Media-path errors are filled in with the list of supported types.
                    strError = string.Format(RcAudio.Properties.Resources.ResourceManager.GetString("Audio_ErrorBadMediaPath"), SupportedAllFileTypesList);
                }
                else if (nextItem.Error == RCEngineLib.FileErrorType.FileErrorDRMRightsRevoked)
                {
                    strError = string.Format(RcAudio.Properties.Resources.ResourceManager.GetString("AudioCD_ErrorDRMRightsRevoked"), RxCertificates.ProductName);
                }
                else if (nextItem.Error == RCEngineLib.FileErrorType.FileErrorWMAProtected)
                {
                    strError = RcAudio.Properties.Resources.AudioCD_ErrorWMAProtected;
                }
                else if (nextItem.Error == RCEngineLib.FileErrorType.FileErrorBadArgument)
                {
                    if (numFilesAdding == 1)
                    {
                        // For a single add, the resource's placeholder is replaced by a line break
                        // and a new literal {0}, because doubled braces yield a single brace. The
                        // next line fills that {0} with the type list, so the list appears on its
                        // own line.
                        strError = string.Format(RcAudio.Properties.Resources.ResourceManager.GetString("Audio_ErrorInvalidFile"), String.Format("{0}{{0}}", Environment.NewLine));
                    }
                    else
                    {
                        strError = RcAudio.Properties.Resources.Audio_ErrorInvalidFile;
                    }
                    strError = string.Format(strError, SupportedAllFileTypesList);
                }
                // Codes not handled above keep the text from when they were recorded.
                nextItem.ErrorText = strError;
            }
            
            if (_FilesInError.Count > 0)
            {
                if (numFilesAdding <= 1)
                {
                    FileListItem fileItem = _FilesInError[0];
                    PluginMgr.Current.ShowMessageBox(this, fileItem.ErrorText, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else if (burnAttempted)
                {
                    StringBuilder sb = new StringBuilder(PelvaNia.Properties.Resources.RcsErrFilesNotRecorded);
                    sb.Append(" ");
                    sb.Append(PelvaNia.Properties.Resources.RcsContinue);

                    bCancelAll = (FileListDlg.Show(sb.ToString(), _FilesInError, FileListDlgButtons.YesNo, String.Empty, true) != FileListDlgResult.Yes) ? true : false;
                }
                else
                {
                    string errString = PelvaNia.Properties.Resources.RcsErrFilesNotAdded;
                    FileListDlg.Show(errString, _FilesInError, FileListDlgButtons.OK, String.Empty, true);
                }
            }

            return bCancelAll;
        }

        private void SaveAsM3UPlaylist(string path)
        {
            // Replaces any existing file, writes the M3U header, then writes one entry per task
            // item in order. autorun.inf, playlist.m3u and Launch.exe are skipped by name, and
            // items whose source is a folder are expanded into their audio files.
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }

            BinaryWriter writer = new BinaryWriter(System.IO.File.Create(path));
            AudioHelper.WriteM3UHeader(ref writer);

            int i, itemCount = (int)_PlaylistTask.ItemCount;

            for (i = 0; i < itemCount; i++ )
            {
                RCEngineLib.FileInfoPx pItem = _PlaylistTask.GetItem(i);

                string sourcePath = pItem.SourcePath;
                string mediaPath = _PlaylistTask.GetItem(i).MediaPath;
                // The file name is the part of the media path after its last backslash.
                string fileName = mediaPath.Remove(0, mediaPath.LastIndexOf('\\') + 1);

                if ((string.Compare(fileName, "autorun.inf") == 0) ||
                    (string.Compare(fileName, "playlist.m3u") == 0) ||
                    (string.Compare(fileName, "Launch.exe") == 0))
                {
                    continue;
                }

                if (Directory.Exists(sourcePath) == false)
                {
                    InitializeM3UEntry(ref writer, sourcePath);
                }
                else
                {
                    AddDirectoryM3UEntry(ref writer, sourcePath);
                }
            }

            writer.Close();
        }

        private void AddDirectoryM3UEntry(ref BinaryWriter writer, string sourcePath)
        {
            // Add Directory contents
            DirectoryInfo directoryInfo = new DirectoryInfo(sourcePath);

            // Adds the files matching each decoder pattern, one pattern at a time, then recurses
            // into each subfolder.
            foreach (string pattern in EncodersDecoders.GetSearchFilterList(EncodersDecoders.DecoderList))
            {
                FileInfo[] fileInfoList = directoryInfo.GetFiles(pattern);
                
                foreach (FileInfo audioFile in fileInfoList)
                {
                    InitializeM3UEntry(ref writer, sourcePath + System.IO.Path.DirectorySeparatorChar + audioFile.Name);
                }
            }

            // Recursive call to handle Directories in current Directory
            foreach(DirectoryInfo subDirectory in directoryInfo.GetDirectories())
            {
                AddDirectoryM3UEntry(ref writer, subDirectory.FullName);
            }
        }

        private void InitializeM3UEntry(ref BinaryWriter writer, string sourcePath)
        {
            // Title, author and duration come from the Windows Media Player object when one is
            // available. Otherwise the entry gets an empty title and author and a duration of 0.
            // The duration is truncated to whole seconds, so 245.7 becomes 245.
            WMPLib.IWMPPlayer4 wmpPlayer = AudioHelper.GetWMPInterface();
            string szTitle = string.Empty;
            string szAuthor = string.Empty;
            int nDuration = 0;

            if (wmpPlayer != null)
            {
                WMPLib.IWMPMedia wmpMedia = wmpPlayer.newMedia(sourcePath);
                if (wmpMedia != null)
                {
                    szTitle = wmpMedia.getItemInfo("Title");
                    szAuthor = wmpMedia.getItemInfo("Author");
                    nDuration = (int)wmpMedia.duration;
                }
            }

            AudioHelper.WriteM3UEntry(ref writer, szTitle, szAuthor, sourcePath, nDuration);
        }

        private void UpdateDelUpDwnBtns()
        {
            UTrace.TraceOut.Info("--Entering UpdateDelUpDwnBtns()");

            // Remove needs any selection. Moving needs exactly one selected item in a list of two
            // or more, with Up off at the top and Down off at the bottom. Save As Playlist needs
            // at least one item, and the empty-list note is refreshed.
            if (FileBurnList.SelectedIndex < 0)
            {
                CommonBtn__MoveDown_.IsEnabled = false;
                CommonBtn__MoveUp_.IsEnabled = false;
                CommonBtn__Remove_.IsEnabled = false;
            }
            else
            {
                CommonBtn__Remove_.IsEnabled = true;

                if (FileBurnList.SelectedItems.Count > 1 || 
                    FileBurnList.Items.Count <= 1)
                {
                    CommonBtn__MoveDown_.IsEnabled = false;
                    CommonBtn__MoveUp_.IsEnabled = false;
                }
                else if (FileBurnList.SelectedIndex == 0)
                {
                    CommonBtn__MoveUp_.IsEnabled = false;
                    CommonBtn__MoveDown_.IsEnabled = true;
                }
                else if (FileBurnList.SelectedIndex == (FileBurnList.Items.Count - 1))
                {
                    CommonBtn__MoveDown_.IsEnabled = false;
                    CommonBtn__MoveUp_.IsEnabled = true;
                }
                else
                {
                    CommonBtn__MoveDown_.IsEnabled = true;
                    CommonBtn__MoveUp_.IsEnabled = true;
                }
            }

            SaveAsPlaylist.IsEnabled = FileBurnList.Items.Count > 0 ? true : false;

            NotifyPropertyChanged("PostItContentVisibility");

            UTrace.TraceOut.Info("--Leaving UpdateDelUpDwnBtns()");
        }

        public Visibility PostItContentVisibility
        {
            get
            {
                // The note over the list is visible only while the list is empty.
                return FileBurnList.Items.Count <= 0 ? Visibility.Visible : Visibility.Hidden;
            }
        }

        private void PasteItems()
        {
            // Pastes file paths held on the clipboard as a file drop, adding them the same way as
            // dropped files.
            string[] droppedFiles = Clipboard.GetData(DataFormats.FileDrop) as string[];
            
            if ((droppedFiles != null) && (droppedFiles.Length > 0))
                _AddFiles(_FileItems.CurrentMediaPath, droppedFiles, true);
        }

        public void FileBurnListContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Rebuilds the menu each time it opens. Paste appears only when the clipboard holds
            // file paths, and an empty menu is hidden.
            FileBurnList_ContextMenu.Items.Clear();

            // Detect if clipboard has files to paste
            string[] droppedFiles = Clipboard.GetData(DataFormats.FileDrop) as string[];
            if ((droppedFiles != null) && (droppedFiles.Length > 0))
            {
                FileBurnList_ContextMenu.Items.Add(PasteContextMenuItem);
            }

            FileBurnList_ContextMenu.Visibility = FileBurnList_ContextMenu.Items.Count > 0 ? Visibility.Visible : Visibility.Hidden;
        }

        private bool ReorderFileListItem(int from, int to)
        {
            UTrace.TraceOut.Info("--Entering ReorderFileListItem");
            
            try
            {
                // Moves one item within the burn task for a drag inside the list; returns false if
                // the engine throws.
                _PlaylistTask.ReorderItem(from, to);
                ProjectModified = true;

                UTrace.TraceOut.Info("--Leaving ReorderFileListItem");
                return true;
            }
            catch
            {
                UTrace.TraceOut.Info("--Leaving ReorderFileListItem");
                return false;
            }
        }
#endregion

#region Project saving WPF Patterns 

        private void SaveProjectFile()
        {
            // Save project file
            JukeboxProjectInfo pi = new JukeboxProjectInfo();

            // Saves version 1 data holding the list as displayed. On success, the modified flag is
            // cleared and the main window's save folder and recent projects are updated; otherwise
            // a save error is shown.
            pi.Version = (uint)1;

            string strPath = Path.DirectorySeparatorChar.ToString();
             
            PopulateSaveFileList(strPath, ref pi.Files);

            ProjectFileInfo pfi = PelvaNia.Framework.RcProjectFile.ProjectSaveFile<JukeboxProjectInfo>(ProjectFileName, TaskInfo.Key, pi);
            if (pfi.Valid)
            {
                ProjectModified = false;
                ((PelvaNia.MainWindow)(Application.Current.MainWindow)).ProjectSavePath = Path.GetDirectoryName(ProjectFileName);
                ((PelvaNia.MainWindow)(Application.Current.MainWindow)).AddRecentProject(ProjectFileName);
            }
            else
            {
                PluginMgr.Current.ShowMessageBox(this, PelvaNia.Properties.Resources.RcsProjectSaveError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void PopulateSaveFileList(string mediaPath, ref JukeboxFileInfoList fileItems)
        {
            uint index = 0;
            // Each displayed item is stored as its disc path and source path, which is what
            // file-open reads back.
            foreach (FileInfoItem fileItem in _FileItems.DisplayedFiles)
            {
                fileItems.AddItem(new JukeboxSaveFileInfo(fileItem.MediaPath, fileItem.SourceFilePath));
                index++;
            }
        }
#endregion
    }
}
