using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using Valletra.RCPlugin.RcLabellerSupport;
using Valletra.PluginFramework;
using Valletra.WPF.Utils;
using Valletra.WPF.Windows;
using Valletra.WPF.Windows.Controls;
using PelvaNia;
using PelvaNia.Framework;
using RcAudio.Properties;

namespace RcAudio
{
	public partial class AudioCDTask : global::PelvaNia.Framework.RcTaskUI
	{

		/// <summary>
		/// Backs SupportedAllFileTypesList. The constructor fills it with the comma-delimited list
		/// of every audio extension, and _CheckFileListDlg inserts that list into its invalid-file
		/// and bad-path messages.
		/// </summary>
		public static DependencyProperty SupportedAllFileTypesList_Property =
			DependencyProperty.Register("SupportedAllFileTypesList", typeof(string), typeof(AudioCDTask));

		private const uint SAVEFILE_VERSION = 2;
		private const uint SAVEFILE_STARTTAG = 0xfafafafa;
		private const uint SAVEFILE_ENDTAG = 0xafafafaf;
		/// <summary>
		/// Seconds of lead-in given to the first track. AdjustPreGap and ReorderTrackListItem turn
		/// it into sectors with DiscTaskHelper.SecondsToSectors before writing Pregap.
		/// </summary>
		private const int FIRSTTRACK_PREGAP_SECONDS = 2;

		/// <summary>
		/// Backing text for DiscTypeInfo, which describes the disc in the selected drive or asks
		/// for one.
		/// </summary>
		private string _DiscTypeInfo;
		private EnginePx _EnginePx;
		/// <summary>
		/// Engine task that owns the CD's tracks. Row i of FileBurnList is taken to be track i
		/// here, and the move, delete and edit code relies on that when it turns list indexes into
		/// GetTrack calls.
		/// </summary>
		private AudioTaskPx _AudioCDTask;
		/// <summary>
		/// Engine task that rips CD tracks into files under _ExtractTaskTempDir before they can
		/// join the burn list.
		/// </summary>
		private ExtractTrackTaskPx _ExtractTrackTask;
		/// <summary>
		/// Whichever engine task is running, so that the progress Cancel command reaches it.
		/// _ConfigureJob points it at the burn task, _StartExtractTask at the rip task, and
		/// _CleanupExtractTask clears it.
		/// </summary>
		private DiscTaskPx _CurDiskTask;
		/// <summary>
		/// Wraps _AudioCDTask and exposes DisplayedFiles for the list. It shows changes made
		/// directly on the task only after Refresh is called.
		/// </summary>
		private TrackInfoItems _TrackItems;
		private ObservableCollection<TrackInfoItem> _TrackItemsView;
		/// <summary>
		/// Set when the user cancels. While it is set, the progress handlers show the canceling
		/// text in place of the phase text.
		/// </summary>
		private bool _CancelBurn;
		/// <summary>
		/// Zero-based index of the track being ripped. OnExtractTrackStart reports it, and the rip
		/// progress text shows it one-based.
		/// </summary>
		private int _CurExtractTrack;
		/// <summary>
		/// Files already ripped into the temp folder, each with a count of the list rows using it.
		/// A count that reaches zero on delete drops the entry, and a matching name on a later rip
		/// reuses the file.
		/// </summary>
		private List<ExtractedTrackItem> _ExtractedItems;
		/// <summary>
		/// CD tracks waiting to be ripped. extractDiscTask_OnComplete matches each finished rip to
		/// one of these by track number and removes it.
		/// </summary>
		private List<QuickFindItem> _ExtractItems;
		private bool _LabellerInstalled;
		private DriveList _DriveList;
		/// <summary>
		/// Folder for ripped files, a subfolder of the system temp path. If it cannot be created,
		/// the system temp path itself is used, and _DeleteExtractedFiles then leaves that folder
		/// alone.
		/// </summary>
		private string _ExtractTaskTempDir;
		/// <summary>
		/// When false, _AddFiles skips _PostAddFiles once, because a rip was started and its
		/// completion or failure handlers show the errors and re-enable the screen. _AddFiles and
		/// _CleanupExtractTask both set it back to true.
		/// </summary>
		private bool _PostAddCheckFiles = false;
		private List<string> _SupportedMusicFileTypesList;
		private List<string> _SupportedPlaylistFileTypesList;
		private List<string> _SupportedAllAudioFileTypesList;
		/// <summary>
		/// Number of inputs in the current add. With exactly 1, _CheckFileListDlg shows a plain
		/// message box instead of the list dialog. The burn file check sets -1 to force the list,
		/// and _CheckFileListDlg resets the value to 0.
		/// </summary>
		private int _NumFilesAdding;
		/// <summary>
		/// Errors collected while adding, loading or checking files before a burn. Each of those
		/// starts by clearing it, and _CheckFileListDlg turns it into messages.
		/// </summary>
		private Valletra.RCPlugin.RcBurnSupport.FileListItems _FilesInError;
		/// <summary>
		/// Nesting depth of ContainerBusy; controls come back only when it returns to zero.
		/// Interlocked is used because busy events can arrive off the UI thread.
		/// </summary>
		private long _ContainerBusyCount;
		private delegate void EnableControlsDelegate();
		private delegate void ContainerSizeSectorsChangedDelegate(long newSize);
		/// <summary>
		/// CurrentFile value from the last recording progress report. It is -1 before a burn, so
		/// the first report always counts as a new track.
		/// </summary>
		private long _SrcTrackIndex;
		/// <summary>
		/// Running track number shown while recording. It starts at 0 and goes up once for each new
		/// CurrentFile.
		/// </summary>
		private long _DestTrackNumber;
		/// <summary>
		/// Album-level title, performer, composer and UPC. _ConfigureJob writes them to the disc's
		/// CD-Text, and project files store them.
		/// </summary>
		private AlbumInfo _AlbumInfo;

		#region AudioCDTask
		/// <summary>
		/// Creates the engine tasks the screen works on and joins their events, the track list and
		/// QuickFind to the handlers below.
		/// </summary>
		public AudioCDTask()
		{
			// Must run first, because every named control used below is created by it.
			InitializeComponent();

			// Drive events from the shared engine keep DiscTypeInfo current. Each handler checks
			// the reporting drive against the selected one.
			_EnginePx = RxBurnEngine.GetEngine();
			_EnginePx.OnNewMedia += _EnginePx_OnNewMedia;
			_EnginePx.OnNoMedia += _EnginePx_OnNoMedia;
			_EnginePx.OnReading += _EnginePx_OnReading;
			AudioHelper.UseWMADRMDll(_EnginePx);

			// The burn task's lifecycle, file-check and normalize events go to the handlers in the
			// TaskPx and AudioTaskPx callback regions.
			_AudioCDTask = new AudioTaskPxClass();
			_AudioCDTask.OnStart += discTask_OnStart;
			_AudioCDTask.OnCheckMedia += discTask_OnCheckMedia;
			_AudioCDTask.OnInsertMedia += discTask_OnInsertMedia;
			_AudioCDTask.OnProgress += discTask_OnProgress;
			_AudioCDTask.OnPreEnd += discTask_OnPreEnd;
			_AudioCDTask.OnComplete += discTask_OnComplete;
			_AudioCDTask.OnError += discTask_OnError;
			_AudioCDTask.OnCancelled += discTask_OnCancelled;
			_AudioCDTask.OnEnd += discTask_OnEnd;
			_AudioCDTask.OnFileCheckBegin += audioTask_OnFileCheckBegin;
			_AudioCDTask.OnFileCheckProgress += audioTask_OnFileCheckProgress;
			_AudioCDTask.OnFileCheckInError += audioTask_OnFileCheckInError;
			_AudioCDTask.OnFileCheckEnd += audioTask_OnFileCheckEnd;
			_AudioCDTask.OnFileCheckCancelled += audioTask_OnFileCheckCancelled;
			_AudioCDTask.OnNormalizeBegin += audioTask_OnNormalizeBegin;
			_AudioCDTask.OnNormalizeProgress += audioTask_OnNormalizeProgress;
			_AudioCDTask.OnNormalizeEnd += audioTask_OnNormalizeEnd;
			_AudioCDTask.OnNormalizeCancelled += audioTask_OnNormalizeCancelled;

			// The rip task reports to its own handlers, and its completion handler adds the ripped
			// files to the list.
			_ExtractTrackTask = new ExtractTrackTaskPxClass();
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

			// The track collection is built over _AudioCDTask. Its busy begin and end events feed
			// ContainerBusy so they nest with other busy periods, and its size changes update the
			// footer's used-sector count.
			_TrackItems = new TrackInfoItems(_AudioCDTask);
			_TrackItems.OnContainerBusyBegin += _TrackItems_OnContainerBusyBegin;
			_TrackItems.OnContainerBusyEnd += _TrackItems_OnContainerBusyEnd;
			_TrackItems.ContainerSizeSectorsChanged += TrackItems_ContainerSizeSectorsChanged;
			_TrackItemsView = _TrackItems.DisplayedFiles;
			FileBurnList.ItemsSource = _TrackItemsView;

			_ExtractItems = new List<QuickFindItem>();
			_ExtractedItems = new List<ExtractedTrackItem>();
			_FilesInError = new FileListItems();
			_AlbumInfo = new AlbumInfo();
			// Ripped tracks go to an "AudioCDTask" folder under the user's temp path. The folder
			// is only created when a rip is about to start.
			_ExtractTaskTempDir = Path.Combine(Path.GetTempPath(), "AudioCDTask");
			_PostAddCheckFiles = true;

			// Extension filters for the Add Music dialog: decodable music, playlists, and all
			// audio together.
			_SupportedMusicFileTypesList = EncodersDecoders.GetSearchFilterList(EncodersDecoders.DecoderList);
			_SupportedPlaylistFileTypesList = EncodersDecoders.GetSearchFilterList(EncodersDecoders.PlaylistList);
			_SupportedAllAudioFileTypesList = EncodersDecoders.GetSearchFilterList(EncodersDecoders.AllAudioList);
			SupportedAllFileTypesList = EncodersDecoders.GetCommaDelimitedList(EncodersDecoders.GetList(EncodersDecoders.AllAudioList));

			// The labeller service is optional. When it is absent or not installed, the completion
			// screen hides the labeller button.
			Service labeller = PluginMgr.Current.ServiceList["RcLabeller"];
			DiscLabeller discLabeller = (labeller != null) ? labeller.GetService(typeof(DiscLabeller)) as DiscLabeller : null;
			_LabellerInstalled = (discLabeller != null) && discLabeller.IsInstalled;

			// The drive combo, the footer and burning share one DriveList. The combo's current
			// item is the selected drive that GetSelectedDrive returns elsewhere.
			_DriveList = new DriveList();
			DriveCombobox.ItemsSource = _DriveList;
			DriveCombobox.DisplayMemberPath = "Description";
			DriveCombobox.IsSynchronizedWithCurrentItem = true;
			DriveCombobox.SelectionChanged += DriveCombobox_SelectionChanged;
			BitBudgetFooter.ProjectType = BitBudgetFooterControl.ProjectTypes.BBBC_Audio;
			BitBudgetFooter.SetDriveList(_DriveList);

			// A plugin setting can hide QuickFind. Its add and insert-CD events go into the same
			// add paths that drag and drop uses.
			QFToggle.Visibility = MyPlugin.ShowQuickFind ? Visibility.Visible : Visibility.Collapsed;
			QFToggle.Click += QFToggle_Click;
			QuickFindCtrl.TaskUI = this;
			QuickFindCtrl.OnQuickFindAdding += _QuickFindAddEvent;
			QuickFindCtrl.OnQuickFindInsertAudioCD += _QuickFindInsertAudioCD;

			MainUIGrid.SizeChanged += MainUIGrid_SizeChanged;
			FileBurnList.DragOver += FileBurnList_DragOver;
			FileBurnList.Drop += FileBurnList_Drop;
			FileBurnList.KeyDown += FileBurnList_KeyDown;
			FileBurnList.MouseDoubleClick += FileBurnList_MouseDoubleClick;
			FileBurnList.SelectionChanged += FileBurnList_SelectionChanged;

			// Sets the buttons for the empty list and fills in the disc text for the drive
			// selected at start.
			UpdateInfoDelUpDwnSaveBtns();
			UpdateDiscTypeInfo();
		}

		/// <summary>
		/// Removes ripped temp files when the object is finalized. This runs on the finalizer
		/// thread, and _DeleteExtractedFiles touches only the extracted-item list and the file
		/// system.
		/// </summary>
		~AudioCDTask()
		{
			_DeleteExtractedFiles();
		}
		#endregion

		/// <summary>
		/// Keeps the table region exactly as wide as the grid, then recomputes how far the first
		/// column may grow.
		/// </summary>
		private void MainUIGrid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			MainTableRegion.Width = MainUIGrid.ActualWidth;
			MainTableRegion_SizeChanged(sender, e);
		}

		private void MainTableRegion_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Column 0 may take what is left after column 1 and column 2's minimum. Example: a
			// region 800 wide, column 1 at 8 and a column 2 minimum of 300 give a cap of 492, and
			// a column 0 already 600 wide is shrunk to 492 so the toolbar column keeps its room.
			MainTableRegionColumn0.MaxWidth = (Math.Min(MainTableRegion.ActualWidth, MainTableRegion.Width)) 
				- MainTableRegionColumn1.ActualWidth - MainTableRegionColumn2.MinWidth;
			if (MainTableRegionColumn0.ActualWidth > MainTableRegionColumn0.MaxWidth)
			{
				MainTableRegionColumn0.Width = new GridLength(MainTableRegionColumn0.MaxWidth);
			}
		}

		/// <summary>
		/// Checked puts QuickFind in column 0 with the splitter beside it, and moves the list and
		/// the empty-list note to column 2 with no left margin. Unchecked spreads both over all
		/// three columns and copies the right margin to the left.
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
				PostItContent.SetValue(Grid.ColumnSpanProperty, 3);
				PostItContent.SetValue(Grid.ColumnProperty, 0);
			}
		}

		private void DriveCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateDiscTypeInfo();
		}

		/// <summary>
		/// Only the selected drive's reading state is shown; other drives are ignored.
		/// </summary>
		private void _EnginePx_OnReading(DrivePx drive)
		{
			if (_DriveList != null && _DriveList.GetSelectedDrive() != null && drive.index == _DriveList.GetSelectedDrive().index)
			{
				DiscTypeInfo = PelvaNia.Properties.Resources.RcsReadingDisc;
			}
		}

		private void _EnginePx_OnNewMedia(DrivePx drive)
		{
			UpdateDiscTypeInfo(drive);
		}

		private void _EnginePx_OnNoMedia(DrivePx drive)
		{
			UpdateDiscTypeInfo(drive);
		}

		/// <summary>
		/// Refreshes the disc text for whichever drive is selected. It does nothing while
		/// _DriveList is null.
		/// </summary>
		private void UpdateDiscTypeInfo()
		{
			if (_DriveList != null)
			{
				UpdateDiscTypeInfo(_DriveList.GetSelectedDrive());
			}
		}
		/// <summary>
		/// Events from drives other than the selected one change nothing. With no selected drive
		/// the text is cleared, and drive is read only after that check, so a null passed from the
		/// parameterless overload never reaches drive.index.
		/// </summary>
		private void UpdateDiscTypeInfo(DrivePx drive)
		{
			if (_DriveList != null && _DriveList.GetSelectedDrive() != null)
			{
				if (drive.index == _DriveList.GetSelectedDrive().index)
				{
					// Disc information is read from the selected drive, which the index check has
					// shown to be the drive that raised the event.
					DiscPx disc = _DriveList.GetSelectedDrive()[DiscInfoType.DiskInfoTrack];
					DiscTypeInfo = DiscTaskHelper.GetDiscTypeString(disc, PelvaNia.Properties.Resources.RcsPleaseInsertDisc);
				}
			}
			else
			{
				DiscTypeInfo = string.Empty;
			}
		}

		#region Command Bindings
		private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Handled carries back whether the help page could be launched.
			if ((e.Parameter != null) && (e.Parameter is HelpArgs))
			{
				(e.Parameter as HelpArgs).Handled = Help.LaunchHelp("Audio_CD.chm::/rc_audio_make_cd.html");
			}
		}

		private void cmdBindingTutorial_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Handled carries back whether the tutorial could be launched.
			if ((e.Parameter != null) && (e.Parameter is HelpArgs))
			{
				(e.Parameter as HelpArgs).Handled = Help.LaunchTutorial("CD_from_files.htm");
			}
		}

		/// <summary>
		/// Prompts for a name only when the project has never been saved. A cancelled prompt skips
		/// the save and is reported through FileArgs, so the command's sender learns that nothing
		/// was written. Saving is refused while UnableToSaveProject is set, which happens once
		/// ripped temp files are in the list.
		/// </summary>
		private void cmdBindingFileSave_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;

			if (!UnableToSaveProject)
			{
				bool cancelled = false;

				if (string.IsNullOrEmpty(ProjectFileName))
				{
					ProjectFileName = AudioHelper.PromptForProjectSaveFileName(TaskInfo.DisplayName);
					if (string.IsNullOrEmpty(ProjectFileName))
					{
						cancelled = true;
					}
				}

				if (!cancelled)
				{
					SaveProjectFile();
				}

				if ((e.Parameter != null) && (e.Parameter is FileArgs))
				{
					(e.Parameter as FileArgs).Cancelled = cancelled;
				}
			}
			else
			{
				MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsStagedFiles,
					MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Always prompts for a name. A cancelled prompt keeps the current ProjectFileName, and
		/// nothing is written.
		/// </summary>
		private void cmdBindingFileSaveAs_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;

			if (!UnableToSaveProject)
			{
				bool cancelled = false;
				string projectName = AudioHelper.PromptForProjectSaveFileName(TaskInfo.DisplayName);
				if (!string.IsNullOrEmpty(projectName))
				{
					ProjectFileName = projectName;
					SaveProjectFile();
				}
				else
				{
					cancelled = true;
				}

				if ((e.Parameter != null) && (e.Parameter is FileArgs))
				{
					(e.Parameter as FileArgs).Cancelled = cancelled;
				}
			}
			else
			{
				MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsStagedFiles,
					MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Ignored while busy. The current project is discarded without asking only when it has no
		/// unsaved changes.
		/// </summary>
		private void cmdBindingFileNew_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;
			if (!Busy)
			{
				if (ProjectModified)
				{
					// Confirm the inention to create a new CD, that will destroy the current one
					MessageBoxResult result = 
						PluginMgr.Current.ShowMessageBox(this, PelvaNia.Properties.Resources.RcsCancelConfirm, MessageBoxButton.YesNo,
						MessageBoxImage.Question);

					if (result == MessageBoxResult.Yes)
					{
						ConfigureNewProject();
					}
				}
				else
				{
					ConfigureNewProject();
				}
			}
		}

		/// <summary>
		/// Busy and ContainerBusy bracket the whole load, so no add or burn can start part way
		/// through. Without a ProjectFileInfo parameter a fresh one is used, and its Valid flag
		/// decides whether anything loads.
		/// </summary>
		private void cmdBindingFileOpen_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;
			if (Busy)
			{
				return;
			}

			Busy = true;
			ContainerBusy(true);
			_FilesInError.Clear();
			PelvaNia.Framework.ProjectFileInfo projectInfo = new PelvaNia.Framework.ProjectFileInfo();
			if ((e.Parameter != null) && (e.Parameter is PelvaNia.Framework.ProjectFileInfo))
			{
				projectInfo = e.Parameter as PelvaNia.Framework.ProjectFileInfo;
			}

			if (projectInfo != null && projectInfo.Valid)
			{
				AudioCDProjectInfo savedProjectInfo = projectInfo.GetDataObject<AudioCDProjectInfo>();
				if (savedProjectInfo != null && savedProjectInfo.Valid)
				{
					// Clears the current project first, so loading replaces the list rather than
					// adding to it. The file name is set afterwards because ConfigureNewProject
					// empties it.
					ConfigureNewProject();
					_AlbumInfo.Title = savedProjectInfo.AlbumTitle;
					_AlbumInfo.Composer = savedProjectInfo.AlbumComposer;
					_AlbumInfo.Performer = savedProjectInfo.AlbumPerformer;
					_AlbumInfo.UPC = savedProjectInfo.AlbumUPC;
					ProjectFileName = projectInfo.FileName;
					foreach(Object item in savedProjectInfo.Files.Items)
					{
						AudioCDSaveFileInfo fileItem = item as AudioCDSaveFileInfo;
						if (fileItem != null)
						{
							TrackPx track = new TrackPxClass();
							track.FilePath = fileItem.SourcePath;
							// Project files store pregap in whole seconds; the engine works in
							// sectors.
							track.Pregap = (int)DiscTaskHelper.SecondsToSectors(fileItem.Pregap);
							track.ISRC = fileItem.ISRC;
							// The saved strings go into the CD-Text set that matches the UseDBCS
							// setting, and the other set is filled with empty strings.
							if (Settings.Default.UseDBCS)
							{
								// Shift-JIS CD-Text
								track.SetCDText(string.Empty, string.Empty, string.Empty);
								track.SetCDTextJPN(fileItem.TrackTitle, fileItem.TrackPerformer, fileItem.TrackComposer);
							}
							else
							{
								// English CD-Text
								track.SetCDTextJPN(string.Empty, string.Empty, string.Empty);
								track.SetCDText(fileItem.TrackTitle, fileItem.TrackPerformer, fileItem.TrackComposer);
							}

							// Rejected tracks are recorded for the error dialog. DRM problems are
							// recorded as a plain invalid file. The 99-track limit, WMA protection
							// and invalid data keep their project result so _CheckFileListDlg can
							// word them. A missing file is recorded as not found. Any other
							// result, OK included, records nothing.
							ProjectResultType addResult = _AudioCDTask.AddTrack(track);
							switch (addResult)
							{
								case ProjectResultType.DRMRightsRevoked:
								case ProjectResultType.DRMNoNotice:	// Invalid notice
								case ProjectResultType.DRMNoInfo:
									_FilesInError.Add(new FileListItem(track.FilePath, FileErrorType.Invalid), Dispatcher);
									break;
								case ProjectResultType.Only99Tracks:
								case ProjectResultType.WMAProtected:
								case ProjectResultType.Invalid:
									_FilesInError.Add(new FileListItem(track.FilePath, addResult), Dispatcher);
									break;
								case ProjectResultType.FileMissing:
									_FilesInError.Add(new FileListItem(track.FilePath, FileErrorType.FileNotFound), Dispatcher);
									break;
								default:
									break;
							}
						}
					}

					// The list is refreshed once after all tracks are added. ProjectModified is
					// cleared because a freshly loaded project matches its file. Errors are then
					// shown as for an add rather than a burn, and the first track's pregap is
					// fixed.
					_TrackItems.Refresh(Dispatcher);
					ProjectModified = false;
					_CheckFileListDlg(false);
					AdjustPreGap();
					UpdateInfoDelUpDwnSaveBtns();
				}
				else
				{
					PluginMgr.Current.ShowMessageBox(this, String.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsProjectLoadError"), ProjectFileName),
						MessageBoxButton.OK, MessageBoxImage.Error);
					// Clearing the name makes a later Save prompt for one instead of writing to
					// the file that failed to load.
					ProjectFileName = string.Empty;
				}
			}

			Busy = false;
			ContainerBusy(false);
		}
		
		/// <summary>
		/// Reads the older binary layout: a header of FileHeaderSize bytes, a start tag, a version,
		/// a file count, then two strings per entry read by ReadString. Only versions above 1 load;
		/// older files leave the project untouched and only reset the busy state.
		/// </summary>
		private void cmdBindingFileOpenLegacy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;
			if (Busy)
			{
				return;
			}

			Busy = true;
			ContainerBusy(true);
			LegacyProjectFileInfo projectInfo = null;
			if ((e.Parameter != null) && (e.Parameter is LegacyProjectFileInfo))
			{
				projectInfo = e.Parameter as LegacyProjectFileInfo;
			}

			_FilesInError.Clear();
			if (projectInfo != null && projectInfo.Valid)
			{
				BinaryReader fileReader = new BinaryReader(File.OpenRead(projectInfo.FileName));
				 // Skip file header
				fileReader.ReadBytes((int)LegacyProjectFileInfo.FileHeaderSize);

				// Skip StartTag
				fileReader.ReadUInt32();

				// Read version
				uint version = fileReader.ReadUInt32();

				if (version > 1)
				{
					ConfigureNewProject();

					uint fileCount = fileReader.ReadUInt32();

					Dictionary<int, string[]> fileList = new Dictionary<int, string[]>();
					int trackCount = 0;
					for (int i = 0; i < fileCount; ++i)
					{
						string[] props = new string[2] { LegacyProjectFileInfo.ReadString(ref fileReader), 
						                                 LegacyProjectFileInfo.ReadString(ref fileReader) };

						// An empty first string marks the album record. Its second string holds
						// fields that each end with a pipe, in the order title, performer,
						// composer, their three katakana forms, and UPC. Example:
						// "A|P|C|a|p|c|123|" gives title A and UPC 123; text after the last pipe
						// is never read.
						if (string.IsNullOrEmpty(props[0]))
						{
							// this is an album info entry
							int pipePos = 0;
							long count = 0;
							string title = "";
							string performer = "";
							string composer = "";
							string titleKatakana = "";
							string performerKatakana = "";
							string composerKatakana = "";
							string upc = "";
							while ((pipePos = props[1].IndexOf("|", 0)) > -1)
							{
								string token = props[1].Substring(0, pipePos);
								props[1] = props[1].Remove(0, pipePos + 1);

								switch (count)
								{
									case 0:
										title = token;
										break;
									case 1:
										performer = token;
										break;
									case 2:
										composer = token;
										break;
									case 3:
										titleKatakana = token;
										break;
									case 4:
										performerKatakana = token;
										break;
									case 5:
										composerKatakana = token;
										break;
									case 6:
										upc = token;
										break;
								}
								count++;
							}

							// UseDBCS decides whether the plain or the katakana album fields are
							// used.
							_AlbumInfo.Title = Settings.Default.UseDBCS ? titleKatakana : title;
							_AlbumInfo.Performer = Settings.Default.UseDBCS ? performerKatakana : performer;
							_AlbumInfo.Composer = Settings.Default.UseDBCS ? composerKatakana : composer;
							_AlbumInfo.UPC = upc;
						}
						else
						{
							// Track entries are keyed 0, 1, 2 and so on in file order, skipping
							// the album record, and are added in one call to _TrackItems.AddFiles.
							fileList.Add(trackCount++, props);
						}
					}

					_TrackItems.AddFiles(fileList, ref _FilesInError, Dispatcher);
					ProjectModified = false;
					_TrackItems.Refresh(Dispatcher);
					_CheckFileListDlg(false);
					AdjustPreGap();
					UpdateInfoDelUpDwnSaveBtns();
				}

				fileReader.Close();
			}

			Busy = false;
			ContainerBusy(false);
		}
		
		private void cmdBindingActivate_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Activating the task puts keyboard focus on Add Music.
			e.Handled = true;
			CommonBtn__Add_Music_.Focus();
		}
		#endregion

		#region Busy / Block methods
		private void _TrackItems_OnContainerBusyBegin()
		{
			ContainerBusy(true);
		}

		private void _TrackItems_OnContainerBusyEnd()
		{
			ContainerBusy(false);
		}

		/// <summary>
		/// Every true must be matched by a false. Example: a load takes the count to 1, a busy
		/// begin from _TrackItems takes it to 2, and its end brings it back to 1. Controls return
		/// only at the load's own false, when the count reaches 0.
		/// </summary>
		private void ContainerBusy(bool busy)
		{
			if (busy)
			{
				Interlocked.Increment(ref _ContainerBusyCount);
				DisableControls();
			}
			else
			{
				if (Interlocked.Decrement(ref _ContainerBusyCount) == 0)
				{
					EnableControls();
				}
			}
		}

		/// <summary>
		/// From a worker thread this waits on the UI thread with Invoke, so the controls are
		/// enabled before the caller goes on.
		/// </summary>
		private void EnableControls()
		{
			if (Dispatcher.Thread != Thread.CurrentThread)
			{
				// Enable on the UI thread
				EnableControlsDelegate enableControls = new EnableControlsDelegate(_EnableControls);
				Dispatcher.Invoke(DispatcherPriority.Normal, enableControls);
			}
			else
			{
				_EnableControls();
			}
		}
		
		/// <summary>
		/// Re-enables the screen and clears Busy. Move and Info are switched on here regardless of
		/// selection, while Remove follows the selection; callers that need exact button states
		/// also run UpdateInfoDelUpDwnSaveBtns.
		/// </summary>
		private void _EnableControls()
		{
			FileBurnList.AllowDrop = true;
			FileBurnList.IsEnabled = true;
			DriveCombobox.IsEnabled = true;
			UnlockPaths();
			EjectButton.IsEnabled = true;
			BitBudgetFooter.IsEnabled = true;
			CommonBtn__Add_Music_.IsEnabled = true;
			CommonBtn__MoveUp_.IsEnabled = true;
			CommonBtn__MoveDown_.IsEnabled = true;
			CommonBtn__Info_.IsEnabled = true;
			CommonBtn__Options_.IsEnabled = true;
			QFToggle.IsEnabled = true;
			QuickFindCtrl.IsEnabled = true;
			QuickFindCtrl._AddFromLibrary.IsEnabled = true;
			SaveAsPlaylist.IsEnabled = true;
			BurnButton.IsEnabled = true;
			EnableDisableDeleteBtn();
			Busy = false;
		}

		/// <summary>
		/// Uses the same thread rule as EnableControls.
		/// </summary>
		private void DisableControls()
		{
			if (Dispatcher.Thread != Thread.CurrentThread)
			{
				// Disable on the UI thread
				EnableControlsDelegate disableControls = new EnableControlsDelegate(_DisableControls);
				Dispatcher.Invoke(DispatcherPriority.Normal, disableControls);
			}
			else
			{
				_DisableControls();
			}
		}

		/// <summary>
		/// Clearing the selection fires FileBurnList_SelectionChanged, whose button update turns
		/// the move, remove and info buttons off. This method also sets Busy.
		/// </summary>
		private void _DisableControls()
		{
			FileBurnList.AllowDrop = false;
			FileBurnList.SelectedIndex = -1;
			FileBurnList.IsEnabled = false;
			DriveCombobox.IsEnabled = false;
			BitBudgetFooter.IsEnabled = false;
			CommonBtn__Add_Music_.IsEnabled = false;
			CommonBtn__Options_.IsEnabled = false;
			CommonBtn__Remove_.IsEnabled = false;
			CommonBtn__MoveUp_.IsEnabled = false;
			CommonBtn__MoveDown_.IsEnabled = false;
			CommonBtn__Info_.IsEnabled = false;
			QFToggle.IsEnabled = false;
			QuickFindCtrl.IsEnabled = false;
			QuickFindCtrl._AddFromLibrary.IsEnabled = false;
			EjectButton.IsEnabled = false;
			SaveAsPlaylist.IsEnabled = false;
			BurnButton.IsEnabled = false;
			Busy = true;
		}

		/// <summary>
		/// The collection can report size changes from the add worker's thread. The new size is
		/// therefore passed to the UI thread before the footer is touched.
		/// </summary>
		private void TrackItems_ContainerSizeSectorsChanged(object sender, ContainerSizeSectorsChangedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering TrackItems_ContainerSizeSectorsChanged()");
			if (Dispatcher.Thread != Thread.CurrentThread)
			{
				// Update on the UI thread
				ContainerSizeSectorsChangedDelegate ContainerSizeChanged = new ContainerSizeSectorsChangedDelegate(_TrackItems_ContainerSizeSectorsChanged);
				Dispatcher.Invoke(DispatcherPriority.Normal, ContainerSizeChanged, e.ContainerSizeSectors);
			}
			else
			{
				_TrackItems_ContainerSizeSectorsChanged(e.ContainerSizeSectors);
			}
			UTrace.TraceOut.Info("--Leaving TrackItems_ContainerSizeSectorsChanged()");
		}

		private void _TrackItems_ContainerSizeSectorsChanged(long newSize)
		{
			// The footer shows the project's size from these used sectors.
			BitBudgetFooter.ProjectUsedSectors = newSize;
		}
		#endregion

		#region Progress

		/// <summary>
		/// Only requests cancellation. The screen returns to Ready when the running task raises its
		/// cancelled event, and the flag makes progress reports show the canceling text until then.
		/// </summary>
		private void CmdBindingProgressCancel_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering CmdBindingProgressCancel_Executed()");
			_CurDiskTask.cancel();
			_CancelBurn = true;
			UTrace.TraceOut.Info("--Leaving CmdBindingProgressCancel_Executed()");
		}
		#endregion
		
		#region Complete

		/// <summary>
		/// Leaves the success screen: the task is unlocked, the list is shown again, and the
		/// controls are restored.
		/// </summary>
		private void CmdBindingDone_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering CmdBindingDone_Executed()");
			AudioHelper.UnlockTask(this);
			TaskUIState = TaskUIState.Ready;
			EnableControls();
			UTrace.TraceOut.Info("--Leaving CmdBindingDone_Executed()");
		}

		private void CmdBindingMakeAnother_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering CmdBindingMakeAnother_Executed()");
			TaskUIState = TaskUIState.Ready;
			UTrace.TraceOut.Info("--Leaving CmdBindingMakeAnother_Executed()");
		}

		/// <summary>
		/// Sends each valid track to the disc labeller with its CD-Text title, its performer and
		/// its length in seconds. An untitled track is named with the track text and its one-based
		/// position in two digits, so index 0 gets 01. The disc length is converted once from the
		/// summed sectors.
		/// </summary>
		private void CmdBindingDiscLabeler_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Service reg = PluginMgr.Current.ServiceList["RcLabeller"];
			if(reg != null)
			{
				DiscLabeller discLabeler = reg.GetService(typeof(DiscLabeller)) as DiscLabeller;
				if ((discLabeler != null) && discLabeler.IsInstalled)
				{
					long audioCDTimeUsed = 0;
					int numTracksOnCD = _AudioCDTask.TrackCount;
					for(int tcnt=0; tcnt<numTracksOnCD; tcnt++)
					{
						bool isValid = false;
						_AudioCDTask.IsTrackValid(tcnt, out isValid);
						if (isValid)
						{
							TrackPx track = _AudioCDTask.GetTrack(tcnt);
							string title, performer, composer;
							track.GetCDText(out title, out performer, out composer);
							audioCDTimeUsed += track.Length;
							if (string.IsNullOrEmpty(title))
							{
								title = string.Format("{0} {1:D2}", PelvaNia.Properties.Resources.RcsTrack, tcnt+1);
							}
							discLabeler.AddTrack(title, performer, DiscTaskHelper.SectorsToSeconds(track.Length));
						}
					}

					string discTitle = _AlbumInfo.Title;
					// An empty title or the unknown-album placeholder is replaced by the custom CD
					// title.
					if (string.IsNullOrEmpty(discTitle) || discTitle == PelvaNia.Properties.Resources.RcsUnknownAlbum)
					{
						discTitle = PelvaNia.Properties.Resources.RcsCustomCDTitle;
					}
					discLabeler.DiscTitle = discTitle;
					discLabeler.DiscDuration = DiscTaskHelper.SectorsToSeconds(audioCDTimeUsed);
					discLabeler.RunAudio();
				}
			}
		}

		private void CmdBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
		#endregion

		#region Error

		private void CmdBindingErrorOk_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering CmdBindingErrorOk_Executed()");
			AudioHelper.UnlockTask(this);
			TaskUIState = TaskUIState.Ready;
			EnableControls();
			UTrace.TraceOut.Info("--Leaving CmdBindingErrorOk_Executed()");
		}

		private void cmdBindingErrorExplain_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Help.LaunchHelp("RC_Online_Help.chm::/RC_main_recording_error.html");
		}

		private void CmdBindingErrorCancel_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering CmdBindingErrorCancel_Executed()");
			AudioHelper.UnlockTask(this);
			TaskUIState = TaskUIState.Ready;
			EnableControls();
			UTrace.TraceOut.Info("--Leaving CmdBindingErrorCancel_Executed()");
		}

		/// <summary>
		/// Resets the progress numbering as Burn_Click does, then runs the whole burn again,
		/// prompts included.
		/// </summary>
		private void CmdBindingErrorRetry_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering CmdBindingErrorRetry_Executed()");
			_SrcTrackIndex = -1;
			_DestTrackNumber = 0;
			StartBurn();
			UTrace.TraceOut.Info("--Leaving CmdBindingErrorRetry_Executed()");
		}

		#endregion

		/// <summary>
		/// A drive must be selected. The numbering reset makes the first progress report count as
		/// track 1.
		/// </summary>
		private void Burn_Click(object sender, RoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering Burn_Click()");
			if(_DriveList.GetSelectedDrive() == null)
			{
				MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsNoDriveDetected, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			_SrcTrackIndex = -1;
			_DestTrackNumber = 0;
			StartBurn();
			UTrace.TraceOut.Info("--Leaving Burn_Click()");
		}

		/// <summary>
		/// Locks the plugin UI for the setup and the Start call.
		/// </summary>
		private void StartBurn()
		{
			UTrace.TraceOut.Info("--Entering StartBurn()");
			PluginMgr.Current.LockUI(true);

			StartBurnCore();

			PluginMgr.Current.LockUI(false);
			UTrace.TraceOut.Info("--Leaving StartBurn()");
		}
		
		/// <summary>
		/// Each early exit re-enables the controls disabled here. The job is configured before the
		/// empty-list check, and an edited project that has a name is saved before the burn starts.
		/// </summary>
		private void StartBurnCore()
		{
			DisableControls();
			UTrace.TraceOut.Info("--Entering StartBurnCore()");
			_CancelBurn = false;
			// If a valid disc is found, start recording
			_ConfigureJob();
			if (FileBurnList.Items.Count == 0)
			{
				string errorString = PelvaNia.Properties.Resources.RcsErrorNoFilesToBurn;
				PluginMgr.Current.ShowMessageBox(this, errorString, MessageBoxButton.OK, MessageBoxImage.Error);
				EnableControls();
				return;
			}

			if (ProjectModified && !string.IsNullOrEmpty(ProjectFileName))
			{
				SaveProjectFile();
			}

			// The not-appendable warning has a checkbox that turns it off. That choice is saved
			// even when the user then answers No.
			if (Settings.Default.WarnDiscsNotAppendable)
			{
				string warningText = Properties.Resources.Audio_WarnNotAppendable;
				string continueText = PelvaNia.Properties.Resources.RcsContinue;
				warningText = warningText + Environment.NewLine + Environment.NewLine + continueText;

				bool checkBoxIsChecked = false;
				MessageBoxResult result = PluginMgr.Current.ShowMessageBox(this , warningText, MessageBoxButton.YesNo, 
										  MessageBoxImage.Question, out checkBoxIsChecked);
				if(checkBoxIsChecked)
				{
					Settings.Default.WarnDiscsNotAppendable = false;
					Settings.Default.Save();
				}

				// If the user selected "No", do not proceed
				if(result == MessageBoxResult.No)
				{
					EnableControls();
					return;
				}
			}

			// If the drive path cannot be locked, nothing starts.
			if (!CommonBurnDlg.TryLockPath(_CurDiskTask.drive, this))
			{
				EnableControls();
				return;
			}

			Busy = true;
			_FilesInError.Clear();
			// If Start fails, the error screen shows at once. Otherwise the outcome arrives
			// through the discTask_ callbacks.
			ProjectResultType result2 = _CurDiskTask.Start((StartDiscTaskType.StartStartDiscTask));
			if (result2 != ProjectResultType.OK)
			{
				EnableControls();
				AudioHelper.ShowError(result2, this, TaskUIState.Error, _AudioCDTask, null);
				AudioHelper.UnlockTask(this);
			}
			UTrace.TraceOut.Info("--Leaving StartBurnCore()");
		}

		#region TaskPx callbacks
		/// <summary>
		/// The engine has confirmed the cancel, so the screen goes back to the list with the task
		/// unlocked and controls restored.
		/// </summary>
		private void discTask_OnCancelled()
		{
			UTrace.TraceOut.Info("--Entering discTask_OnCancelled()");
			_CancelBurn = true;
			TaskUIState = TaskUIState.Ready;
			AudioHelper.UnlockTask(this);
			EnableControls();
			UTrace.TraceOut.Info("--Leaving discTask_OnCancelled()");
		}

		/// <summary>
		/// Any media the engine found is accepted.
		/// </summary>
		private void discTask_OnCheckMedia(DrivePx drive, out bool cancel)
		{
			UTrace.TraceOut.Info("--Entering discTask_OnCheckMedia()");
			cancel = false;
			UTrace.TraceOut.Info("--Entering discTask_OnCheckMedia()");
		}

		/// <summary>
		/// The success screen offers Done and, when it is installed, the labeller. Make Another
		/// stays hidden.
		/// </summary>
		private void discTask_OnComplete()
		{
 			UTrace.TraceOut.Info("--Entering discTask_OnComplete()");
			CompleteData.ShowDone = true;
			CompleteData.Text = PelvaNia.Properties.Resources.RcsTaskCompleteSuccess;
			CompleteData.ShowDiscLabeler = _LabellerInstalled;
			CompleteData.ShowMakeAnother = false;
			TaskUIState = TaskUIState.Success;
			AudioHelper.UnlockTask(this);
			BurnTaskHelper.PlaybackDINGSound();
			UTrace.TraceOut.Info("--Leaving discTask_OnComplete()");
		}

		private void discTask_OnEnd()
		{
 			UTrace.TraceOut.Info("--Entering discTask_OnEnd()");
			UTrace.TraceOut.Info("--Leaving discTask_OnEnd()");
		}

		/// <summary>
		/// Shows the engine's error on the error screen, whose buttons lead to the handlers in the
		/// Error region.
		/// </summary>
		private void discTask_OnError(TaskErrorPx Error)
		{
	    	UTrace.TraceOut.Info("--Entering discTask_OnError()");
			AudioHelper.ShowError(Error.Error, this, TaskUIState.Error, _AudioCDTask, Error);
			AudioHelper.UnlockTask(this);
			UTrace.TraceOut.Info("--Leaving discTask_OnError()");
		}

		/// <summary>
		/// Blocks the engine callback until the user answers. OK lets the task keep waiting for
		/// media; any other answer cancels it.
		/// </summary>
		private void discTask_OnInsertMedia(DrivePx drive, NeedMediaType mediaType, out bool cancel)
		{
			UTrace.TraceOut.Info("--Entering discTask_OnInsertMedia()");

			// Do not continue processing the request and wait for the user to close our call back
			if (CommonBurnDlg.PromptForMedia(this, drive, mediaType) == MessageBoxResult.OK)
			{
				cancel = false;
			}
			else
			{
				cancel = true;
			}

			UTrace.TraceOut.Info("--Leaving discTask_OnInsertMedia()");
		}

		private void discTask_OnPreEnd(RCEngineLib.ProjectResultType result)
		{
		}
		
		/// <summary>
		/// Fills the progress panel from the engine's report. The write and verify phases both read
		/// as recording, the image phase as saving, and unknown phases as blank; a pending cancel
		/// overrides all of them.
		/// </summary>
		private void discTask_OnProgress(TaskProgressPx progress)
		{
			UTrace.TraceOut.Info("--Entering discTask_OnProgress()");
			DiscTaskPx audioCDTask = _AudioCDTask as DiscTaskPx;

			ProgressData.Text = PelvaNia.Properties.Resources.RcsRecording;
			ProgressData.SpeedValuesVisibility = Visibility.Visible;
			ProgressData.CurrentSpeed = progress.CurrentSpeed;
			ProgressData.TargetSpeed = progress.TargetSpeed;
			ProgressData.Percent = progress.Percent;
			ProgressData.SecondsLeft = progress.TimeLeft;
			ProgressData.AdditionalText = _GetRecordingProgressString(progress);
			ProgressData.DriveText = audioCDTask.drive.GetDescription(PluginMgr.Current.Language);
			if (TaskUIState != TaskUIState.Busy)
			{
				TaskUIState = TaskUIState.Busy;
			}
			if (_CancelBurn == true)
			{
				ProgressData.Text = PelvaNia.Properties.Resources.RcsCanceling;
			}
			else
			{
				switch (progress.Phase)
				{
					case ProgressPhaseType.ProgressPhaseWrite:
						ProgressData.Text = PelvaNia.Properties.Resources.RcsRecording;
						break;
					case ProgressPhaseType.ProgressPhaseVerify:
						ProgressData.Text = PelvaNia.Properties.Resources.RcsRecording;
						break;
					case ProgressPhaseType.ProgressPhaseIso:
						ProgressData.Text = PelvaNia.Properties.Resources.RcsSavingImage;
						break;
					default:
						ProgressData.Text = "";
						break;
				}
			}
			UTrace.TraceOut.Info("--Leaving discTask_OnProgress()");
		}

        private void discTask_OnStart()
		{
		}
		#endregion

		#region AudioTaskPx callbacks
		/// <summary>
		/// Resets the panel before the engine checks the files it is about to record.
		/// </summary>
		private void audioTask_OnFileCheckBegin()
		{
			UTrace.TraceOut.Info("--Entering audioTask_OnFileCheckBegin()");
			ProgressData.IsCancelEnabled = true;
			ProgressData.Text = "";
			ProgressData.AdditionalText = "";
			ProgressData.SecondsLeft = 0;
			ProgressData.Percent = 0;
			UTrace.TraceOut.Info("--Leaving audioTask_OnFileCheckBegin()");
		}

		/// <summary>
		/// Runs after the pre-burn file check. Errors found by audioTask_OnFileCheckInError are
		/// shown as a list with OK and Cancel, the -1 ruling out the single-file message box, and
		/// Cancel stops the burn. If every track failed, the burn stops even after OK. Example: 3
		/// tracks with 1 error and OK burn the other 2; 3 tracks with 3 errors and OK show a
		/// warning and cancel.
		/// </summary>
		private void audioTask_OnFileCheckEnd(out bool cancel)
		{
			UTrace.TraceOut.Info("--Entering audioTask_OnFileCheckEnd()");
			cancel = false;
			if (_FilesInError.Count > 0)
			{
				_NumFilesAdding = -1;
				cancel = _CheckFileListDlg(true);
				string title = Properties.Resources.AudioCD_DiscName;
				int trackCount = _AudioCDTask.TrackCount;

				if (!cancel && (trackCount == _FilesInError.Count))
				{
					string msg = PelvaNia.Properties.Resources.RcsErrorNoFilesToBurnAfterError;
					string finalMsg = string.Format(msg, title);
					PluginMgr.Current.ShowMessageBox(this, finalMsg, MessageBoxButton.OK,
						MessageBoxImage.Warning);
					cancel = true;
				}
			}
			// A stopped burn releases the drive path lock and returns to the list.
			if (cancel)
			{
				UnlockPaths();
				EnableControls();
				ProgressData.Text = PelvaNia.Properties.Resources.RcsCanceling;
				TaskUIState = TaskUIState.Ready;
			}
			else
			{
				ProgressData.SecondsLeft = 0;
				ProgressData.Percent = 0;
			}
			UTrace.TraceOut.Info("--Leaving audioTask_OnFileCheckEnd()");
		}

		/// <summary>
		/// Records one failing file with the text for its reason. DrmOperationForbidden and any
		/// reason not listed keep empty text, and the check goes on to the next file.
		/// </summary>
		private void audioTask_OnFileCheckInError(string path, FileErrorType reason,
			out bool cancel)
		{
			UTrace.TraceOut.Info("--Entering audioTask_OnFileCheckInError()");
			_CancelBurn = false;
			TaskUIState = TaskUIState.Ready;
			string error = "";
			switch (reason)
			{
				case FileErrorType.InvalidChars:
					error = PelvaNia.Properties.Resources.RcsErrInvalidChars;
					break;
				case FileErrorType.AlreadyInUse:
					error = PelvaNia.Properties.Resources.RcsErrFileBusy;
					break;
				case FileErrorType.FileNotFound:
					error = PelvaNia.Properties.Resources.RcsErrFileMissing;
					break;
				case FileErrorType.NameTooLong:
					error = PelvaNia.Properties.Resources.RcsErrFileNameTooLong;
					break;
				case FileErrorType.SizeTooLarge:
					error = PelvaNia.Properties.Resources.RcsErrFileSizeTooLarge;
					break;
				case FileErrorType.DrmRightsRevoked:
					error = string.Format(Properties.Resources.ResourceManager.GetString("AudioCD_ErrorDRMRightsRevoked"),
						RxCertificates.ProductName);
					break;
				case FileErrorType.WmaProtected:
					error = Properties.Resources.AudioCD_ErrorWMAProtected;
					break;
				case FileErrorType.DrmOperationForbidden:
					// Leave this blank, as the default error message already says it
					break;
			}

			_FilesInError.Add(new FileListItem(path, reason, error));
			cancel = false;
			UTrace.TraceOut.Info("--Leaving audioTask_OnFileCheckInError()");
		}

		/// <summary>
		/// The file check reports no speeds, only percent and seconds left.
		/// </summary>
		private void audioTask_OnFileCheckProgress(int percent, int timeLeft, out bool cancel)
		{
			UTrace.TraceOut.Info("--Entering audioTask_OnFileCheckProgress()");
			if (TaskUIState != TaskUIState.Busy)
			{
				TaskUIState = TaskUIState.Busy;
			}
			if (_CancelBurn == true)
			{
				ProgressData.Text = PelvaNia.Properties.Resources.RcsCanceling;
			}
			else
			{
				ProgressData.Text = PelvaNia.Properties.Resources.RcsProjectRunning;
			}
			ProgressData.Percent = percent;
			ProgressData.IsCancelEnabled = true;
			ProgressData.SecondsLeft = timeLeft;
			cancel = false;
			UTrace.TraceOut.Info("--Leaving audioTask_OnFileCheckProgress()");
		}

		/// <summary>
		/// A cancelled file check cancels the whole burn task.
		/// </summary>
		private void audioTask_OnFileCheckCancelled()
		{
			UTrace.TraceOut.Info("--Entering audioTask_OnFileCheckCancelled()");
			(_AudioCDTask as DiscTaskPx).cancel();

			UTrace.TraceOut.Info("--Leaving audioTask_OnFileCheckCancelled()");
		}

		private void audioTask_OnNormalizeBegin()
		{
		}

		/// <summary>
		/// Normalizing has no progress display, and the burn always continues after it.
		/// </summary>
		private void audioTask_OnNormalizeEnd(out bool cancel)
		{
			UTrace.TraceOut.Info("--Entering audioTask_OnNormalizeEnd()");
			cancel = false;
			UTrace.TraceOut.Info("--Leaving audioTask_OnNormalizeEnd()");
		}

		private void audioTask_OnNormalizeProgress(int a, int b, out bool cancel)
		{
			UTrace.TraceOut.Info("--Entering audioTask_OnNormalizeProgress()");
			cancel = false;
			UTrace.TraceOut.Info("--Leaving audioTask_OnNormalizeProgress()");
		}

		private void audioTask_OnNormalizeCancelled()
		{
		}

		#endregion

		public string SupportedAllFileTypesList
		{
			get { return (string)GetValue(SupportedAllFileTypesList_Property); }
			set { SetValue(SupportedAllFileTypesList_Property, value); }
		}

		#region ExtractTrackTask Callbacks
		/// <summary>
		/// Adding from the library stays off while a rip runs. _CleanupExtractTask and
		/// _CheckFileListDlg turn it back on.
		/// </summary>
		private void _ExtractTrackTask_OnExtractTrackStart(int index)
		{
			UTrace.TraceOut.Info("--Entering _ExtractTrackTask_OnExtractTrackStart()");
			QuickFindCtrl._AddFromLibrary.IsEnabled = false;
			_CurExtractTrack = index;
			UTrace.TraceOut.Info("--Leaving _ExtractTrackTask_OnExtractTrackStart()");
		}

		/// <summary>
		/// An existing output file with the same name is always overwritten.
		/// </summary>
		private void _ExtractTrackTask_OnFileReplace(string FilePath, int numberOfCollisions, 
				out ReplaceResultType replacetype)
		{
			UTrace.TraceOut.Info("--Entering _ExtractTrackTask_OnFileReplace()");
			replacetype = ReplaceResultType.Replace;
			UTrace.TraceOut.Info("--Leaving _ExtractTrackTask_OnFileReplace()");
		}

		/// <summary>
		/// Drops the rip queue and restores the screen; nothing from this rip was added to the
		/// list.
		/// </summary>
		private void extractDiscTask_OnCancelled()
		{
			UTrace.TraceOut.Info("--Entering extractDiscTask_OnCancelled()");
			_CancelBurn = false;
			TaskUIState = TaskUIState.Ready;
			_CleanupExtractTask();
			EnableControls();
			AudioHelper.UnlockTask(this);
			UTrace.TraceOut.Info("--Leaving extractDiscTask_OnCancelled()");
		}
		
		private void extractDiscTask_OnCheckMedia(DrivePx drive, out bool cancel)
		{
			UTrace.TraceOut.Info("--Entering extractDiscTask_OnCheckMedia()");
			cancel = false;
			UTrace.TraceOut.Info("--Leaving extractDiscTask_OnCheckMedia()");
		}

		/// <summary>
		/// Matches each ripped track to its queued CD item. The second value from GetTrack is
		/// compared with the zero-based number that _ConfigureExtractTask passed to AddTrack.
		/// Example: "Track07.cda" parses to 7, so it matches the value 6.
		/// </summary>
		private void extractDiscTask_OnComplete()
		{
			UTrace.TraceOut.Info("--Entering extractDiscTask_OnComplete()");
			CompleteData.ShowDone = false;
			CompleteData.Text = PelvaNia.Properties.Resources.RcsTaskCompleteSuccess;
			CompleteData.ShowDiscLabeler = false;
			CompleteData.ShowMakeAnother = false;
			TaskUIState = TaskUIState.Ready;

			int trackCount = _ExtractTrackTask.TrackCount;
			for (int i = 0; i < trackCount; ++i)
			{
				string outfilepath;
				int srcTrackSectors;
				EncoderType encodeType;
				EncoderQuality encodeQuality;
				int destTrackSectors;
				bool isTrackValid;
				_ExtractTrackTask.GetTrack(i, out outfilepath, out srcTrackSectors, 
						out encodeType, out encodeQuality, out destTrackSectors, out isTrackValid);
				foreach (QuickFindItem item in _ExtractItems)
				{
					UTrace.TraceOut.Info("parsing {0}", item.Filename);
					if (_GetTrackNum(item.Filename) - 1 == srcTrackSectors)
					{
						UTrace.TraceOut.Info("Calling _TrackItems.AddExtractedFile({0}, {1})", item.Filename, outfilepath);
						_TrackItems.AddExtractedFile(item, outfilepath, ref _FilesInError, Dispatcher);
						// Removing the matched item is followed at once by break, so the foreach
						// never steps past the change.
						_ExtractItems.Remove(item);

						// A newly ripped file starts with one user. The project cannot be saved
						// while it points at temp files.
						_ExtractedItems.Add(new ExtractedTrackItem(outfilepath, 1));
						UnableToSaveProject = true;
						ProjectModified = true;
						break;
					}
				}
			}
			// Errors are shown here because _AddFiles skipped showing them when the rip started.
			_CheckFileListDlg(false);
			AdjustPreGap();
			_CleanupExtractTask();
			AudioHelper.UnlockTask(this);
			UTrace.TraceOut.Info("--Leaving extractDiscTask_OnComplete()");
		}

		private void extractDiscTask_OnPreEnd(ProjectResultType result)
		{
		}

		/// <summary>
		/// Fills the album info from the ripped disc's CD-Text only while it is still empty, so
		/// names the user set or loaded are kept.
		/// </summary>
		private void extractDiscTask_OnEnd()
		{
			UTrace.TraceOut.Info("--Entering extractDiscTask_OnEnd()");
			if (_AlbumInfo.IsEmpty)
			{
				PopulateAlbumInfo(((DiscTaskPx)_ExtractTrackTask).drive[DiscInfoType.DiskInfoTrack], ref _AlbumInfo);
			}
			UTrace.TraceOut.Info("--Leaving extractDiscTask_OnEnd()");
		}

		private void extractDiscTask_OnError(TaskErrorPx Error)
		{
			UTrace.TraceOut.Info("--Entering extractDiscTask_OnError()");
			AudioHelper.ShowError(Error.Error, this, TaskUIState.Error, _ExtractTrackTask, Error);
			_CleanupExtractTask();
			AudioHelper.UnlockTask(this);
			UTrace.TraceOut.Info("--Leaving extractDiscTask_OnError()");
		}

		/// <summary>
		/// Rip progress shows no speeds. Its text counts tracks one-based against the rip task's
		/// total.
		/// </summary>
		private void extractDiscTask_OnProgress(TaskProgressPx progress)
		{
			UTrace.TraceOut.Info("--Entering extractDiscTask_OnProgress()");
			DiscTaskPx audioCDTask = _ExtractTrackTask as DiscTaskPx;

			ProgressData.SpeedValuesVisibility = Visibility.Hidden;
			ProgressData.Percent = progress.Percent;
			ProgressData.SecondsLeft = progress.TimeLeft;
			ProgressData.AdditionalText = AudioHelper.GetConvertProgressAddtionalText(_ExtractTrackTask, _CurExtractTrack);
			ProgressData.DriveText = audioCDTask.drive.GetDescription(PluginMgr.Current.Language);
			if (TaskUIState != TaskUIState.Busy)
			{
				TaskUIState = TaskUIState.Busy;
			}
			if (_CancelBurn == true)
			{
				ProgressData.Text = PelvaNia.Properties.Resources.RcsCanceling;
			}
			else
			{
				ProgressData.Text = string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsConverting"), 
						(_CurExtractTrack + 1), _ExtractTrackTask.TrackCount);
			}
			UTrace.TraceOut.Info("--Leaving extractDiscTask_OnProgress()");
		}

		private void extractDiscTask_OnStart()
		{
			UTrace.TraceOut.Info("--Entering extractDiscTask_OnStart()");
			_CurExtractTrack = 0;
			UTrace.TraceOut.Info("--Leaving extractDiscTask_OnStart()");
		}
		#endregion

		#region Drag and Drop
		/// <summary>
		/// Only file drops are accepted, as copies.
		/// </summary>
		private void FileBurnList_DragOver(object sender, DragEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering FileBurnList_DragOver()");
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effects = DragDropEffects.Copy;
			}
			else
			{
				e.Effects = DragDropEffects.None;
			}
			UTrace.TraceOut.Info("--Leaving FileBurnList_DragOver()");
		}

		/// <summary>
		/// Dropped files go through the normal add path with the selection kept. A drop that
		/// carries no files is handled as a reorder inside the list, using the positions the list
		/// recorded for the dragged row.
		/// </summary>
		private void FileBurnList_Drop(object sender, DragEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering FileBurnList_Drop()");
			string[] filesDropped = e.Data.GetData(DataFormats.FileDrop) as string[];
			if ((filesDropped != null) && (filesDropped.Length > 0))
			{
				List<String> filesAdded = FilterFilesToList(filesDropped);
				int selectedIndex = FileBurnList.SelectedIndex;

				_AddFiles(filesAdded.ToArray());
				FileBurnList.SelectedIndex = selectedIndex;
			}
			//check for reordering
			else if (FileBurnList.IndexRemoved >= 0 && FileBurnList.InsertionIndex >= 0)
			{
				ReorderTrackListItem(FileBurnList.IndexRemoved, FileBurnList.InsertionIndex);
			}

			UTrace.TraceOut.Info("--Leaving FileBurnList_Drop()");
		}
		#endregion
	
		/// <summary>
		/// The toolbar buttons follow each change of selection.
		/// </summary>
		private void FileBurnList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering FileBurnList_SelectionChanged()");
			UpdateInfoDelUpDwnSaveBtns();
			UTrace.TraceOut.Info("--Leaving FileBurnList_SelectionChanged()");
		}

		/// <summary>
		/// Column 2 must fit both button panels, and once the toolbar is measured column 0 is
		/// capped to whatever is left.
		/// </summary>
		private void _ToolBarContent_Loaded(object sender, RoutedEventArgs e)
		{
			MainTableRegionColumn2.MinWidth = BtnLtStackPanel.ActualWidth + BtnRtStackPanel.ActualWidth;
			MainTableRegionColumn0.MaxWidth = MainTableRegion.ActualWidth - MainTableRegionColumn1.ActualWidth - MainTableRegionColumn2.MinWidth;
		}

		/// <summary>
		/// Opens the Windows Forms file dialog with three filters, remembers the folder of the
		/// selection, adds every chosen file, and then restores the list selection.
		/// </summary>
		private void _AddMusicButton_Click(object sender, RoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering _AddMusicButton_Click()");
			int lastSelectedIndex = FileBurnList.SelectedIndex;
			
			System.Windows.Forms.OpenFileDialog openFileDlg = new System.Windows.Forms.OpenFileDialog();

			openFileDlg.ValidateNames = true;
			openFileDlg.Multiselect = true;

			string extensionString = string.Empty;
			StringBuilder filterString = new StringBuilder();
			AudioHelper.BuildFilterString(_SupportedAllAudioFileTypesList, out extensionString);
			// Each resource format gets the extension list twice: once for the visible description
			// and once for the pattern in a "description|pattern" filter pair. FilterIndex 1
			// selects the first pair, the all-music entry.
			filterString.Append(string.Format(Properties.Resources.ResourceManager.GetString("Audio_AllMusic"),
				extensionString, extensionString));
			filterString.Append("|");
			AudioHelper.BuildFilterString(_SupportedMusicFileTypesList, out extensionString);
			filterString.Append(string.Format(Properties.Resources.ResourceManager.GetString("Audio_MusicFiles"),
				extensionString, extensionString));
			filterString.Append("|");
			AudioHelper.BuildFilterString(_SupportedPlaylistFileTypesList, out extensionString);
			filterString.Append(string.Format(Properties.Resources.ResourceManager.GetString("Audio_PlaylistFiles"),
				extensionString, extensionString));
			openFileDlg.Filter = filterString.ToString();
			openFileDlg.FilterIndex = 1;

			openFileDlg.RestoreDirectory = true;
			openFileDlg.Multiselect = true;
			openFileDlg.CheckFileExists = true;

			// Get the last Search Browse Location used
			openFileDlg.InitialDirectory = AudioHelper.GetSavedBrowsePath(AudioHelper.BrowsePathType.BPT_AUDIOCD);

			if (openFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Save the lastusedfolder settings
				string entireFileNameString = openFileDlg.FileName;
				// The folder of the first selected file becomes the next start folder.
				string path = System.IO.Path.GetDirectoryName(entireFileNameString);

				AudioHelper.SetSavedBrowsePath(AudioHelper.BrowsePathType.BPT_AUDIOCD, path);
				_AddFiles(openFileDlg.FileNames);
			}

			FileBurnList.SelectedIndex = lastSelectedIndex;

			UpdateInfoDelUpDwnSaveBtns();
			UTrace.TraceOut.Info("--Leaving _AddMusicButton_Click()");
		}

		private void _RemoveButton_Click(object sender, RoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering _RemoveButton_Click()");
			_DeleteSelectedTracks();
			UTrace.TraceOut.Info("--Leaving _RemoveButton_Click()");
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

		private void _MusicInfoButton_Click(object sender, RoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering _MusicInfoButton_Click()");
			EditSelectedTrackInformation();
			UTrace.TraceOut.Info("--Leaving _MusicInfoButton_Click()");
		}

		private void _MusicOptionsButton_Click(object sender, RoutedEventArgs e)
		{
			// Opens the shared options dialog for this task.
			PluginMgr.Current.ShowOptionsDlg(TaskInfo);
		}

		private void EjectButton_Click(object sender, RoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering EjectButton_Click()");
			if(_DriveList != null)
			{
				DrivePx selectedDrive = _DriveList.GetSelectedDrive();

				// Passes the selected drive, which may be null, to the shared eject handler.
				CommonBurnDlg.HandleEjectButtonClick(selectedDrive, this);
			}
			UTrace.TraceOut.Info("--Leaving EjectButton_Click()");
		}
		#region Key Down
		private void FileBurnList_KeyDown(object sender, KeyEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering FileBurnList_KeyDown()");
			// Delete removes the selected rows. Ctrl+V pastes with either Ctrl key. The keypad
			// plus and minus keys move the single selected track, and F2 opens its properties.
			switch (e.Key)
			{
				case System.Windows.Input.Key.Delete:
					_DeleteSelectedTracks();
					break;
				case System.Windows.Input.Key.V:
					if (((Keyboard.GetKeyStates(System.Windows.Input.Key.LeftCtrl) & KeyStates.Down) != KeyStates.Down) && 
						((Keyboard.GetKeyStates(System.Windows.Input.Key.RightCtrl) & KeyStates.Down) != KeyStates.Down))
						break;

					// Preserve the index so when we paste we end up at the bottom of the list (paste adds to the end)
					int lastSelectedIndex = FileBurnList.SelectedIndex;
					PasteItems();
					FileBurnList.SelectedIndex = lastSelectedIndex;
					break;
				case System.Windows.Input.Key.Add:
					// Track down
					_MoveItems(false);
					Keyboard.Focus(FileBurnList);
					break;
				case System.Windows.Input.Key.Subtract:
					// Track up
					_MoveItems(true);
					Keyboard.Focus(FileBurnList);
					break;
				case System.Windows.Input.Key.F2:
					EditSelectedTrackInformation();
					break;
				default:
					// No action
					break;
			}
			UTrace.TraceOut.Info("--Leaving FileBurnList_KeyDown()");
		}
		#endregion
		/// <summary>
		/// Works only when exactly one row is selected. The engine tracks and the displayed items
		/// are swapped together so row i keeps matching track i. Example: moving row 1 up swaps
		/// rows 0 and 1; the old first track takes the pregap of the other track, and AdjustPreGap
		/// gives the new first track two seconds.
		/// </summary>
		private void _MoveItems(bool Up)
		{
			if (FileBurnList.SelectedItems.Count == 1)
			{
				int prevIndex = FileBurnList.SelectedIndex;
				if (Up == true)
				{
					if (prevIndex > 0)  // not already first
					{
						_SwapTrackListItems(prevIndex - 1, prevIndex);
						_TrackItems.SwapItems(prevIndex - 1, prevIndex);
						// Only a swap that involves row 0 changes which track is first.
						if (prevIndex == 1)
						{
							AdjustPreGap();
						}
						FileBurnList.SelectedIndex = prevIndex - 1;
					}
				}
				else
				{
					if (prevIndex < FileBurnList.Items.Count - 1)
					{
						_SwapTrackListItems(prevIndex, prevIndex + 1);
						_TrackItems.SwapItems(prevIndex, prevIndex + 1);
						if (prevIndex == 0)
						{
							AdjustPreGap();
						}
						FileBurnList.SelectedIndex = prevIndex + 1;
					}
				}
			}
		}

		/// <summary>
		/// Opens properties only when the double click lands on a row, so a double click on empty
		/// space below the rows does nothing even with a selection. Rows without a generated
		/// container are skipped.
		/// </summary>
		private void FileBurnList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering FileBurnList_MouseDoubleClick()");
			if ((e.ChangedButton == MouseButton.Left) && (FileBurnList.SelectedItems.Count > 0))
			{
				ListBoxItem li = null;
				bool mouseOverItem = false;
				foreach (object itm in FileBurnList.Items)
				{
					li = FileBurnList.ItemContainerGenerator.ContainerFromItem(itm) as ListBoxItem;
					if (li != null)
					{
						if (li.IsMouseOver)
						{
							mouseOverItem = true;
							break;
						}
					}
				}
				if (mouseOverItem)
				{
					EditSelectedTrackInformation();
				}
			}
			UTrace.TraceOut.Info("--Leaving FileBurnList_MouseDoubleClick()");
		}

		///<summary>Show Track Properties menu item handler.</summary> 
		private void TrackProperties_Click(object sender, RoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering TrackProperties_Click()");
			EditSelectedTrackInformation();
			UTrace.TraceOut.Info("--Leaving TrackProperties_Click()");
		}

		#region paste
		private void PasteMenuItem_Click(object sender, RoutedEventArgs e)
		{
			PasteItems();
		}
		#endregion paste

		/// <summary>
		/// Saves the list as an M3U playlist unless ripped temp files are in it. The default name
		/// comes from the playlist title with spaces removed, and the chosen folder is remembered
		/// for next time.
		/// </summary>
		private void SaveAsPlaylist_Click(object sender, RoutedEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering SaveAsPlaylist_Click()");
			if (!UnableToSaveProject)
			{
				SaveFileDialog sfd = new SaveFileDialog();

				sfd.OverwritePrompt = true;
				sfd.RestoreDirectory = true;
				sfd.ValidateNames = true;
				sfd.FilterIndex = 0;
				sfd.FileName = AudioHelper.GenerateDefaultFileName(RcAudio.Properties.Resources.Audio_SavePlaylist_Title.Replace(" ", ""), AudioHelper.PlaylistExtension);
				sfd.InitialDirectory = AudioHelper.SaveAsPlaylistPath;
				sfd.Filter = RcAudio.Properties.Resources.Audio_SavePlaylist_Filter;

				bool? dialogResult = sfd.ShowDialog(Application.Current.MainWindow);
				// ShowDialog returns null or false when no file was chosen.
				if (dialogResult == true && dialogResult != null)
				{
					AudioHelper.SaveAsPlaylistPath = Path.GetDirectoryName(sfd.FileName);
					SaveAsM3UPlaylist(sfd.FileName);
				}
			}
			else
			{
				MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsStagedFiles,
					MessageBoxButton.OK, MessageBoxImage.Error);
			}
			UTrace.TraceOut.Info("--Leaving SaveAsPlaylist_Click()");
		}

		#region private methods

		/// <summary>
		/// Empties the engine's tracks and the display, the rip queue and the ripped files, and
		/// resets the album info, the unsaveable flag and the project name. _DeleteExtractedFiles
		/// must run before _ExtractedItems is cleared, because it walks that list to release each
		/// file.
		/// </summary>
		private void ConfigureNewProject()
		{
			UTrace.TraceOut.Info("--Entering ConfigureNewProject()");
			_AudioCDTask.ClearTracks();
			_TrackItems.Refresh(Dispatcher);
			_ExtractItems.Clear();
			_DeleteExtractedFiles();
			_ExtractedItems.Clear();
			_AlbumInfo.Clear();
			UnableToSaveProject = false;
			UpdateInfoDelUpDwnSaveBtns();
			ProjectModified = false;
			ProjectFileName = string.Empty;
			UTrace.TraceOut.Info("--Leaving ConfigureNewProject()");
		}

		/// <summary>
		/// With no selection, move, remove and info are turned off. With a selection, remove and
		/// info are on; move is off for several selected rows or a one-row list, the first row can
		/// only go down, and the last row only up. Save as playlist needs at least one row, and the
		/// empty-list note's binding is told to recheck.
		/// </summary>
		private void UpdateInfoDelUpDwnSaveBtns()
		{
			UTrace.TraceOut.Info("--Entering UpdateInfoDelUpDwnBtns()");
			if (FileBurnList.SelectedIndex < 0)	//no selections
			{
				CommonBtn__MoveDown_.IsEnabled = false;
				CommonBtn__MoveUp_.IsEnabled = false;
				CommonBtn__Remove_.IsEnabled = false;
				CommonBtn__Info_.IsEnabled = false;
			}
			else
			{
				CommonBtn__Remove_.IsEnabled = true;
				CommonBtn__Info_.IsEnabled = true;

				//nothing to move if nothing is there!
				if (FileBurnList.SelectedItems.Count > 1 || FileBurnList.Items.Count <= 1)
				{
					//nothing to move
					CommonBtn__MoveDown_.IsEnabled = false;
					CommonBtn__MoveUp_.IsEnabled = false;
				}
				else if (FileBurnList.SelectedIndex == 0)
				{
					CommonBtn__MoveUp_.IsEnabled = false;
					CommonBtn__MoveDown_.IsEnabled = true;
				}
				else if (FileBurnList.SelectedIndex == FileBurnList.Items.Count - 1)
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

			SaveAsPlaylist.IsEnabled = FileBurnList.Items.Count == 0 ? false : true;

			NotifyPropertyChanged("PostItContentViisbility");

			UTrace.TraceOut.Info("--Leaving UpdateInfoDelUpDwnBtns()");
		}

		public Visibility PostItContentViisbility
		{
			// The note over the list is visible only while the list is empty.
			get
			{
				if (FileBurnList.Items.Count <= 0)
				{
					return Visibility.Visible;
				}

				return Visibility.Hidden;
			}
		}

		/// <summary>
		/// Points _CurDiskTask at the burn task and loads its drive, burn settings, album CD-Text
		/// and audio options. The burn settings come from a helper registered in the read-only
		/// settings under a fixed key. The task is set to eject and unlock the drive when it
		/// finishes.
		/// </summary>
		private void _ConfigureJob()
		{
			UTrace.TraceOut.Info("--Entering _ConfigureJob()");
			_CurDiskTask = null;

			// configure the audio task
			_CurDiskTask = _AudioCDTask as DiscTaskPx;

			if (_DriveList != null)
			{
				_CurDiskTask.drive = _DriveList.GetSelectedDrive();
			}

			IBurnSettingsConfigHelper burnSettingsConfigHelper = PluginMgr.Current.ReadOnlySettings["1A14564C-FB05-4017-BAD9-B57D8D5B9FF7"]
				as IBurnSettingsConfigHelper;

			burnSettingsConfigHelper.ConfigTaskWithSettings((_AudioCDTask as RecordDiscTaskPx));

			_SetCDText();
			_AudioCDTask.SetCDText(_AlbumInfo.Title, _AlbumInfo.Performer, _AlbumInfo.Composer);
			// Normalizing, its level and noise reduction come from user settings; the extended
			// audio check is always off.
			_AudioCDTask.EnableNormalize = Settings.Default.NormalizeTracks;
			_AudioCDTask.NormalizeLevel = Settings.Default.NormalizeTracksPercentage;
			_AudioCDTask.EnablePreEmphasis = Settings.Default.ReduceBackgroundNoise;
			_AudioCDTask.ExtendedAudioCheck = false;
			_CurDiskTask.EjectWhenDone = true;
			_CurDiskTask.UnlockWhenDone = true;
			_CancelBurn = false;
			UTrace.TraceOut.Info("--Leaving _ConfigureJob()");
		}

		private void _SetCDText()
		{
			UTrace.TraceOut.Info("--Entering _SetCDText()");
			long numTracks = _AudioCDTask.TrackCount;

			for (int trackDex = 0; trackDex < numTracks; ++trackDex)
			{
				bool isValid = false;
				_AudioCDTask.IsTrackValid(trackDex, out isValid);
				TrackPx track = null;
				if (isValid)
				{
					track = _AudioCDTask.GetTrack(trackDex);
				}

				if (track != null)
				{
					string title, titleKatakana, performer, performerKatakana, composer, composerKatakana;
					track.GetLookupInfo(out title, out performer, out composer, out titleKatakana);

					if ((title == null) || (title.Length == 0))
					{
						StringBuilder unknownSongTitle = new StringBuilder();
						unknownSongTitle.AppendFormat("{0} {1}", Properties.Resources.AudioCD_Track, trackDex + 1);

						title = unknownSongTitle.ToString();
					}

					// Get CDText English
					track.GetCDText(out title, out performer, out composer);

					// Get CDText Shift-JIS
					track.GetCDTextJPN(out titleKatakana, out performerKatakana, out composerKatakana);
				}
			}
			UTrace.TraceOut.Info("--Leaving _SetCDText()");
		}

		/// <summary>
		/// Sets the wait cursor, locks the controls and empties the error list for a new add. These
		/// calls bypass ContainerBusy, so _PostAddFiles or the rip handlers must re-enable the
		/// controls.
		/// </summary>
		private void _PreAddFiles()
		{
			TaskCursor = Cursors.Wait;
			DisableControls();
			Busy = true;
			_FilesInError.Clear();
		}

		/// <summary>
		/// Synchronous for its caller: the worker runs _AddFilesWorker while this loop keeps
		/// pumping UI events, so dispatcher calls made by the worker can still be served.
		/// Afterwards errors are shown and the controls restored, unless a rip was started; in that
		/// case the rip handlers do that work and the flag is reset for the next add.
		/// </summary>
		private void _AddFiles(string[] addedFiles)
		{
			UTrace.TraceOut.Info("--Entering _AddFiles()");
			_PreAddFiles();
			System.ComponentModel.BackgroundWorker backgroundProcess = new System.ComponentModel.BackgroundWorker();
			backgroundProcess.DoWork += new System.ComponentModel.DoWorkEventHandler(bgworker_DoWork);
			backgroundProcess.RunWorkerAsync(addedFiles);

			// Block on the background thread
			while (backgroundProcess.IsBusy)
			{
				// Go get some events since we are blocking
				(System.Windows.Application.Current as ApplicationBase).DoEvents();
			}

			backgroundProcess.Dispose();
			TaskCursor = null;
			if (_PostAddCheckFiles)
			{
				_PostAddFiles();
			}
			else
			{
				_PostAddCheckFiles = true;
			}
			AdjustPreGap();
			UTrace.TraceOut.Info("--Leaving _AddFiles()");
		}

		/// <summary>
		/// Whichever track is first gets the two-second pregap, and the display is refreshed to
		/// show it. An empty list is left alone.
		/// </summary>
		private void AdjustPreGap()
		{
			if (FileBurnList.Items.Count > 0)
			{
				// Make sure the first track's pregap is 2 seconds
				TrackPx track = _AudioCDTask.GetTrack(0);
				track.Pregap = (int)DiscTaskHelper.SecondsToSectors(AudioCDTask.FIRSTTRACK_PREGAP_SECONDS);
				_AudioCDTask.SetTrack(0, track);
				_TrackItems.Refresh(Dispatcher);
			}
		}

		/// <summary>
		/// Shows the add errors, clears Busy, and restores the controls and buttons.
		/// </summary>
		private void _PostAddFiles()
		{
			_CheckFileListDlg(false);
			Busy = false;
			EnableControls();
			UpdateInfoDelUpDwnSaveBtns();
		}

		private void bgworker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			UTrace.TraceOut.Info("--Entering background thread work()");
			_AddFilesWorker(e.Argument as string[]);
			UTrace.TraceOut.Info("--Leaving background thread work()");
		}

		/// <summary>
		/// Runs on the worker thread. Folders are expanded first, then each input is sorted into
		/// playlists, CD tracks and other files. Playlist contents are added first, CD tracks are
		/// queued for ripping, and the other files are added if a decoder accepts them. Each call
		/// adds its own inputs to _NumFilesAdding; for example, a folder holding 3 files plus 1
		/// loose file counts 3 in the nested call and 1 here, 4 in all.
		/// </summary>
		private void _AddFilesWorker(string[] addedFiles)
		{
			Queue<string> filteredPaths = new Queue<string>();
			Queue<string> cdaFiles = new Queue<string>();
			Queue<string> playlistFiles = new Queue<string>();

			_FilterDirectories(ref addedFiles);

			foreach (string file in addedFiles)
			{
				UTrace.TraceOut.Info("parsing '{0}'", file);
				if (AudioHelper.IsPlaylistFile(file))
				{
					playlistFiles.Enqueue(file);
				}
				else if (AudioHelper.IsCDAFile(file))
				{
					cdaFiles.Enqueue(file);
				}
				else
				{
					filteredPaths.Enqueue(file);
				}
			}
			_HandlePlaylists(playlistFiles.ToArray());
			_AddCDAFiles(cdaFiles.ToArray());
			string[] filteredFiles = AudioHelper.FilterFilesByDecoders(filteredPaths.ToArray(), 
					EncodersDecoders.DecoderList, ref _FilesInError, Dispatcher);
			if (filteredFiles.Length > 0)
			{
				UTrace.TraceOut.Info(_TrackItems.CurrentMediaPath);
				_TrackItems.AddFiles(_TrackItems.CurrentMediaPath, filteredFiles, ref _FilesInError, Dispatcher);
				// Only files that a decoder accepted mark the project modified.
				ProjectModified = true;
			}
			this._NumFilesAdding += (filteredPaths.Count + cdaFiles.Count + playlistFiles.Count);
		}

		/// <summary>
		/// Nested calls add each folder's files and subfolders, and the folder entry is then
		/// removed in place. Example: [a, D, b] becomes [a, b] and i steps back to 1, so b, now
		/// shifted into D's slot, is still checked.
		/// </summary>
		private void _FilterDirectories(ref string[] addedFiles)
		{
			for (int i = 0; i < addedFiles.Length; ++i)
			{
				if (Directory.Exists(addedFiles[i]))
				{
					_AddFilesWorker(Directory.GetFiles(addedFiles[i]));
					_AddFilesWorker(Directory.GetDirectories(addedFiles[i]));
					for (int j = i; j < addedFiles.Length - 1; ++j)
					{
						addedFiles[j] = addedFiles[j + 1];
					}
					Array.Resize<string>(ref addedFiles, addedFiles.Length - 1);
					--i;
				}
			}
		}

		private void _QuickFindAddEvent(object from, string[] fileNames)
		{
			UTrace.TraceOut.Info("--Entering _QuickFindAddEvent()");
			
			// QuickFind entries that contain directory markup are dropped before the normal add.
			List<String> filesAdded = FilterFilesToList(fileNames);
			_AddFiles(filesAdded.ToArray());
			UTrace.TraceOut.Info("--Leaving _QuickFindAddEvent()");
		}

		/// <summary>
		/// Keeps asking for a music disc in the drive QuickFind selected until the engine reports
		/// one or the user cancels, ejecting between tries. Afterwards the insert task is released
		/// as a COM object.
		/// </summary>
		private void _QuickFindInsertAudioCD()
		{
			string driveLetter = QuickFindCtrl.DriveLetterSelected;
			if (!string.IsNullOrEmpty(driveLetter))
			{
				InsertMediaTaskPx _insertMediaTask = new InsertMediaTaskPxClass();
				DrivePx srcDrive = _EnginePx.get_drive(driveLetter);
				bool continueTask = false;
				do
				{
					continueTask = false;
					ProjectResultType result = _insertMediaTask.InsertMedia(srcDrive, NeedMediaType.MediaMusic);
					if (result != ProjectResultType.OK)
					{
						srcDrive.Eject(false);
						if (PluginMgr.Current.ShowMessageBox(this, Properties.Resources.Audio_Insert_AudioDisc, MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
						{
							continueTask = true;
						}
						else
						{
							continueTask = false;
						}
					}
				}
				while (continueTask);

				// Release the disc insert media task
				if (Marshal.IsComObject(_insertMediaTask)) Marshal.ReleaseComObject(_insertMediaTask);
			}
		}

		/// <summary>
		/// Receives QuickFindItems built from CD tracks. Plain audio files are added directly, with
		/// DRM and WMA rejections recorded; playlists are collected and expanded at the end; CD
		/// tracks are queued in _ExtractItems. A non-empty queue gets a temp folder and rip setup,
		/// and ripping starts only if something is still queued after files ripped earlier are
		/// reused.
		/// </summary>
		private void _AddFilteredFiles(System.Collections.IList items)
		{
			UTrace.TraceOut.Info("--Entering _AddFilteredFiles()");
			ProjectResultType result = ProjectResultType.OK;

			List<string> playlistQFItems = new List<string>();
			foreach (QuickFindItem item in items)
			{
				if (!AudioHelper.IsCDAFile(item.Filename) && !AudioHelper.IsPlaylistFile(item.Filename))
				{
					UTrace.TraceOut.Info("Calling _TrackItems.AddFile({0})", item.Filename);
					_TrackItems.AddFile(item, out result, Dispatcher);

					if (result == ProjectResultType.DRMRightsRevoked || result == ProjectResultType.WMAProtected )
					{
						UTrace.TraceOut.Info("Calling _FilesInError.Add({0})", 
								(item.Folder + System.IO.Path.DirectorySeparatorChar + item.Filename));
						_FilesInError.Add(new FileListItem(item.Folder + System.IO.Path.DirectorySeparatorChar + item.Filename, FileErrorType.Invalid));
						UTrace.TraceOut.Info("_FilesInError.Add returned.");
					}
				}
				else if (AudioHelper.IsPlaylistFile(item.Filename))
				{
					UTrace.TraceOut.Info("Calling playlistQFItems.AddFile({0})", item.Filename);
					playlistQFItems.Add(item.Filename);
					UTrace.TraceOut.Info("playlistQFItems.AddFile returned.");
				}
				else
				{
					UTrace.TraceOut.Info("Calling _ExtractItems.Add({0})", item.Filename);
					_ExtractItems.Add(item);
				}
			}
			if (_ExtractItems.Count != 0)
			{
				// The temp folder is created on the first rip. If that fails, ripping goes to the
				// system temp path, which _DeleteExtractedFiles does not remove.
				if (!Directory.Exists(_ExtractTaskTempDir))
				{
					try
					{
						Directory.CreateDirectory(_ExtractTaskTempDir);
					}
					catch (System.Exception ex)
					{
						// Problem creating the temp dir, use the system temp dir instead
						_ExtractTaskTempDir = Path.GetTempPath();
						UTrace.TraceOut.Error(ex);
					}
				}
				_ExtractTrackTask.OutputDirectory = _ExtractTaskTempDir;
				_ConfigureExtractTask();
				if (_ExtractItems.Count > 0)
				{
					_StartExtractTask();
				}
			}
			else
			{
				// With nothing to rip, add-from-library is re-enabled through Invoke, because this
				// can run on the worker thread.
				Dispatcher.Invoke(DispatcherPriority.Normal, new EnableControlsDelegate(delegate { QuickFindCtrl._AddFromLibrary.IsEnabled = true; }));
			}

			if (playlistQFItems.Count > 0)
			{
				_HandlePlaylists(playlistQFItems.ToArray());
			}
			UTrace.TraceOut.Info("--Leaving _AddFilteredFiles()");
		}
		
		/// <summary>
		/// Adds the audio files named in a playlist after filtering them by decoder. Entries that
		/// are themselves playlists are skipped, and a CD track entry on a drive that is not
		/// optical is recorded as invalid.
		/// </summary>
		private void _AddPlaylistFiles(string[] filesIn)
		{
			UTrace.TraceOut.Info("--Entering _AddPlaylistFiles()");
			string[] filteredFiles = AudioHelper.FilterFilesByDecoders(filesIn,
					EncodersDecoders.DecoderList, ref _FilesInError, Dispatcher);

			List<String> playlistFiles = new List<string>();
			List<QuickFindItem> cdQFItems = new List<QuickFindItem>();
			foreach (string file in filteredFiles)
			{
				UTrace.TraceOut.Info("parsing {0}", file);
				if (!AudioHelper.IsPlaylistFile(file))
				{
					if (!AudioHelper.IsCDAFile(file))
					{
						playlistFiles.Add(file);
					}
					else
					{
						string path = Path.GetPathRoot(file);
						if (AudioHelper.IsDriveOptical(path))
						{
							DiscPx disc = RxBurnEngine.GetEngine().get_drive(path)[DiscInfoType.DiskInfoTrack];
							if (disc != null)
							{
								int trackNum = _GetTrackNum(file);
								TrackPx track = disc.get_Track(trackNum);
								QuickFindItem newItem = new QuickFindItem();
								if (string.IsNullOrEmpty(track.title))
								{
									newItem.Name = Path.GetFileNameWithoutExtension(file);
								}
								else
								{
									newItem.Name = track.title;
								}
								newItem.Filename = file;
								cdQFItems.Add(newItem);
							}
						}
						else
						{
							_FilesInError.Add(new FileListItem(file, FileErrorType.Invalid));
						}
					}
				}
			}
			// All regular entries are added in one call, and only then is the project marked
			// modified.
			if (playlistFiles.ToArray().Length > 0)
			{
				_TrackItems.AddFiles(_TrackItems.CurrentMediaPath, playlistFiles.ToArray(), ref _FilesInError, Dispatcher);
				ProjectModified = true;
			}
			UTrace.TraceOut.Info("--Leaving _AddPlaylistFiles()");
		}

		private void _HandlePlaylists(string[] filesIn)
		{
			// Entries read from the playlists are added to _NumFilesAdding, and errors from
			// reading them go into _FilesInError. Any exception is logged and swallowed, so a
			// broken playlist does not stop the rest of the add.
			try
			{
				UTrace.TraceOut.Info("--Entering _HandlePlaylists()");
				FileListItems badPlaylistFiles = new FileListItems();

				UTrace.TraceOut.Info("Calling AudioHelper.FilterFilesByDecoders()");
				string[] playlists = AudioHelper.FilterFilesByDecoders(filesIn,
						EncodersDecoders.PlaylistList, ref badPlaylistFiles, System.Windows.Threading.Dispatcher.CurrentDispatcher);
				UTrace.TraceOut.Info("AudioHelper.FilterFilesByDecoders() returned");
				UTrace.TraceOut.Info("Calling AudioHelper.PlaylistAudioFiles()");
				List<string> playlistFiles = AudioHelper.PlaylistAudioFiles(playlists, ref _FilesInError);
				UTrace.TraceOut.Info("AudioHelper.PlaylistAudioFiles() returned");
				if (playlistFiles.Count > 0)
				{
					_NumFilesAdding += playlistFiles.Count;
					_AddPlaylistFiles(playlistFiles.ToArray());
				}
			}
			catch(System.Exception ex)
			{
				UTrace.TraceOut.Error(ex);
				UTrace.TraceOut.Info(ex.InnerException);
			}
			UTrace.TraceOut.Info("--Leaving _HandlePlaylists()");
		}

		/// <summary>
		/// Builds a QuickFindItem for each CD track file and hands them all to _AddFilteredFiles.
		/// The drive and disc are looked up again only when the path root changes, so files from
		/// one drive share one lookup. A file whose drive is not optical, or whose disc is not a
		/// CD, is recorded as invalid.
		/// </summary>
		private void _AddCDAFiles(string[] cdaFiles)
		{
			UTrace.TraceOut.Info("--Entering _AddCDAFiles()");
			if (cdaFiles.Length > 0)
			{
				QuickFindItems qfItems = new QuickFindItems();
				DrivePx drive = null;
				DiscPx disc = null;
				string lastRootLetter = string.Empty;
				foreach (string file in cdaFiles)
				{
					UTrace.TraceOut.Info("parsing {0}", file);
					if (lastRootLetter != Path.GetPathRoot(file))
					{
						lastRootLetter = Path.GetPathRoot(file);
						drive = null;
						disc = null;
						if (AudioHelper.IsDriveOptical(lastRootLetter))
						{
							drive = RxBurnEngine.GetEngine().get_drive(Path.GetPathRoot(file));
							if (drive != null)
							{
								disc = drive[DiscInfoType.DiskInfoTrack];
							}
						}
					}
					int trackNum = _GetTrackNum(file);
					if ((disc != null) && (disc.CD))
					{
						TrackPx track = disc.get_Track(trackNum);
						string discTitle = disc.title;
						string discCDTextTitle, discPerformer, discComoser;
						disc.GetCDText(out discCDTextTitle, out discPerformer, out discComoser);
						string lookupTitle, lookupPerformer, lookupGenre, lookupTitleKatakana;
						track.GetLookupInfo(out lookupTitle, out lookupPerformer, out lookupGenre,
								out lookupTitleKatakana);
						string titleString = string.Empty;
						string artistString = string.Empty;
						string composerString = string.Empty;
						track.GetCDText(out titleString, out artistString, out composerString);
						// The title falls back from the track's CD-Text to the lookup title, then
						// to the track text with its number, which is not zero-padded: track 7
						// gets 7.
						if (string.IsNullOrEmpty(titleString))
						{
							if (string.IsNullOrEmpty(lookupTitle))
							{
								titleString = string.Format("{0} {1}", PelvaNia.Properties.Resources.RcsTrack, trackNum);
							}
							else
							{
								titleString = lookupTitle;
							}
						}
						// The performer falls back from the track's CD-Text to the lookup, then to
						// the disc's CD-Text, then to the unknown-artist text. The composer skips
						// the lookup step because the lookup returns no composer.
						if (string.IsNullOrEmpty(artistString))
						{
							if (string.IsNullOrEmpty(lookupPerformer))
							{
								if (string.IsNullOrEmpty(discPerformer))
								{
									artistString = PelvaNia.Properties.Resources.RcsUnknownArtist;
								}
								else
								{
									artistString = discPerformer;
								}
							}
							else
							{
								artistString = lookupPerformer;
							}
						}
						if (string.IsNullOrEmpty(composerString))
						{
							if (string.IsNullOrEmpty(discComoser))
							{
								composerString = PelvaNia.Properties.Resources.RcsUnknownComposer;
							}
							else
							{
								composerString = discComoser;
							}
						}
						if (string.IsNullOrEmpty(lookupGenre))
						{
							lookupGenre = PelvaNia.Properties.Resources.RcsUnknownGenre;
						}
						if (string.IsNullOrEmpty(discTitle))
						{
							discTitle = PelvaNia.Properties.Resources.RcsUnknownAlbum;
						}

						// The drive root is the first three characters of the path, for example
						// "D:\" for a file on drive D.
						QuickFindItem newItem = new QuickFindItem(titleString, track.Length,
							Properties.Resources.AudioCD_Track,
							file, "0", artistString, composerString, discTitle,
							lookupGenre, file.Substring(0, 3), file);
						qfItems.Add(newItem);
					}
					else
					{
						_FilesInError.Add(new FileListItem(file, FileErrorType.Invalid));
					}
				}
				_AddFilteredFiles(qfItems);
			}
			UTrace.TraceOut.Info("--Leaving _AddCDAFiles()");
		}

		/// <summary>
		/// Turns each queued CD track into a rip job unless an identical file was ripped earlier.
		/// The output name is the item name, the sector length and the encoder extension, with bad
		/// characters trimmed. Example: "Song" of 15000 sectors with the extension mp3 gives
		/// Song_15000.mp3.
		/// </summary>
		private void _ConfigureExtractTask()
		{
			UTrace.TraceOut.Info("--Entering _ConfigureExtractTask()");
			bool foundExisting = false;
			QuickFindItems dupItems = new QuickFindItems();
			foreach (QuickFindItem item in _ExtractItems)
			{
				foundExisting = false;
				UTrace.TraceOut.Info("parsing {0}", item.Filename);
				int trackNum = _GetTrackNum(item.Filename) - 1;
				string outFileName = DiscTaskHelper.TrimBadFileNameChars(string.Format("{0}_{1}.{2}", item.Name,
						item.SectorsDuration.ToString(),
						EncodersDecoders.GetEncoderTypeExtension(Settings.Default.EncoderType)));
				if (_ExtractedItems.Count > 0)
				{
					foreach (ExtractedTrackItem extractItem in _ExtractedItems)
					{
						// An earlier rip with the same path, compared ignoring case, is reused:
						// its count goes up, the file is added straight away, and the item leaves
						// the queue.
						if (string.Compare(Path.Combine(_ExtractTaskTempDir, outFileName),
								extractItem.Path, true) == 0)
						{
							dupItems.Add(item);
							extractItem.IncrementReferenceCount();
							foundExisting = true;
							break;
						}
					}
				}
				if (!foundExisting)
				{
					try
					{
						// The rip task gets the zero-based track number that
						// extractDiscTask_OnComplete later matches, and tags are set only for
						// values that are present. A failure is logged and the item stays queued.
						_ExtractTrackTask.AddTrack(outFileName, trackNum,
								Settings.Default.EncoderType, (EncoderQuality)Settings.Default.EncoderQuality);
						if (item.Album != null)
						{
							_ExtractTrackTask.SetTrackTag(trackNum, TrackTagType.ExtractTask_Album, item.Album);
						}
						if (item.Artist != null)
						{
							_ExtractTrackTask.SetTrackTag(trackNum, TrackTagType.ExtractTask_Artist, item.Artist);
						}
						if (item.Name != null)
						{
							_ExtractTrackTask.SetTrackTag(trackNum, TrackTagType.ExtractTask_Title, item.Name);
						}
					}
					catch (Exception ex)
					{
						UTrace.TraceOut.Error(ex);
					}
				}
				else
				{
					_TrackItems.AddExtractedFile(item, Path.Combine(_ExtractTaskTempDir, outFileName), 
						ref _FilesInError, Dispatcher);
				}
			}
			// Reused items are removed after the loop, because the loop above is enumerating
			// _ExtractItems.
			foreach (QuickFindItem item in dupItems)
			{
				_ExtractItems.Remove(item);
			}
			try
			{
				// With nothing left to rip, add-from-library is turned back on; a failure there is
				// only logged.
				if (_ExtractItems.Count == 0)
				{
					QuickFindCtrl._AddFromLibrary.IsEnabled = true;
				}
			}
			catch (Exception ex)
			{
				UTrace.TraceOut.Error(ex);
			}
			UTrace.TraceOut.Info("--Leaving _ConfigureExtractTask()");
		}

		/// <summary>
		/// Rips from the drive of the first queued item. If the drive path cannot be locked, it
		/// returns without starting. A failed Start shows the error screen; a successful one clears
		/// _PostAddCheckFiles so that _AddFiles leaves the errors and re-enabling to the rip
		/// handlers.
		/// </summary>
		private void _StartExtractTask()
		{
			UTrace.TraceOut.Info("--Entering _StartExtractTask()");
			_CurDiskTask = _ExtractTrackTask as DiscTaskPx;
			_CurDiskTask.EjectWhenDone = false;
			_CurDiskTask.UnlockWhenDone = true;

			// The path root of the first queued file picks the drive, for example "D:\" from
			// "D:\Track03.cda".
			string curDriveLetter = Path.GetPathRoot(_ExtractItems[0].Filename);
			_CurDiskTask.drive = RxBurnEngine.GetEngine().get_drive(curDriveLetter);

			if (!CommonBurnDlg.TryLockPath(_CurDiskTask.drive, this))
			{
				return;
			}

			ProjectResultType result = _CurDiskTask.Start((StartDiscTaskType.StartStartDiscTask));
			if (result != ProjectResultType.OK)
			{
				AudioHelper.ShowError(result, this, TaskUIState.Error, _ExtractTrackTask, null);
				AudioHelper.UnlockTask(this);
			}
			else
			{
				_PostAddCheckFiles = false;
			}
			UTrace.TraceOut.Info("--Leaving _StartExtractTask()");
		}

		private string _GetExtractingProgressString()
		{
			UTrace.TraceOut.Info("--Entering _GetExtractingProgressString()");
			int trackDex = _CurExtractTrack;
			QuickFindItem item = _ExtractItems[trackDex];
			string itemName = item.Name;
			UTrace.TraceOut.Info("--Leaving _GetExtractingProgressString()");
			return string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsProgressTrack"),
					itemName, (trackDex + 1), _ExtractItems.Count);
		}

		private string _GetRecordingProgressString(TaskProgressPx progress)
		{
			UTrace.TraceOut.Info("--Entering _GetRecordingProgressString()");
			int fileNum = (int)progress.CurrentFile;
			if (fileNum != _SrcTrackIndex)
			{
				_SrcTrackIndex = fileNum;
				_DestTrackNumber++;
			}
			// CurrentFile is used as a 1-based index into DisplayedFiles. _DestTrackNumber goes up
			// once each time CurrentFile changes. Burn_Click and Retry reset it to -1/0, so the first
			// progress report shows track 1 of ValidTrackCount.
			TrackInfoItem track = _TrackItems.DisplayedFiles[(int)fileNum - 1];
			string trackName = track.DisplayName;

			UTrace.TraceOut.Info("--Leaving _GetRecordingProgressString()");
			// Example: reports with CurrentFile 1, 1 and 2 show track numbers 1, 1 and 2, each
			// against the count of valid tracks.
			return string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsProgressTrack"),
					trackName, _DestTrackNumber, _AudioCDTask.ValidTrackCount);
		}

		/// <summary>
		/// Reads the two characters at positions 5 and 6 of the file name as the track number.
		/// Example: "Track07.cda" gives "07", which is 7. A shorter name, or non-digits in those
		/// positions, makes this throw.
		/// </summary>
		private int _GetTrackNum(string fullFilename)
		{
			UTrace.TraceOut.Info("--Entering _GetTrackNum({0})", fullFilename);
			string fileName = Path.GetFileName(fullFilename);
			UTrace.TraceOut.Info("--Leaving _GetTrackNum()");
			return System.Int32.Parse(fileName.Substring(5, 2));
		}

		/// <summary>
		/// Swaps two tracks in the engine only; callers swap the displayed items themselves. When
		/// one side is index 0, the track leaving first place takes the other track's pregap.
		/// Returns false if the engine throws.
		/// </summary>
		private bool _SwapTrackListItems(int iItemA, int iItemB)
		{
			UTrace.TraceOut.Info("--Entering _SwapTrackListItems");
			try
			{
				TrackPx listItemA = _AudioCDTask.GetTrack(iItemA);
				TrackPx listItemB = _AudioCDTask.GetTrack(iItemB);

				if (iItemA == 0)
				{
					listItemA.Pregap = listItemB.Pregap;
				}
				else if (iItemB == 0)
				{
					listItemB.Pregap = listItemA.Pregap;
				}
				_AudioCDTask.SetTrack(iItemA, listItemB);
				_AudioCDTask.SetTrack(iItemB, listItemA);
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

		/// <summary>
		/// Moves a track by deleting it and inserting it at to, which counts positions after the
		/// deletion. Example: [A, B, C] moved from 0 to 2 deletes A, gives B two seconds of pregap
		/// as the new first track, and yields [B, C, A]. A track moved to 0 gets two seconds. Equal
		/// or negative positions change nothing and return true.
		/// </summary>
		private bool ReorderTrackListItem(int from, int to)
		{
			UTrace.TraceOut.Info("--Entering ReorderTrackListItem");
			bool retVal = false;
			TrackPx listItem;
			if ((from != to) && (from >= 0) && (to >= 0))
			{
				try
				{
					listItem = _AudioCDTask.GetTrack(from);
					_AudioCDTask.DeleteTrack(from);
					if (from == 0)
					{
						TrackPx nextTrack = _AudioCDTask.GetTrack(0);
						if (nextTrack != null)
						{
							// Make sure the first track's pregap is 2 seconds
							nextTrack.Pregap = (int)DiscTaskHelper.SecondsToSectors(AudioCDTask.FIRSTTRACK_PREGAP_SECONDS);
							_AudioCDTask.SetTrack(0, nextTrack);
						}
					}
					else if (to == 0)
					{
						listItem.Pregap = (int)DiscTaskHelper.SecondsToSectors(AudioCDTask.FIRSTTRACK_PREGAP_SECONDS);
					}
					_AudioCDTask.InsertTrack(to, listItem);

					ProjectModified = true;
					UTrace.TraceOut.Info("--Leaving ReorderTrackListItem");
					retVal = true;
				}
				catch
				{
					UTrace.TraceOut.Info("--Leaving ReorderTrackListItem");
					retVal = false;
				}
			}
			else
			{
				return true;
			}
			return retVal;
		}

		/// <summary>
		/// Releases every reference on ripped files, then removes the temp folder only when it is
		/// the dedicated subfolder, never the system temp fallback. If the folder cannot be
		/// deleted, its top-level files are deleted one by one, and the folder is tried again only
		/// when all of them are gone.
		/// </summary>
		private void _DeleteExtractedFiles()
		{
			UTrace.TraceOut.Info("--Entering _DeleteExtractedFiles");
			
			// Decrement our references on the files so we can delete them!
			if (_ExtractedItems != null && _ExtractedItems.Count > 0)
			{
				foreach (ExtractedTrackItem item in _ExtractedItems)
				{
					while (item.ReferenceCount > 0)
					{
						item.DecrementReferenceCount();
					}
				}
			}

			if (_ExtractTaskTempDir == Path.Combine(Path.GetTempPath(), "AudioCDTask"))
			{
				if (Directory.Exists(_ExtractTaskTempDir))
				{
					try
					{
						Directory.Delete(_ExtractTaskTempDir);
					}
					catch
					{
						// directory not empty, probably
						UTrace.TraceOut.Info("Directory not empty - cannot delete");
						bool hasReadOnlyFiles = false;
						string[] files = Directory.GetFiles(_ExtractTaskTempDir);
						foreach (string file in files)
						{
							try
							{
								File.Delete(file);
							}
							catch
							{
								hasReadOnlyFiles = true;
							}
						}
						if (!hasReadOnlyFiles)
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

		/// <summary>
		/// Returns the rip state to idle: no queue, no jobs on the rip task and no current task.
		/// Later adds check their own errors again.
		/// </summary>
		private void _CleanupExtractTask()
		{
			UTrace.TraceOut.Info("--Entering _CleanupExtractTask");
			_CancelBurn = false;
			_PostAddCheckFiles = true;
			_CurDiskTask = null;
			_ExtractItems.Clear();
			_ExtractTrackTask.ClearTracks();
			QuickFindCtrl._AddFromLibrary.IsEnabled = true;
			UTrace.TraceOut.Info("--Leaving _CleanupExtractTask");
		}

		/// <summary>
		/// Deletes every selected row. Indexes are processed highest first so each deletion leaves
		/// the lower ones valid; for example, rows 1 and 3 are removed as 3, then 1.
		/// </summary>
		private void _DeleteSelectedTracks()
		{
			UTrace.TraceOut.Info("--Entering _DeleteSelectedTracks");
			List<int> itemList = new List<int>();
			System.Collections.IEnumerator selectedTracks = FileBurnList.SelectedItems.GetEnumerator();
			while (selectedTracks.MoveNext())
			{
				itemList.Add(FileBurnList.Items.IndexOf(selectedTracks.Current));
			}
			itemList.Sort();
			itemList.Reverse();
			int selectedIndexAfterRemove = 0;

			List<ExtractedTrackItem> removeItems = new List<ExtractedTrackItem>();
			foreach (int index in itemList)
			{
				// Decrement the reference count on extracted files, only delete them when all have been removed of there is no reference
				foreach (ExtractedTrackItem extractedItem in _ExtractedItems)
				{
					// A ripped file shared by several rows loses one reference for each removed
					// row. Dropping it at zero is deferred because _ExtractedItems is being
					// enumerated.
					if (string.Compare(_AudioCDTask.GetTrack(index).FilePath, extractedItem.Path, true) == 0)
					{
						extractedItem.DecrementReferenceCount();
						if (extractedItem.ReferenceCount == 0)
						{
							removeItems.Add(extractedItem);
						}
					}
				}

				_AudioCDTask.DeleteTrack(index);
				selectedIndexAfterRemove = index;
				ProjectModified = true;
			}

			// Remove the extracted files that are no longer referenced anywhere
			foreach (ExtractedTrackItem removeItem in removeItems)
			{
				_ExtractedItems.Remove(removeItem);
			}

			removeItems.Clear();

			// Update the Project Info if neccessary
			if (_ExtractedItems.Count == 0)
			{
				// Saving becomes possible again once no ripped files remain.
				UnableToSaveProject = false;
			}

			_TrackItems.Refresh(Dispatcher);

			// Selection moves to the lowest deleted index. When that row no longer exists and the
			// list reports -1, the last row is chosen; for example, deleting the last of 5 rows
			// tries index 4, then selects row 3.
			FileBurnList.SelectedIndex = selectedIndexAfterRemove;
			if (FileBurnList.SelectedIndex < 0)
			{
				FileBurnList.SelectedIndex = FileBurnList.Items.Count - 1;
			}

			if (FileBurnList.Items.Count == 0)
			{
				// An emptied list counts as unmodified.
				ProjectModified = false;
			}

			AdjustPreGap();
			UpdateInfoDelUpDwnSaveBtns();
			UTrace.TraceOut.Info("--Leaving _DeleteSelectedTracks");
		}

		/// <summary>
		/// Returns true if the user cancels the burn.
		/// </summary>
		/// <param name="burnAttempted"></param>
		/// <returns></returns>
		private bool _CheckFileListDlg(bool burnAttempted)
		{
			UTrace.TraceOut.Info("--Entering _CheckFileListDlg");
			bool retVal = false;
			// Fills in message text for each error. For an invalid file in a single-file add, the
			// resource's placeholder is first replaced by a line break plus a new placeholder, so
			// the supported-types list lands on its own line. Otherwise the list goes straight
			// into the placeholder.
			foreach (FileListItem file in _FilesInError)
			{
				if (file.Error != FileErrorType.NoError)
				{
					switch (file.Error)
					{
						case FileErrorType.BadBackslash:
							file.ErrorText = string.Format(Properties.Resources.ResourceManager.GetString("Audio_ErrorBadMediaPath"), SupportedAllFileTypesList);
							break;
						case FileErrorType.DrmRightsRevoked:
							file.ErrorText = string.Format(Properties.Resources.ResourceManager.GetString("AudioCD_ErrorDRMRightsRevoked"), RxCertificates.ProductName);
							break;
						case FileErrorType.WmaProtected:
							file.ErrorText = Properties.Resources.AudioCD_ErrorWMAProtected;
							break;
						case FileErrorType.Invalid:
							if (_NumFilesAdding == 1)
							{
								file.ErrorText = string.Format(Properties.Resources.ResourceManager.GetString("Audio_ErrorInvalidFile"), 
										string.Format("{0}{{0}}", Environment.NewLine));
							}
							else
							{
								file.ErrorText = Properties.Resources.Audio_ErrorInvalidFile;
							}
							file.ErrorText = string.Format(file.ErrorText, SupportedAllFileTypesList);
							break;
					}
				}
				else if (file.ProjectError != ProjectResultType.OK)
				{
					switch (file.ProjectError)
					{
						case ProjectResultType.Only99Tracks:
							file.ErrorText = Properties.Resources.AudioCD_Error99Tracks;
							break;
						case ProjectResultType.WMAProtected:
							file.ErrorText = Properties.Resources.AudioCD_ErrorWMAProtected;
							break;
						case ProjectResultType.Invalid:
							file.ErrorText = Properties.Resources.Audio_ErrorUnknown;
							break;
					}
				}
			}
			// If the add had exactly one file, a message box shows the first error. For a burn,
			// the list appears with OK and Cancel, and Cancel makes this return true. Otherwise
			// the list appears with OK only. The error list itself is not cleared here.
			if (_FilesInError.Count > 0)
			{
				if (_NumFilesAdding == 1)
				{
					FileListItem error = _FilesInError[0];
					PluginMgr.Current.ShowMessageBox(this, error.ErrorText, MessageBoxButton.OK,
						MessageBoxImage.Information);
				}
				else if (burnAttempted)
				{
					StringBuilder warning = new StringBuilder();
					warning.Append(PelvaNia.Properties.Resources.RcsErrFilesNotRecorded);
					warning.Append(" ");
					warning.Append(PelvaNia.Properties.Resources.RcsContinue);
					retVal = (FileListDlg.Show(warning.ToString(), this._FilesInError,
						FileListDlgButtons.FileListDlgButtonsOkCancel, string.Empty, true) == FileListDlgResult.FileListDlgResultCancel);
				}
				else
				{
					string warning = PelvaNia.Properties.Resources.RcsErrFilesNotAdded;
					FileListDlg.Show(warning, this._FilesInError, FileListDlgButtons.FileListDlgButtonsOk, "", true);
				}
			}
			// Always resets the add count and re-enables add-from-library.
			_NumFilesAdding = 0;
			QuickFindCtrl._AddFromLibrary.IsEnabled = true;
			UTrace.TraceOut.Info("--Leaving _CheckFileListDlg");
			return retVal;
		}

		/// <summary>
		/// Replaces any existing file and writes one M3U entry per track in list order, with the
		/// CD-Text title and artist, the source path, and the length in seconds from AudioHelper.
		/// </summary>
		private void SaveAsM3UPlaylist(string path)
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			BinaryWriter writer = new BinaryWriter(File.Create(path));
			AudioHelper.WriteM3UHeader(ref writer);
			int trackCount = (int)_AudioCDTask.TrackCount;
			for (int i = 0; i < trackCount; ++i)
			{
				TrackPx track = _AudioCDTask.GetTrack(i);
				string titleString, artistString, composerString;
				track.GetCDText(out titleString, out artistString, out composerString);
				int seconds = AudioHelper._SectorsToSeconds((int)track.Length);
				string filePath = track.FilePath;
				AudioHelper.WriteM3UEntry(ref writer, titleString, artistString, filePath, seconds);
			}
			writer.Close();
		}
		#endregion

		#region File Burn List Right Click Context Menu
		public void FileBurnListContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			// The menu is rebuilt each time it opens. Paste appears only when the clipboard holds
			// files, Properties only with a selection, and an empty menu is hidden.
			FileBurnList_ContextMenu.Items.Clear();

			// Only offer Paste when there are files in the clipboard.
			String[] files = Clipboard.GetData(DataFormats.FileDrop) as String[];
			if ((files != null) && (files.Length > 0))
			{
				// There are files in the clipboard
				FileBurnList_ContextMenu.Items.Add(PasteContextMenuItem);
			}

			if (FileBurnList.SelectedItems.Count >= 1)
			{
				FileBurnList_ContextMenu.Items.Add(PropertiesContextMenuItem);
			}

			FileBurnList_ContextMenu.Visibility =
				FileBurnList_ContextMenu.Items.Count > 0 ? Visibility.Visible : Visibility.Hidden;
		}

		// Track Properties Context Menu Click
		void EditSelectedTrackInformation()
		{
			// Shows the properties dialog for the selected rows and writes the result back to each
			// one. The first two dialog flags are false when several rows are selected, and the
			// pregap box is off when the only selected row is the first.
			TrackInfo trackInfo = new TrackInfo();
			// Get the info for the selected songs
			GetSelectedTracksInformation(ref trackInfo);

			// Bring up the track properties dialog
			int selectedTrackCount = FileBurnList.SelectedItems.Count;
			TrackPropertiesDlg tpDlg = new TrackPropertiesDlg(selectedTrackCount > 1 ? false : true,
																selectedTrackCount > 1 ? false : true,
																true, true, true);
			tpDlg.AlbumInfo = _AlbumInfo;
			tpDlg.TrackInfo = trackInfo;
			if (selectedTrackCount == 1 && FileBurnList.Items.IndexOf(FileBurnList.SelectedItems[0]) == 0)
			{
				tpDlg.EnablePreGap = false;
			}
			tpDlg.ShowDialog();

			if (tpDlg.Result == MessageBoxResult.OK)
			{
				// Set the submitted values on the selected items
				System.Collections.IEnumerator selectedTracks = FileBurnList.SelectedItems.GetEnumerator();
				while (selectedTracks.MoveNext())
				{
					TrackPx track = _AudioCDTask.GetTrack(FileBurnList.Items.IndexOf(selectedTracks.Current));
					string titleString, artistString, composerString;

					// Get CDText English
					track.GetCDText(out titleString, out artistString, out composerString);

					trackInfo = tpDlg.TrackInfo;

					// For several rows, each track keeps its own title, and performer or composer
					// is kept when the dialog still shows the multiple-values text. Example:
					// performers X, X and Y shown as multiple and left alone stay X, X and Y;
					// typing Z sets all three to Z.
					if (Settings.Default.UseDBCS)
					{
						// Set CDText with Shift-JIS
						track.SetCDText(string.Empty, string.Empty, string.Empty);
						track.SetCDTextJPN(selectedTrackCount > 1 ? titleString : trackInfo.Title,
							trackInfo.Performer.CompareTo(Properties.Resources.AudioCD_MultipleValues) == 0 ? artistString : trackInfo.Performer,
							trackInfo.Composer.CompareTo(Properties.Resources.AudioCD_MultipleValues) == 0 ? composerString : trackInfo.Composer);
					}
					else
					{
						// Set CDText English
						track.SetCDTextJPN(string.Empty, string.Empty, string.Empty);
						track.SetCDText(selectedTrackCount > 1 ? titleString : trackInfo.Title,
							trackInfo.Performer.CompareTo(Properties.Resources.AudioCD_MultipleValues) == 0 ? artistString : trackInfo.Performer,
							trackInfo.Composer.CompareTo(Properties.Resources.AudioCD_MultipleValues) == 0 ? composerString : trackInfo.Composer);
					}

					// With more than one track selected the ISRC box is disabled and empty, so
					// each track keeps its own ISRC.
					if (selectedTrackCount == 1)
					{
						track.ISRC = trackInfo.ISRC;
					}
					// The first row always gets two seconds. A pregap of -1 means the selected
					// rows differed and the dialog left the value mixed, so each row keeps its
					// own.
					if (FileBurnList.Items.IndexOf(selectedTracks.Current) == 0)
					{
						trackInfo.Pregap = 2;
					}
					if (trackInfo.Pregap != -1)
					{
						track.Pregap = (int)DiscTaskHelper.SecondsToSectors(trackInfo.Pregap);
					}
					_AudioCDTask.SetTrack(FileBurnList.Items.IndexOf(selectedTracks.Current), track);
					ProjectModified = true;
				}
				// The dialog's album info replaces the current one, and AdjustPreGap reasserts the
				// first track's pregap.
				_AlbumInfo = tpDlg.AlbumInfo;
				_TrackItems.Refresh(Dispatcher);
				AdjustPreGap();
				UpdateInfoDelUpDwnSaveBtns();
			}
		}

		/// <summary>
		/// Merges the selected rows into one TrackInfo for the dialog. Shift-JIS text is preferred
		/// when UseDBCS is on, falling back to English field by field.
		/// </summary>
		void GetSelectedTracksInformation(ref TrackInfo trackInfo)
		{
			System.Collections.IEnumerator selectedTracks = FileBurnList.SelectedItems.GetEnumerator();
			string tpPerformer = string.Empty;
			string tpComposer = string.Empty;
			int trackCount = 0;
			while (selectedTracks.MoveNext())
			{
				TrackPx track = _AudioCDTask.GetTrack(FileBurnList.Items.IndexOf(selectedTracks.Current));
				string titleEngStr = string.Empty, performerEngStr = string.Empty, composerEngStr = string.Empty;
				string titleStr = string.Empty, performerStr = string.Empty, composerStr = string.Empty;

				if (Settings.Default.UseDBCS)
				{
					// Get CDText Shift-JIS
					track.GetCDTextJPN(out titleStr, out performerStr, out composerStr);
				}

				if (string.IsNullOrEmpty(titleStr) || string.IsNullOrEmpty(performerStr) || string.IsNullOrEmpty(composerStr))
				{
					// Get CDText English
					track.GetCDText(out titleEngStr, out performerEngStr, out composerEngStr);
				}

				trackInfo.Title = string.IsNullOrEmpty(titleStr) ? titleEngStr : titleStr;
				trackInfo.Performer = string.IsNullOrEmpty(performerStr) ? performerEngStr : performerStr;
				trackInfo.Composer = string.IsNullOrEmpty(composerStr) ? composerEngStr : composerStr;
				// ISRC and title are offered only for a single row.
				trackInfo.ISRC = FileBurnList.SelectedItems.Count == 1 ? track.ISRC : string.Empty;

				if (FileBurnList.SelectedItems.Count > 1)
				{
					trackInfo.Title = string.Empty;
				}

				// Performer and composer become the multiple-values text as soon as a row differs
				// from the first.
				if (trackCount == 0)
				{
					tpPerformer = trackInfo.Performer;
				}
				else if (tpPerformer.CompareTo(trackInfo.Performer) != 0)
				{
					tpPerformer = trackInfo.Performer = Properties.Resources.AudioCD_MultipleValues;
				}

				if (trackCount == 0)
				{
					tpComposer = trackInfo.Composer;
				}
				else if (tpComposer.CompareTo(trackInfo.Composer) != 0)
				{
					tpComposer = trackInfo.Composer = Properties.Resources.AudioCD_MultipleValues;
				}

				// Pregap is given in whole seconds. With several rows it becomes -1 once any row
				// differs; for example, 2, 2 and 0 give 2, 2 and then -1.
				int trackPregapSeconds = (int)DiscTaskHelper.SectorsToSeconds(track.Pregap);
				if (FileBurnList.SelectedItems.Count == 1)
				{
					trackInfo.Pregap = trackPregapSeconds;
				}
				else if (FileBurnList.SelectedItems.Count > 1)
				{
					if (trackCount == 0)
					{
						trackInfo.Pregap = trackPregapSeconds;
					}
					else if (trackInfo.Pregap != trackPregapSeconds)
					{
						trackInfo.Pregap = -1;
					}
				}

				trackCount++;
			}
		}

		//  Check if the delete button on the ToolBar should be disabled
		void EnableDisableDeleteBtn()
		{
			// Remove needs at least one selected row.
			if (FileBurnList.SelectedItems.Count > 0)
			{
				CommonBtn__Remove_.IsEnabled = true;
			}
			else
			{
				CommonBtn__Remove_.IsEnabled = false;
			}
		}

		void PasteItems()
		{
			// Paste passes clipboard file paths straight to _AddFiles, without the
			// directory-markup filter used for drops.
			String[] files = Clipboard.GetData(DataFormats.FileDrop) as String[];
			if ((files != null) && (files.Length > 0))
			{
				this._AddFiles(files);
			}
		}
		#endregion

		private List<string> FilterFilesToList(string[] filesAdded)
		{
			List<string> filesAddedToPaste = new List<string>();

			// Keeps only entries that contain neither "<DIR Name=" nor "</DIR>".
			foreach (string file in filesAdded)
			{
				if (!file.Contains("<DIR Name=") && !file.Contains("</DIR>"))
				{
					filesAddedToPaste.Add(file);
				}
			}

			return filesAddedToPaste;
		}

		public string DiscTypeInfo
		{
			get { return _DiscTypeInfo; }
			// Raises a change notification so the disc text label updates.
			set { _DiscTypeInfo = value; NotifyPropertyChanged("DiscTypeInfo"); }
		}

		/// <summary>
		/// Writes the album fields and one entry per track to ProjectFileName through the
		/// framework's project file. Success clears ProjectModified and records the folder and file
		/// as the main window's save path and recent project. Failure shows an error and leaves the
		/// project marked modified.
		/// </summary>
		private void SaveProjectFile()
		{
			AudioCDProjectInfo projectInfo = new AudioCDProjectInfo();
			projectInfo.Version = 1;
			projectInfo.AlbumTitle = _AlbumInfo.Title;
			projectInfo.AlbumPerformer = _AlbumInfo.Performer;
			projectInfo.AlbumComposer = _AlbumInfo.Composer;
			projectInfo.AlbumUPC = _AlbumInfo.UPC;

			PelvaNia.Framework.ProjectFileInfo result;
			char trailingChar = Path.DirectorySeparatorChar;
			PopulateSaveFileList(trailingChar.ToString(), ref projectInfo.Files);
			result = PelvaNia.Framework.RcProjectFile.ProjectSaveFile<AudioCDProjectInfo>(
					ProjectFileName, TaskInfo.Key, projectInfo);

			if (result.Valid)
			{
				ProjectModified = false;
				((MainWindow)(Application.Current.MainWindow)).ProjectSavePath = Path.GetDirectoryName(ProjectFileName);
				((MainWindow)(Application.Current.MainWindow)).AddRecentProject(ProjectFileName);
			}
			else
			{
				PluginMgr.Current.ShowMessageBox(this, PelvaNia.Properties.Resources.RcsProjectSaveError, MessageBoxButton.OK,
					MessageBoxImage.Error);
			}
		}

		private void PopulateSaveFileList(string mediaPath, ref AudioCDFileInfoList fileItems)
		{
            // Writes one entry per track, valid or not: the English CD-Text, the source path, the
            // pregap in seconds and the ISRC. The title is stored only when it is set.
            long numTracksTotal = _AudioCDTask.TrackCount;
            // Save file items to file list
            for (int i = 0; i < numTracksTotal; ++i)
            {
                TrackPx track = _AudioCDTask.GetTrack(i);
                AudioCDSaveFileInfo saveInfo = new AudioCDSaveFileInfo();

				string titleString, artistString, composerString;
				track.GetCDText(out titleString, out artistString, out composerString);
                if (string.IsNullOrEmpty(titleString))
                {
                    titleString = Path.GetFileName(track.FilePath);
                }
                else
                {
                    saveInfo.TrackTitle = titleString;
                }
                saveInfo.TrackPerformer = artistString;
                saveInfo.TrackComposer = composerString;
                saveInfo.SourcePath = track.FilePath;
                saveInfo.Pregap = (int)DiscTaskHelper.SectorsToSeconds(track.Pregap);
                saveInfo.ISRC = track.ISRC;
 
                fileItems.AddItem(saveInfo);
            }
        }

		/// <summary>
		/// A null disc leaves info as it was. UseDBCS chooses the Shift-JIS CD-Text set.
		/// </summary>
		private static void PopulateAlbumInfo(DiscPx disc, ref AlbumInfo info)
		{
			if (disc != null)
			{
				string albumTitle, albumPerformer, albumComposer;
				if (Settings.Default.UseDBCS)
				{
					disc.GetCDTextJPN(out albumTitle, out albumPerformer, out albumComposer);
				}
				else
				{
					disc.GetCDText(out albumTitle, out albumPerformer, out albumComposer);
				}

				info.Title = albumTitle;
				info.Performer = albumPerformer;
				info.Composer = albumComposer;
			}
		}
	}
}
