/*
 * Presents a browsable music library and the tracks of inserted audio discs in one list, grouped
 * by a view chosen in a combo box, and hands the picked files to subscribers for adding. The
 * search service delivers media records, which are screened, filled in with tags read from file
 * headers or ID3v1 data, and stored in two observable collections, one for tracks and one for
 * playlists; the service's change and delete events patch those collections in place. A
 * QuickFindData object wraps whichever collection view matches the combo selection, applies
 * grouping, filtering and sorting, and produces the item holders the ListView shows. Combo indices
 * 0 to 4 are library views while the search service runs, and drive entries follow them; otherwise
 * drive entries start at 0, and several helpers convert between drive and combo positions.
 * Dragging, double-clicking and the add button all go through one routine that flattens the
 * selection into file paths wrapped in DIR marker lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Valletra.PluginFramework;
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using System.Collections.ObjectModel;
using UTrace;
using Valletra.RCPlugin.RcSearchSupport;
using Valletra.RCPlugin.RcSearchSupport.SearchData;
using Valletra.WPF.Windows;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Data.OleDb;
using WMPLib;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RcAudio
{
    /// <summary>
    /// Interaction logic for QuickFind.xaml
    /// </summary>
    public partial class QuickFind : UserControl
    {
        #region "Data members"

        /// <summary>
        /// Marker lines written into the file list that ExtractFilesFromItemsSelection builds. A
        /// group is emitted as DIR_BEGIN_TAG + name + DIR_BEGIN_TAG1, then its files, then
        /// DIR_END_TAG, so a playlist named Road becomes "&lt;DIR Name=Road&gt;", its track paths,
        /// then "&lt;/DIR&gt;".
        /// </summary>
        public const string DIR_BEGIN_TAG = "<DIR Name=";
        public const string DIR_BEGIN_TAG1 = ">";
        public const string DIR_END_TAG = "</DIR>";
        /// <summary>
        /// Backing delegate for OnQuickFindAdding. _AddSelectedFiles invokes it with the flattened
        /// file list, and it stays null until something subscribes.
        /// </summary>
        private QuickFindEventDelegate searchAddedList = null;
        /// <summary>
        /// Backing delegate for OnQuickFindInsertAudioCD. It is raised asynchronously each time the
        /// user picks a drive entry in the combo.
        /// </summary>
        private QuickFindInsertDiscDelegate insertAudioCDMessage = null;
        #endregion

        // We keep track of three lists, but the display list gets sorted and filtered.
        private TaskUI _taskUI;
        /// <summary>
        /// Engine whose OnNewMedia and OnNoMedia events keep the drive view current.
        /// _UpdateCDTracks gets its drives from the engine service separately and does not use this
        /// field.
        /// </summary>
        private EnginePx _Engine;
        // The list of QuickFindItems currently displayed
        private ObservableCollection<QuickFindItem> _QuickFindItemsDisplayed;
        // The playlists for QuickFind
        private ObservableCollection<QuickFindItem> _QuickFindPlaylistItemsDisplayed;
        // The AudioCD to show in QuickFind when selected
        private ObservableCollection<QuickFindItem> _DriveItems;
        // Storing of QuickFindItemsHolders
        private QuickFindData _QuickFindData;
        // The collection of QuickFindItems of any type
        private DispatchingCollection<ObservableCollection<QuickFindItem>, QuickFindItem> _WrapperQuickFindCollection;
        /// <summary>
        /// Wrapper over the playlist collection. Playlist files found by OnQueryMediaItemsCompleted
        /// go here, not into the track collection, and the playlist view is built from this
        /// collection.
        /// </summary>
        private DispatchingCollection<ObservableCollection<QuickFindItem>, QuickFindItem> _WrapperQuickFindPlaylistCollection;

        // When the combobox for selection changes, we need to update newTypes
        // The dropdown box for selection content
        private string[] _QuickFindSelectionStrings = null;
        /// <summary>
        /// Sort state for the column headers. The previously clicked header loses its arrow
        /// template when another header is clicked, and _lastDirection decides which way the next
        /// click on the same header sorts.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        /// <summary>
        /// Decoder extensions stored with a leading dot, for example ".mp3", so that they compare
        /// directly with Path.GetExtension in _IsFileDecodable.
        /// </summary>
        private List<string> _DecoderExtensions = null;
        /// <summary>
        /// Before a drag starts, the drag manager calls ExtractFilesFromItemsSelection, so a drag
        /// carries the same DIR-marked file list as the add button.
        /// </summary>
        private ListViewDragSourceManager _DragMgr;

        #region Public_Methods

        /// <summary>
        /// Builds the lists the views show and joins the controls, the drives, the engine's media
        /// events and the search service (when one runs) to the handlers below. The library is
        /// read once the pane is first loaded.
        /// </summary>
        public QuickFind()
        {
            InitializeComponent();

            _QuickFindItemsDisplayed = new ObservableCollection<QuickFindItem>();
            _QuickFindPlaylistItemsDisplayed = new ObservableCollection<QuickFindItem>();
            _DriveItems = new ObservableCollection<QuickFindItem>();
            _WrapperQuickFindCollection = new DispatchingCollection<ObservableCollection<QuickFindItem>, QuickFindItem>(_QuickFindItemsDisplayed, Dispatcher);
            _WrapperQuickFindPlaylistCollection = new DispatchingCollection<ObservableCollection<QuickFindItem>, QuickFindItem>(_QuickFindPlaylistItemsDisplayed, Dispatcher);
            // QuickFindData starts on the default view of the track collection.
            // _UpdateQuickFindListViewGrouping swaps its CollectionView later, for the playlist
            // collection or the drive collection.
            _QuickFindData = new QuickFindData(CollectionViewSource.GetDefaultView(_QuickFindItemsDisplayed));

            _DragMgr = new ListViewDragSourceManager(_ListViewQuickFind);
            _DragMgr.PrePerformDragOperation += ExtractFilesFromItemsSelection;

            _QuickFindViewCombo.SelectionChanged += _QuickFindViewCombo_SelectionChanged;
            _ListViewQuickFind.SelectionChanged += _ListViewQuickFind_SelectionChanged;
            _ListViewQuickFind.MouseDoubleClick += _ListViewQuickFind_MouseDoubleClick;
            _ListViewQuickFind.PreviewMouseLeftButtonDown += _ListViewQuickFind_MouseLeftButtonDown;
            _SearchText.KeyUp += _SearchText_KeyUp;
            _AddFromLibrary.Click += _AddFromLibrary_Click;
            _Settings.Click += _Setting_Click;
            _PreviewTrack.Click += _PreviewTrack_Click;
            (Resources["MyDriveList"] as DriveList).CollectionChanged += _DriveList_CollectionChanged;
            Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;

            _Engine = RxBurnEngine.GetEngine();
            _Engine.OnNewMedia += _Engine_OnNewMedia;
            _Engine.OnNoMedia += _Engine_OnNoMedia;

            Service searchReg = PluginMgr.Current.ServiceList["RcSearch"];
            // A missing "RcSearch" registration leaves searchService null. The media events are
            // then never hooked, and the pane offers drive entries only.
            ISearchService searchService = (searchReg != null) ? searchReg.GetService(typeof(RCSearchService)) as ISearchService : null;
            if (searchService != null)
            {
                searchService.OnQueryMediaItemsCompleted += OnQueryMediaItemsCompleted;
                searchService.OnMediaItemsDestroyed += OnMediaItemsDestroyed;
                searchService.OnMediaItemsChanged += OnMediaItemsChanged;
            }

            // The handler is declared before it is assigned so the lambda can remove itself, which
            // makes the first-load work run once and not on every later Loaded event.
            RoutedEventHandler firstLoad = null;
            firstLoad = delegate
            {
                Loaded -= firstLoad;
                if (searchService != null)
                {
                    // With a search service, loading starts an asynchronous query. The combo is
                    // filled and set to its default later, in OnQFLoadEnd, when the results
                    // arrive.
                    _RefreshQuickFind();
                }
                else
                {
                    // Without a search service, _SetupCombo adds only drive entries, so the combo
                    // holds nothing but drives.
                    _SetupQuickfindUIElements(Dispatcher);
                }
            };
            Loaded += firstLoad;
        }

        /// <summary>
        /// Override OnInitialize to store the decoder extensions
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Store decoders extensions
            if (EncodersDecoders.DecoderList != null)
            {
                // If the decoder list is null at this point, _DecoderExtensions stays null.
                // _IsFileDecodable iterates this list for every track the filter checks.
                _DecoderExtensions = new List<string>();

                foreach (CodecInfo c in EncodersDecoders.DecoderList)
                {
                    // Each codec extension gets a leading dot, so codec extension "wma" is stored
                    // as ".wma".
                    _DecoderExtensions.Add(string.Format(".{0}", c.Extension));
                }
            }
        }
        #endregion


        #region "Event Handlers"

        /// <summary>
        /// OnPropertyChanged Event
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the threshold value reapplies the filter. _IsTrackViewable reads
            // the HideFilesShorterThan switch as well, but a change to that switch alone does not
            // refilter here.
            if (e.PropertyName == "HideFilesShorterThanValue")
            {
                _FilterTracks();
            }
        }

        /// <summary>
        /// Engine Event, update the QF with AudioCDs as they are added and removed
        /// </summary>
        /// <param name="drive">DrivePx object</param>
        void _Engine_OnNewMedia(DrivePx drive)
        {
            // The engine's drive index is passed straight to _IsQFDriveSelected and
            // _SelectQFDrive, which add the library-entry offset when the search service is
            // running.
            int index = ((IDrivePx)drive).index;
            if (!_IsQFDriveSelected(index))
            {
                // A new disc moves the combo to its drive only when that drive is not already
                // shown and the disc is a VCD, SVCD or audio CD. Changing SelectedIndex fires the
                // combo's SelectionChanged, which rebuilds the track list.
                DiscPx dpx = ((IDrivePx)drive).get_Disc(DiscInfoType.DiscInfoCurrent);
                if (((IDiscPx)dpx).LogicalType == MediaLogicalType.kMediaVCD ||
                    ((IDiscPx)dpx).LogicalType == MediaLogicalType.kMediaSVCD ||
                    ((IDiscPx)dpx).LogicalType == MediaLogicalType.kMediaAudioCD)
                {
                    _SelectQFDrive(index);
                }
            }
            else
            {
                // The drive is already selected, so the track list is rebuilt in place for the new
                // disc.
                _UpdateQuickFindListViewDriveSelected();
            }
        }

        /// <summary>
        /// Media removal matters only for the drive on show. Rebuilding then clears _DriveItems,
        /// and because the disc no longer reads as audio, the list stays empty.
        /// </summary>
        void _Engine_OnNoMedia(DrivePx drive)
        {
            int index = ((IDrivePx)drive).index;
            if (_IsQFDriveSelected(index))
            {
                _UpdateQuickFindListViewDriveSelected();
            }
        }

        /// <summary>
        /// Event when a user changes selection in the Selection content combobox
        /// </summary>
        private void _QuickFindViewCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo values are KeyValuePair<KeyValuePair<display text, drive path>, index>.
            // Library entries carry a null path, so Key.Value is the drive path only for drive
            // entries.
            if (_IsQFDriveSelected())
            {
                // A drive is selected in the combo box, remember it
                _DriveLetterSelected = ((KeyValuePair<KeyValuePair<string, string>, int>)_QuickFindViewCombo.SelectedValue).Key.Value;
                // The insert-disc notification is queued with BeginInvoke, so subscribers run
                // after this selection change, and the grouping update it triggers, have finished.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (DispatcherOperationCallback)delegate(object arg)
                {
                    if (insertAudioCDMessage != null)
                        insertAudioCDMessage();
                    return null;
                }, null);
            }
            else
            {
                // The empty string marks "no drive selected" for DriveLetterSelected.
                // _DriveList_CollectionChanged compares drive paths against this field.
                _DriveLetterSelected = "";
            }
            // Update the group type, and update the ListView accordingly
            _UpdateQuickFindListViewGrouping();
        }

        /// <summary>
        /// Event when a user clicks on an item on the QF's ListView
        /// </summary>
        private void _ListViewQuickFind_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Preview and Add depend on the selection; _AddSelectedFiles disables Add again after
            // use, until the selection changes.
            _PreviewTrack.IsEnabled = _ListViewQuickFind.SelectedItem != null;
            _AddFromLibrary.IsEnabled = (_ListViewQuickFind.SelectedIndex >= 0);
        }

        /// <summary>
        /// Update the ListView's (QF's) items based on the selected new grouping
        /// </summary>
        private void _UpdateQuickFindListViewGrouping()
        {
            // Combo indices below QFS_Count cast directly to view types, for example index 3 to
            // QFS_Genre. Drive indices give values at or past QFS_Count, and _UpdateGrouping
            // ignores those.
            QuickFindSelectionTypes selectionType = (QuickFindSelectionTypes)(_QuickFindViewCombo.SelectedIndex);
            if (_IsQFDriveSelected())
            {
                // There's a selected drive, show the contents of the drive
                // No new group here - just show the contents of the drive.
                _QuickFindData.CollectionView = CollectionViewSource.GetDefaultView(_DriveItems);
                _UpdateQuickFindListViewDriveSelected();
            }
            else if (_QuickFindViewCombo.SelectedIndex > -1)
            {
                _SearchText.IsEnabled = true;

                // Set our filtering
                _QuickFindData.CollectionView = CollectionViewSource.GetDefaultView(_QuickFindViewCombo.SelectedIndex == (int)QuickFindSelectionTypes.QFS_Playlist ?
                                                                         _WrapperQuickFindPlaylistCollection.UnderlyingCollection :
                                                                         _WrapperQuickFindCollection.UnderlyingCollection);
                ICollectionView cv = _QuickFindData.CollectionView;
                // The filter is set only if the view has none, so switching between views that
                // share the track collection keeps the filter already in place.
                if (cv.Filter == null)
                    cv.Filter = _IsTrackViewable;

                _UpdateGrouping(selectionType);
                _ListViewQuickFind.ItemsSource = _QuickFindData.CurrentQuickFindItemHolders;
            }
            // Scroll the QuickFind to the top -
            // it may have been scrolled down in a previous selection.
            if (_ListViewQuickFind.Items.Count > 0)
            {
                // Scrolling to the first row resets the position a previous view left behind; an
                // empty list is skipped because Items[0] would not exist.
                _ListViewQuickFind.ScrollIntoView(_ListViewQuickFind.Items[0]);
            }
        }

        /// <summary>
        /// Rebuilds the disc's tracks, refreshes the holders and rebinds the list. The search box
        /// is cleared and disabled because the drive view has no filter.
        /// </summary>
        private void _UpdateQuickFindListViewDriveSelected()
        {
            _UpdateCDTracks();
            _QuickFindData.Refresh();
            _ListViewQuickFind.ItemsSource = _QuickFindData.CurrentQuickFindItemHolders;
            _SearchText.Text = string.Empty;
            _SearchText.IsEnabled = false;
        }

        /// <summary>
        /// User added text to the search box
        /// Event fires for each keystroke. Filter the tracks based on the new value.
        /// </summary>
        private void _SearchText_KeyUp(object sender, KeyEventArgs e)
        {
            // Filter the tracks now
            _FilterTracks();
        }

        /// <summary>
        /// The first click on a header sorts ascending with the down-arrow template; each later
        /// click on the same header flips direction, and the up arrow marks descending.
        /// </summary>
        private void _QuickFindColumnHeader_Clicked(object sender, RoutedEventArgs e)
        {
            // Get the column header that was clicked:
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                if (_lastHeaderClicked != null)
                {
                    // Only one header shows an arrow at a time: the previous header's template is
                    // cleared before the new one gets its arrow.
                    _lastHeaderClicked.Column.HeaderTemplate = null;
                }

                if (headerClicked != null &&
                    headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;

                    // A newly clicked header starts ascending: the toggle below flips it from
                    // descending.
                    if (headerClicked != _lastHeaderClicked)
                    {
                        // Setting Descending here forces the toggle below to give Ascending,
                        // whatever direction the previous header had.
                        _lastDirection = ListSortDirection.Descending;
                    }
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;

                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // The header text becomes the sort key. _Sort hands it to CustomComparer
                    // together with the direction.
                    string clickedHdrStr = headerClicked.Column.Header as string;


                    _Sort(clickedHdrStr, direction);
                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        /// <summary>
        /// Adds the whole current selection, both tracks and group rows, through the same routine
        /// used by dragging and double-clicking.
        /// </summary>
        private void _AddFromLibrary_Click(object sender, EventArgs e)
        {
            if (_ListViewQuickFind.SelectedItems.Count > 0)
                _AddSelectedFiles(_ListViewQuickFind.SelectedItems);
        }

        private void _Setting_Click(object sender, EventArgs e)
        {
            // Assumes the "RcSearch" service is registered; the settings dialog belongs to that
            // service.
            ISearchService searchService = PluginMgr.Current.ServiceList["RcSearch"].GetService(typeof(RCSearchService)) as ISearchService;
            searchService.ShowSettingDlg();
        }

        /// <summary>
        /// Only track rows (HT_GroupItem) can be previewed. Process.Start on the track's path opens
        /// it with the shell's associated program; a group header row does nothing.
        /// </summary>
        private void _PreviewTrack_Click(object sender, RoutedEventArgs e)
        {
            if (((QuickFindItemHolder)_ListViewQuickFind.SelectedItem).ItemHolderType == QuickFindItemHolder.HolderType.HT_GroupItem)
            {
                System.Diagnostics.Process.Start(((QuickFindItemHolder)_ListViewQuickFind.SelectedItem).Filename);
            }
        }

        /// <summary>
        /// Resets the pane and asks the search service for the whole library again. Results come
        /// back through OnQueryMediaItemsCompleted, which refills the collections and restores the
        /// combo.
        /// </summary>
        private void _RefreshQuickFind()
        {
            // Reset the search
            if (_QuickFindViewCombo.SelectedIndex > -1)
            {
                // The handler is detached while the index goes to -1 so the reset does not run a
                // grouping update against collections that are about to be cleared; it is
                // reattached right after.
                _QuickFindViewCombo.SelectionChanged -= _QuickFindViewCombo_SelectionChanged;
                _QuickFindViewCombo.SelectedIndex = -1;
                _QuickFindViewCombo.SelectionChanged += _QuickFindViewCombo_SelectionChanged;
            }
            else
            {
                _QuickFindViewCombo.SelectedIndex = -1;
            }

            
            // Disable all objects
            _PreviewTrack.IsEnabled = false;
            _SearchText.IsEnabled = false;
            _QuickFindViewCombo.IsEnabled = false;
            _AddFromLibrary.IsEnabled = false;
            _SearchText.Text = string.Empty;
            // Clearing through the wrappers' underlying collections and setting ItemsSource to
            // null leaves an empty list while the query runs; the combo and buttons stay disabled
            // until OnQFLoadEnd enables the combo.
            _WrapperQuickFindCollection.UnderlyingCollection.Clear();
            _WrapperQuickFindPlaylistCollection.UnderlyingCollection.Clear();
            _ListViewQuickFind.ItemsSource = null;

            ISearchService searchService = PluginMgr.Current.ServiceList["RcSearch"].GetService(typeof(RCSearchService)) as ISearchService;
            searchService.QueryMediaItems();
        }

        /// <summary>
        /// A double-click adds the selection only when the pointer is over a row and the selected
        /// row is a track, so double-clicking a group header or empty space adds nothing.
        /// </summary>
        private void _ListViewQuickFind_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ListViewItem currentItem = null;
            if (_ListViewQuickFind.IsMouseOverItems(out currentItem))
            {
                // Get the item
                if (((QuickFindItemHolder)_ListViewQuickFind.SelectedItem).ItemHolderType == QuickFindItemHolder.HolderType.HT_GroupItem)
                    _AddSelectedFiles(_ListViewQuickFind.SelectedItems);
            }
        }

        /// <summary>
        /// Runs on the tunnelling preview event, so a click on a group header toggles its expansion
        /// before the ListView processes the click; clicks on track rows leave expansion alone.
        /// </summary>
        private void _ListViewQuickFind_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Controls.ListViewItem currentItem = null;
            if (_ListViewQuickFind.IsMouseOverItems(out currentItem))
            {
                // Get the item
                QuickFindItemHolder item = currentItem.Content as QuickFindItemHolder;
                if (item.ItemHolderType == QuickFindItemHolder.HolderType.HT_RootItem)
                {
                    // Toggle the expansion of the item
                    item.IsExpanded = !item.IsExpanded;
                }
            }
        }

        /// <summary>
        /// The combo is rebuilt whenever drives come or go. A library view (index below QFS_Count)
        /// is restored by index; a drive view is found again by the remembered path.
        /// </summary>
        private void _DriveList_CollectionChanged(object obj, System.Collections.Specialized.NotifyCollectionChangedEventArgs eventArgs)
        {
            int originalIndex = _QuickFindViewCombo.SelectedIndex;
            _SetupCombo();
            _UpdateQuickFindListViewGrouping();

            DriveList drives = Resources["MyDriveList"] as DriveList;

            // With a previous drive selection, or none, the loop looks up the remembered drive
            // path. If no drive matches while drives exist, the method returns and the combo
            // selection set by the rebuild stays in place.
            if (originalIndex >= (int)QuickFindSelectionTypes.QFS_Count || originalIndex == -1)
            {
                if (drives.Count > 0)
                {
                    foreach (DriveItem d in drives)
                    {
                        if (_DriveLetterSelected == d.Path)
                        {
                            // Maps the drive position to its combo entry, which depends on
                            // whether the library entries are present.
                            _SelectQFDrive(drives.IndexOf(d));
                            return;
                        }
                    }
                    return;
                }
            }
            // Reached for library views, or when the drive list is empty, to restore the index the
            // combo had before the rebuild.
            _QuickFindViewCombo.SelectedIndex = originalIndex;
        }



        #endregion
        #region Add and Remove Items within the QF - ISearchOperation event handlers

        /// <summary>
        /// Event handler to add the given list of item into QF
        /// </summary>
        /// <param name="items">a list of items in UI</param>
        /// <param name="showProgress">show progress</param>
        public void OnQueryMediaItemsCompleted(ObservableCollection<MediaInfo> items, bool showProgress)
        {
            // Counts every record, including ones dropped below, so that the progress reaches 100
            // at the end. For example, after record 3 of 8 it reports 3 * 100 / 8 = 37.
            int metaInfoIndex = 0;

            // OnQFLoadEnd runs even without progress display, because it also fills the combo,
            // selects the default view and regroups the list.
            if (showProgress)
                OnQFLoadBegin(0);

            foreach (MediaInfo mi in items)
            {
                MediaInfo result = mi;
                // Records whose file no longer exists are skipped. Playlists go to the playlist
                // collection, and other files only when GetMetaInfoManually accepts them; that
                // method rejects zero-length files.
                if (File.Exists(result.Filename))
                {
                    if (AudioHelper.IsPlaylistFile(result.Filename))
                    {
                        if (string.IsNullOrEmpty(result.Name))
                        {
                            // A playlist without a name is named after its file without the
                            // extension, so "C:\Lists\Road.m3u" becomes "Road".
                            String filename = mi.Filename.Substring(mi.Filename.LastIndexOf('\\') + 1);
                            result.Name = filename.Substring(0, filename.LastIndexOf('.'));
                        }

                        // Playlist items carry only ID, name and path; their tracks are read
                        // later, through ParsePlaylist, when the playlist view expands them.
                        _WrapperQuickFindPlaylistCollection.Add(new QuickFindItem(result.ID, result.Name, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, result.Filename));
                    }
                    else if (GetMetaInfoManually(ref result))
                    {
                        _WrapperQuickFindCollection.Add(new QuickFindItem(result.ID, result.Name, result.Duration, result.FileExtension, string.Empty,
                                                                          result.Size, result.Artist, result.Album, result.Genre,
                                                                          string.Empty, result.Filename));
                    }
                }

                metaInfoIndex++;
                if (showProgress)
                    OnQFLoadProgress(metaInfoIndex * 100 / items.Count);
            }

            OnQFLoadEnd(100);
        }

        /// <summary>
        /// Event handler to remove the given list of item from QF
        /// </summary>
        /// <param name="items">a list of item IDs</param>
        public void OnMediaItemsDestroyed(Collection<int> items)
        {
            // Service events can arrive on another thread, so the call is re-sent synchronously to
            // the parent's dispatcher at Send priority and this invocation returns.
            if (!Parent.Dispatcher.CheckAccess())
            {
                Parent.Dispatcher.Invoke(DispatcherPriority.Send, new ISearchEvents_OnMediaItemsDestroyedEventHandler(OnMediaItemsDestroyed), items);
                return;
            }

            if (items.Count > 0)
            {
                foreach (int tmpId in items)
                {
                    // Each ID is looked up first among tracks and then among playlists. The first
                    // match is removed and the loop breaks at once, so the enumerator is never
                    // advanced over a changed collection.
                    IEnumerator<QuickFindItem> itemEnumerator = _WrapperQuickFindCollection.GetEnumerator();
                    bool inMusicFileCollection = false;
                    while (itemEnumerator.MoveNext())
                        if (itemEnumerator.Current.ID == tmpId)
                        {
                            _WrapperQuickFindCollection.Remove(itemEnumerator.Current);
                            inMusicFileCollection = true;
                            break;
                        }

                    if (!inMusicFileCollection)
                    {
                        itemEnumerator = _WrapperQuickFindPlaylistCollection.GetEnumerator();
                        while (itemEnumerator.MoveNext())
                            if (itemEnumerator.Current.ID == tmpId)
                            {
                                _WrapperQuickFindPlaylistCollection.Remove(itemEnumerator.Current);
                                break;
                            }
                    }
                }
                // A single refresh after all removals rebuilds the holders, and ItemsSource is
                // reassigned to pick up the new holder list.
                _QuickFindData.Refresh();
                _ListViewQuickFind.ItemsSource = _QuickFindData.CurrentQuickFindItemHolders;
            }
        }

        /// <summary>
        /// Event handler to update the given list of item in QF
        /// </summary>
        /// <param name="mediaItems">a list of changed media items</param>
        public void OnMediaItemsChanged(ObservableCollection<MediaInfo> mediaItems)
        {

            // Marshals to the parent's dispatcher in the same way as OnMediaItemsDestroyed.
            if (!Parent.Dispatcher.CheckAccess())
            {
                Parent.Dispatcher.Invoke(DispatcherPriority.Send, new ISearchEvents_OnMediaItemsChangedEventHandler(OnMediaItemsChanged), mediaItems);
                return;
            }

            if (mediaItems.Count > 0)
            {
                foreach (MediaInfo mi in mediaItems)
                {
                    // Only the track collection is searched, so changes to playlists are not
                    // applied here.
                    IEnumerator<QuickFindItem> itemEnumerator = _WrapperQuickFindCollection.GetEnumerator();
                    while (itemEnumerator.MoveNext())
                        if (itemEnumerator.Current.ID == mi.ID)
                        {
                            // Empty fields in the change record leave the current value, but
                            // Duration is always overwritten with the record's duration converted
                            // to a string.
                            if (!string.IsNullOrEmpty(mi.Name))
                                itemEnumerator.Current.Name = mi.Name;
                            if (!string.IsNullOrEmpty(mi.Album))
                                itemEnumerator.Current.Album = mi.Album;
                            if (!string.IsNullOrEmpty(mi.Artist))
                                itemEnumerator.Current.Artist = mi.Artist;
                            if (!string.IsNullOrEmpty(mi.Genre))
                                itemEnumerator.Current.Genre = mi.Genre;
                            itemEnumerator.Current.Duration = mi.Duration.ToString();
                            break;
                        }
                }
                _QuickFindData.Refresh();
                _ListViewQuickFind.ItemsSource = _QuickFindData.CurrentQuickFindItemHolders;
            }
        }

        #endregion

        #region Data Mining from media file utilities

        /// <summary>
        /// User this method to scan playlist's destination names for attributes.
        /// </summary>
        private ObservableCollection<object> ParsePlaylist(string filename)
        {
            // Reads a playlist file into QuickFindItems for its playable tracks. It returns null
            // if anything throws, and callers must check for that.
            TraceOut.Info("--Entering ParsePlaylist()");
            ObservableCollection<object> results = new ObservableCollection<object>();
            try
            {
                // Do it the hard way, because we don't want corrupted or songs that don't exist to be added.
                // Get the filters in a playable format
                string[] fileNames = new string[] { filename };
                FileListItems invalidFiles = new FileListItems();
                // Running the playlist through the playlist-type filter first means an unsupported
                // playlist file gives no entries instead of being parsed.
                string[] playableFilters = AudioHelper.FilterFilesByDecoders(fileNames, EncodersDecoders.PlaylistList, ref invalidFiles, Dispatcher.CurrentDispatcher);

                // Parse the playlists
                FileListItems invalidPlaylistFiles = new FileListItems();
                List<string> playableList = AudioHelper.PlaylistAudioFiles(playableFilters, ref invalidPlaylistFiles);
                // Add the songs to the QF Playlist only if they're playable
                for (int i = 0; i < playableList.Count; i++)
                {
                    MediaInfo m = new MediaInfo();
                    m.Filename = playableList[i];
                    // The extension keeps its dot, for example ".mp3", because it starts at the
                    // last "." in the path.
                    m.FileExtension = m.Filename.Substring(m.Filename.LastIndexOf("."));
                    // Tracks that GetMetaInfoManually rejects (missing, empty or itself a
                    // playlist) are left out of the results.
                    if (GetMetaInfoManually(ref m))
                    {
                        results.Add(new QuickFindItem(-1 /* We don't care about these IDs */, m.Name, m.Duration, m.FileExtension,
                                                      string.Empty, m.Size, m.Artist, m.Album, m.Genre, string.Empty, m.Filename));
                    }
                }
            }
            catch (Exception ex)
            {
                TraceOut.Error(ex);
                results = null;
            }

            TraceOut.Info("--Leaving ParsePlaylist()");
            return results;
        }

        /// <summary>
        /// Two-call pattern of the Windows Media header API: the first call, with a null buffer,
        /// returns the attribute's size in length; the second fills a buffer of that size. Index 0
        /// asks for file-level attributes. Any failure, or a zero size, gives null.
        /// </summary>
        private byte[] GetWMHeaderAttribute(IWMHeaderInfo3 headerInfo, string attributeName)
        {
            WMT_ATTR_DATATYPE type;
            UInt16 length = 0;
            UInt16 index = 0;
            byte[] data = null;
            try
            {
                headerInfo.GetAttributeByName(ref index, attributeName, out type, null, ref length);
                if (length > 0)
                {
                    data = new byte[length];
                    headerInfo.GetAttributeByName(ref index, attributeName, out type, data, ref length);
                }
            }
            catch (Exception)
            {
                data = null;
            }
            return data;
        }

        /// <summary>
        /// Fills in name, artist, album, genre and duration for a non-playlist file, in place
        /// through the ref parameter, and returns true when it did. It returns false for missing
        /// files, zero-length files and playlists. Unknown text fields get localized "unknown"
        /// values.
        /// </summary>
        private bool GetMetaInfoManually(ref MediaInfo itemCopy)
        {
            bool result = false;

            if (File.Exists(itemCopy.Filename))
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(itemCopy.Filename);
                if (fileInfo.Length == 0)
                {
                    TraceOut.Error("File existed, but invalid: {0}", itemCopy.Filename);
                }
                else if (!AudioHelper.IsPlaylistFile(itemCopy.Filename))
                {
                    bool bTagRetrieved = false;
                    // Tags are read only when no duration is known yet, so records that already
                    // carry a duration keep their existing text fields except for the fallbacks
                    // below.
                    if (itemCopy.Duration <= 0)
                    {
                        IWMMetadataEditor pMetadataEditor = null;
                        try
                        {
                            if (WMVCoreFunctions.WMCreateEditor(out pMetadataEditor) >= 0
                                && pMetadataEditor != null
                                && (pMetadataEditor.Open(itemCopy.Filename) >= 0))
                            {
                                // The metadata editor is cast to the header-info interface to read
                                // attributes by name.
                                IWMHeaderInfo3 headerInfo = (IWMHeaderInfo3)pMetadataEditor;
                                if (headerInfo != null)
                                {
                                    byte[] buffer = GetWMHeaderAttribute(headerInfo, "Title");
                                    // Windows Media string attributes are NUL-terminated UTF-16,
                                    // so the last two bytes are dropped before decoding; a missing
                                    // attribute gives an empty string.
                                    itemCopy.Name = buffer == null ? string.Empty : System.Text.Encoding.Unicode.GetString(buffer, 0, buffer.Length - 2);

                                    buffer = GetWMHeaderAttribute(headerInfo, "WM/AlbumTitle");
                                    itemCopy.Album = buffer == null ? string.Empty : System.Text.Encoding.Unicode.GetString(buffer, 0, buffer.Length - 2);

                                    buffer = GetWMHeaderAttribute(headerInfo, "Author");
                                    itemCopy.Artist = buffer == null ? string.Empty : System.Text.Encoding.Unicode.GetString(buffer, 0, buffer.Length - 2);

                                    buffer = GetWMHeaderAttribute(headerInfo, "WM/Genre");
                                    itemCopy.Genre = buffer == null ? string.Empty : System.Text.Encoding.Unicode.GetString(buffer, 0, buffer.Length - 2);

                                    buffer = GetWMHeaderAttribute(headerInfo, "Duration");
                                    // The Duration attribute is a 64-bit integer, read
                                    // little-endian from the start of the buffer; a missing
                                    // attribute gives 0, so the engine fallback below runs.
                                    itemCopy.Duration = (buffer != null && buffer.Length > 0) ? BitConverter.ToInt64(buffer, 0) : 0;

                                    bTagRetrieved = true;

                                    pMetadataEditor.Close();
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            TraceOut.Error(exp);
                        }
                        // The ID3v1 fallback runs only if the header read failed, the file holds
                        // at least the 128 tag bytes, and its extension matches the MP3 encoder's
                        // extension, compared without case.
                        if (!bTagRetrieved && fileInfo.Length >= 128 && string.Compare(itemCopy.FileExtension.Substring(itemCopy.FileExtension.LastIndexOf(".") + 1),
                                                           EncodersDecoders.GetEncoderTypeExtension(EncoderType.MP3E), true) == 0)
                        {
                            // ID3 version 1 tag
                            using (BinaryReader reader = new BinaryReader(File.OpenRead(itemCopy.Filename)))
                            {
                                // An ID3v1 tag occupies the final 128 bytes of the file, starting
                                // with the three ASCII bytes "TAG".
                                reader.BaseStream.Seek(-128, SeekOrigin.End);
                                Byte[] byteToRead = reader.ReadBytes(3);
                                if (Encoding.ASCII.GetString(byteToRead).Equals("TAG"))
                                {
                                    // Title, artist and album are fixed 30-byte ASCII fields,
                                    // padded with NULs or spaces.
                                    byteToRead = reader.ReadBytes(30);
                                    itemCopy.Name = Encoding.ASCII.GetString(byteToRead).TrimEnd('\0', ' ');

                                    byteToRead = reader.ReadBytes(30);
                                    itemCopy.Artist = Encoding.ASCII.GetString(byteToRead).TrimEnd('\0', ' ');

                                    byteToRead = reader.ReadBytes(30);
                                    itemCopy.Album = Encoding.ASCII.GetString(byteToRead).TrimEnd('\0', ' ');

                                    // After the 3-byte marker and three 30-byte fields (93 bytes),
                                    // skipping 34 bytes (year and comment) reaches byte 127, the
                                    // last byte of the tag, which holds the genre.
                                    reader.BaseStream.Seek(34, SeekOrigin.Current);
                                    int tagValue = reader.ReadChar();
                                    // no genre tag
                                    if (tagValue <= 0)
                                    {
                                        itemCopy.Genre = string.Empty;
                                    }
                                }
                            }
                        }
                    }
                    // Files whose duration is still unknown get their length from an engine audio
                    // task; if that fails or returns nothing, the duration stays 0.
                    if (itemCopy.Duration <= 0)
                    {
                        itemCopy.Duration = 0;

                        // Use creating an AudioTaskPx object to get the AudioFile length
                        AudioTaskPx task = new RCEngineLib.AudioTaskPxClass();
                        try
                        {
                            long length = ((IAudioTaskPx)task).CheckAudioFileLength(itemCopy.Filename);
                            if (length > 0)
                            {
                                // The multiplication happens before the division so that integer
                                // division keeps precision: a length of 750 gives 750 * 10,000,000
                                // / 75 = 100,000,000.
                                itemCopy.Duration = (length * 10000000L / 75L);
                            }
                        }
                        catch (Exception e)
                        {
                            TraceOut.Error(e);
                        }

                        // The COM task object is released right away instead of waiting for
                        // finalization.
                        if (Marshal.IsComObject(task)) Marshal.ReleaseComObject(task);
                    }
                    if (string.IsNullOrEmpty(itemCopy.Name))
                    {
                        // A missing title falls back to the file name without extension, the same
                        // rule used for playlists.
                        String filename = itemCopy.Filename.Substring(itemCopy.Filename.LastIndexOf('\\') + 1);
                        itemCopy.Name = filename.Substring(0, filename.LastIndexOf('.'));
                    }

                    if (itemCopy.Artist == null || itemCopy.Artist.Length == 0)
                    {
                        itemCopy.Artist = PelvaNia.Properties.Resources.RcsUnknownArtist;
                    }
                    if (itemCopy.Album == null || itemCopy.Album.Length == 0)
                    {
                        itemCopy.Album = PelvaNia.Properties.Resources.RcsUnknownAlbum;
                    }
                    if (itemCopy.Genre == null || itemCopy.Genre.Length == 0)
                    {
                        itemCopy.Genre = PelvaNia.Properties.Resources.RcsUnknownGenre;
                    }

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Playlist-view hook called before a root holder is added. It hands back a QuickFindItem
        /// holding only the playlist path, and returns the file name without extension as the
        /// display name.
        /// </summary>
        private string OnPreAddRootQuickFindItemHolder(string filename, out QuickFindItem playlist)
        {
            playlist = new QuickFindItem();
            playlist.Filename = filename;

            String name = filename.Substring(filename.LastIndexOf('\\') + 1);
            return name.Substring(0, name.LastIndexOf('.'));
        }

        #endregion

        #region HelperFunctions

        /// <summary>
        /// Thread safe method to set the load progress in this UI element
        /// </summary>
        /// <param name="percentage">the progress to set</param>
        private delegate void OnQFLoadProgressHandler(int percentage);
        /// <summary>
        /// Updates the progress bar, re-invoking itself synchronously on the parent's dispatcher
        /// when called from another thread. Begin and End reuse the same delegate type.
        /// </summary>
        private void OnQFLoadProgress(int percentage)
        {
            if (!Parent.Dispatcher.CheckAccess())
            {
                Parent.Dispatcher.Invoke(DispatcherPriority.Send, new OnQFLoadProgressHandler(OnQFLoadProgress), percentage);
                return;
            }
            _QuickFindLoadProgress.Value = percentage;
        }

        /// <summary>
        /// Shows the progress panel and sets the starting value; OnQFLoadEnd collapses the panel
        /// again.
        /// </summary>
        private void OnQFLoadBegin(int percentage)
        {
            if (!Parent.Dispatcher.CheckAccess())
            {
                Parent.Dispatcher.Invoke(DispatcherPriority.Send, new OnQFLoadProgressHandler(OnQFLoadBegin), percentage);
                return;
            }
            _QuickFindLoadProgressStackPanel.Visibility = Visibility.Visible;
            _QuickFindLoadProgress.Value = percentage;
        }

        /// <summary>
        /// Sets the final value, makes sure the combo has entries, selects a default view if none
        /// is selected, regroups, and only then hides the progress panel.
        /// </summary>
        private void OnQFLoadEnd(int percentage)
        {
            if (!Parent.Dispatcher.CheckAccess())
            {
                Parent.Dispatcher.Invoke(DispatcherPriority.Send, new OnQFLoadProgressHandler(OnQFLoadEnd), percentage);
                return;
            }
            _QuickFindLoadProgress.Value = percentage;

            // If there are no combo items, add them
            // No combo items can happen if there is no ISearchService before this !!
            if (_QuickFindViewCombo.Items.Count == 0)
                _SetupCombo();

            // Default for combo is to view "By artist" -- if nothing is selected.
            if (_QuickFindViewCombo.SelectedIndex < 0)
                _QuickFindViewCombo.SelectedIndex = (int)QuickFindSelectionTypes.QFS_Artist;

            // This make the updated QF in the middle of loading effective immediately
            _UpdateQuickFindListViewGrouping();

            _QuickFindLoadProgressStackPanel.Visibility = Visibility.Collapsed;
        }

        #region QFDrive Code
        /// <summary>
        /// We'll look at the current drive in the list, and see if it's the same drive as what's currently
        /// selected in the Q-F combobox. If so, we'll show it -- otherwise it won't appear in the combobox for selection.
        /// </summary>
        private void _UpdateCDTracks()
        {
            // Rebuilds _DriveItems for the drive whose path matches the selected combo entry. If
            // the engine has no such drive, the old items are kept; if the disc is not audio, the
            // list is left empty.
            DriveList drives = Resources["MyDriveList"] as DriveList;

            foreach (DriveItem d in drives)
            {
                if (((KeyValuePair<KeyValuePair<string, string>, int>)_QuickFindViewCombo.SelectedValue).Key.Value == d.Path)
                {
                    // This is the current drive in the drive list, but it may have gotten ejected the last time we left Q-F
                    EnginePx engine = PluginMgr.Current.ServiceList["RCEngine"].GetService(typeof(EnginePxClass)) as EnginePx;
                    DrivePx drive = ((IEnginePx)engine).get_drive(d.EngineIndex);
                    if (drive == null)
                        break;

                    _DriveItems.Clear();

                    // Track 0 is skipped by the loop below; only audio tracks from 1 to TrackCount
                    // are listed.
                    DiscPx dp = ((IDrivePx)drive).get_Disc(DiscInfoType.DiscInfoCD);
                    if (!((IDiscPx)dp).Audio)
                        break;

                    string drivePath = ((IDrivePx)drive).Path;
                    // This is right -- we start at number 1, because number 0 is actually the complete audio list
                    for (int i = 1; i <= ((IDiscPx)dp).TrackCount; i++)
                    {
                        TrackPx track = ((IDiscPx)dp).get_Track(i);
                        if (((ITrackPx)track).TrackType == TrackType.TRACK_AUDIO)
                        {
                            string artist = ((ITrackPx)track).artist;
                            string composer = ((ITrackPx)track).composer;
                            string album = ((IDiscPx)dp).title;
                            string genre = ((ITrackPx)track).genre;
                            string title = ((ITrackPx)track).title;
                            // Each track gets a path built from the drive path and a two-digit
                            // number, so track 3 on "E:\" becomes "E:\Track03.cda".
                            string filename = string.Format("{0}Track{1:00}.cda", drivePath, i);
                            if (string.IsNullOrEmpty(artist))
                            {
                                // A missing track artist falls back to the disc artist and then to
                                // the localized "unknown artist"; a missing title becomes the
                                // localized track word followed by the number.
                                artist = string.IsNullOrEmpty(((IDiscPx)dp).artist) ? PelvaNia.Properties.Resources.RcsUnknownArtist : ((IDiscPx)dp).artist;
                            }
                            if (string.IsNullOrEmpty(composer))
                            {
                                composer = PelvaNia.Properties.Resources.RcsUnknownComposer;
                            }
                            if (string.IsNullOrEmpty(album))
                            {
                                album = PelvaNia.Properties.Resources.RcsUnknownAlbum;
                            }
                            if (string.IsNullOrEmpty(genre))
                            {
                                genre = PelvaNia.Properties.Resources.RcsUnknownGenre;
                            }
                            if (string.IsNullOrEmpty(title))
                            {
                                title = string.Format("{0} {1}", PelvaNia.Properties.Resources.RcsTrack, i);
                            }
                            _DriveItems.Add(new QuickFindItem(title, ((ITrackPx)track).Length, Properties.Resources.AudioCD_Track, filename, "0", artist, composer, album, genre, drivePath, filename));
                        }
                    }

                    // We're done, we found the right track in the drive list
                    break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Filter for the track views. Playlist files always pass; files without a matching decoder
        /// fail; the length threshold applies when enabled and above 0 (with a threshold of 30, a
        /// 12-second track is hidden). The rest must match the search text.
        /// </summary>
        private bool _IsTrackViewable(object sender)
        {
            bool bRetVal = true;
            QuickFindItem theItem = sender as QuickFindItem;
            if (theItem != null)
            {
                if (AudioHelper.IsPlaylistFile(theItem.Filename))
                {
                    bRetVal = true;
                }
                else if (!_IsFileDecodable(theItem.Filename))
                    bRetVal = false;
                else if (!AudioHelper.IsPlaylistFile(theItem.Filename) && Properties.Settings.Default.HideFilesShorterThan &&
                         Properties.Settings.Default.HideFilesShorterThanValue > 0 && theItem.DurationSeconds < Properties.Settings.Default.HideFilesShorterThanValue)
                    bRetVal = false;
                else
                {
                    // The string to filter on was a search string
                    if (theItem.Name.IndexOf(_SearchText.Text, StringComparison.InvariantCultureIgnoreCase) != -1 ||
                        theItem.Artist.IndexOf(_SearchText.Text, StringComparison.InvariantCultureIgnoreCase) != -1)
                        // We like matches for the four major types -- Track Name, Artist, Album, Genre.
                        bRetVal = true;
                    else if (_QuickFindViewCombo.SelectedIndex == (int)QuickFindSelectionTypes.QFS_Album &&
                             theItem.Album.IndexOf(_SearchText.Text, StringComparison.InvariantCultureIgnoreCase) != -1)
                        bRetVal = true;
                    else if (_QuickFindViewCombo.SelectedIndex == (int)QuickFindSelectionTypes.QFS_Genre &&
                             theItem.Genre.IndexOf(_SearchText.Text, StringComparison.InvariantCultureIgnoreCase) != -1)
                        bRetVal = true;
                    else
                        bRetVal = false;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Set up the QuickFind UI elements on the dispatcher's thread
        /// </summary>
        /// <param name="dispatcher">The dispatcher to set the thread</param>
        private delegate void SetupQuickfindUIElementsHandler(Dispatcher dispatcher);
        /// <summary>
        /// Marshals to the given dispatcher if needed, then builds the combo, shows the current
        /// view and enables searching; used when no search service delivers results.
        /// </summary>
        private void _SetupQuickfindUIElements(Dispatcher dispatcher)
        {
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(DispatcherPriority.Send, new SetupQuickfindUIElementsHandler(_SetupQuickfindUIElements), dispatcher);
            }
            else
            {
                _SetupCombo();
                _UpdateQuickFindListViewGrouping();
                _SearchText.IsEnabled = true;
            }
        }



        /// <summary>
        /// Reads the album from column 10 of the reader; an empty or null value gives the localized
        /// "unknown album".
        /// </summary>
        private string _SetAlbumName(OleDbDataReader reader)
        {
            if (!String.IsNullOrEmpty(string.Format("{0}", reader.GetValue(10))))
            {
                return string.Format("{0}", reader.GetValue(10));
            }
            else
            {
                return PelvaNia.Properties.Resources.RcsUnknownAlbum;
            }
        }

        /// <summary>
        /// Reads the artist from column 6, then the author array in column 7, then column 8, then
        /// column 9, taking the first non-empty value. Any exception gives "unknown artist".
        /// </summary>
        private string _SetArtistName(OleDbDataReader reader)
        {
            string retval;
            retval = "";
            try
            {
                retval = string.Format("{0}", reader.GetValue(6));  // Artist
                if (string.IsNullOrEmpty(retval))
                {
                    string[] AttribAuthor = reader.GetValue(7) as string[];  // RC.WMPAttribsAuthor -- not always valid
                    if (AttribAuthor != null && AttribAuthor.Length > 0)
                    {
                        // Author names are joined with ", " and the trailing separator is removed,
                        // so ["A", "B"] becomes "A, B".
                        for (int i = 0; i < AttribAuthor.Length; i++)
                            retval = retval + AttribAuthor[i] + ", ";
                        retval = retval.Remove(retval.Length - 2);
                    }
                }
                if (string.IsNullOrEmpty(retval))
                {
                    retval = string.Format("{0}", reader.GetValue(8));  // WMPAttribsPerformer -- not always valid
                }
                if (string.IsNullOrEmpty(retval))
                {
                    retval = string.Format("{0}", reader.GetValue(9));  // WMPAttribsAlbumArtist -- not always valid
                }
                if (string.IsNullOrEmpty(retval))
                {
                    retval = PelvaNia.Properties.Resources.RcsUnknownArtist;
                }
            }
            catch (Exception ex)
            {
                TraceOut.Error(ex);
                retval = PelvaNia.Properties.Resources.RcsUnknownArtist;
            }

            return retval;
        }

        /// <summary>
        /// Rebuilds QuickFindComboData with the handler detached, so clearing and refilling the
        /// combo's data does not fire selection-change work for a half-built list.
        /// </summary>
        private void _SetupCombo()
        {
            _QuickFindViewCombo.SelectionChanged -= _QuickFindViewCombo_SelectionChanged;

            _QuickFindViewCombo.IsEnabled = true;

            // I18N: Don't do anything inside this if case; it may not be null because the language can be changed on the fly from French to English.
            if (_QuickFindSelectionStrings == null)
            {
                _QuickFindSelectionStrings = new string[(int)QuickFindSelectionTypes.QFS_Count];
                _QuickFindSelectionStrings[(int)QuickFindSelectionTypes.QFS_AllFiles] = Properties.Resources.AllFiles;
                _QuickFindSelectionStrings[(int)QuickFindSelectionTypes.QFS_Artist] = Properties.Resources.ByArtist;
                _QuickFindSelectionStrings[(int)QuickFindSelectionTypes.QFS_Album] = Properties.Resources.ByAlbum;
                _QuickFindSelectionStrings[(int)QuickFindSelectionTypes.QFS_Genre] = Properties.Resources.ByGenre;
                _QuickFindSelectionStrings[(int)QuickFindSelectionTypes.QFS_Playlist] = Properties.Resources.ByPlaylist;
            }

            if (QuickFindComboData == null)
                QuickFindComboData = new ObservableCollection<KeyValuePair<KeyValuePair<string, string>, int>>();
            else
                QuickFindComboData.Clear();

            // Add entries only when search service is valid and started
            ISearchService searchService = PluginMgr.Current.ServiceList["RcSearch"].GetService(typeof(RCSearchService)) as ISearchService;
            // The five library entries are added only when the search service is running; this is
            // why drive entries sit at index QFS_Count or at 0 depending on the service.
            if (searchService != null && searchService.IsStarted())
            {
                int sortIndex = 0;
                foreach (string s in _QuickFindSelectionStrings)
                {
                    KeyValuePair<string, string> tmp = new KeyValuePair<string, string>(s, null);
                    QuickFindComboData.Add(new KeyValuePair<KeyValuePair<string, string>, int>(tmp, sortIndex++));
                }
            }
            _UpdateQuickFindDrives();

            _QuickFindViewCombo.SelectionChanged += _QuickFindViewCombo_SelectionChanged;
        }

        /// <summary>
        /// Appends one combo entry per real drive, with its path as the key's value. The
        /// placeholder entry whose description is the "no drives" text is skipped.
        /// </summary>
        private void _UpdateQuickFindDrives()
        {
            DriveList drives = Resources["MyDriveList"] as DriveList;
            if (drives.Count > 0)
            {
                IEnumerator<DriveItem> driveEnumerator = drives.GetEnumerator();
                // Drive entries are numbered from QFS_Count (5) whether or not the library entries
                // were added.
                int sortIndex = (int)QuickFindSelectionTypes.QFS_Count;
                while (driveEnumerator.MoveNext())
                {
                    if (driveEnumerator.Current.Description != PelvaNia.Properties.Resources.RcsNoDrives)
                    {
                        string path = driveEnumerator.Current.Path;
                        StringBuilder sb = new StringBuilder();
                        string format = Properties.Resources.Audio_OnDrive;
                        if (!string.IsNullOrEmpty(format))
                        {
                            // The drive path is formatted into the localized label; an empty
                            // format string leaves the label empty but still adds the entry.
                            sb.AppendFormat(format, path);
                        }
                        KeyValuePair<string, string> tmp = new KeyValuePair<string, string>(sb.ToString(), path);
                        QuickFindComboData.Add(new KeyValuePair<KeyValuePair<string, string>, int>(tmp, sortIndex++));
                    }
                }
            }
        }

        /// <summary>
        /// Flattens the selection into file paths. Track rows add their own path; playlist headers
        /// add their parsed tracks; other group headers add every track of the matching group. Each
        /// group is wrapped in DIR begin and end lines.
        /// </summary>
        private string[] ExtractFilesFromItemsSelection(IList selectedItems)
        {
            List<string> files = new List<string>();
            
            foreach (QuickFindItemHolder item in selectedItems)
            {
                if (item.ItemHolderType == QuickFindItemHolder.HolderType.HT_GroupItem)
                    // we directly add subitems to queue
                    files.Add(item.Filename);
                    // Other outer types are root level files or playlist files in any selection type
                if (item.ItemHolderType == QuickFindItemHolder.HolderType.HT_RootItem)
                {
                    if (item.Value != null && AudioHelper.IsPlaylistFile(item.Filename))
                    {
                        // this is a playlist, expand the playlist files here and add to queue
                        files.Add(string.Format("{0}{1}{2}", DIR_BEGIN_TAG, System.IO.Path.GetFileNameWithoutExtension(item.Filename), DIR_BEGIN_TAG1));

                        ObservableCollection<object> plafiles = ParsePlaylist(item.Filename);
                        if (plafiles != null)
                            for (int t = 0; t < plafiles.Count; t++)
                                files.Add(((QuickFindItem)plafiles[t]).Filename);

                        files.Add(DIR_END_TAG);
                    }
                    else // This is a root folder in album, artist genre list selection type
                    {
                        // A group header is matched by name against the groups of the track
                        // collection's default view, so the files added are that group's tracks as
                        // the current filter and sort leave them.
                        ICollectionView cv = CollectionViewSource.GetDefaultView(_WrapperQuickFindCollection.UnderlyingCollection);
                        foreach (CollectionViewGroup grp in cv.Groups)
                        {
                            if (grp.Name.Equals(item.Name))
                            {
                                string dir = DIR_BEGIN_TAG;
                                dir += grp.Name;
                                dir += DIR_BEGIN_TAG1;

                                files.Add(dir);
                                foreach (QuickFindItem innerItem in grp.Items)
                                    files.Add(innerItem.Filename);
                                files.Add(DIR_END_TAG);
                                break;
                            }
                        }
                    }
                }
            }

            return files.ToArray();
        }

        /// <summary>
        /// Disables the add button until the next selection change and, if anything subscribes,
        /// raises OnQuickFindAdding with the flattened file list.
        /// </summary>
        protected virtual void _AddSelectedFiles(IList selectedItems)
        {
            _AddFromLibrary.IsEnabled = false;
            if (searchAddedList != null)
                searchAddedList(this, ExtractFilesFromItemsSelection(selectedItems));
        }

        /// <summary>
        /// Values at or above QFS_Count (drive entries) change nothing. For library views the old
        /// grouping and playlist hooks are removed first, so switching views never adds the hooks
        /// twice.
        /// </summary>
        private void _UpdateGrouping(QuickFindSelectionTypes newType)
        {
            if (newType < QuickFindSelectionTypes.QFS_Count)
            {
                ICollectionView cv = _QuickFindData.CollectionView;
                cv.GroupDescriptions.Clear();
                // Remove when necessary
                _QuickFindData.OnPrePopulateSubQuickFindItemHolder -= ParsePlaylist;
                _QuickFindData.OnPreAddRootQuickFindItemHolder -= OnPreAddRootQuickFindItemHolder;

                if (cv.CanGroup)
                {
                    // All Files adds no group description, so its list is flat.
                    switch (newType)
                    {
                        case QuickFindSelectionTypes.QFS_Album:
                            cv.GroupDescriptions.Add(new PropertyGroupDescription("Album"));
                            break;
                        case QuickFindSelectionTypes.QFS_Artist:
                            cv.GroupDescriptions.Add(new PropertyGroupDescription("Artist"));
                            break;
                        case QuickFindSelectionTypes.QFS_Genre:
                            cv.GroupDescriptions.Add(new PropertyGroupDescription("Genre"));
                            break;
                        case QuickFindSelectionTypes.QFS_Playlist:
                            // Add when necessary
                            _QuickFindData.OnPrePopulateSubQuickFindItemHolder += ParsePlaylist;
                            _QuickFindData.OnPreAddRootQuickFindItemHolder += OnPreAddRootQuickFindItemHolder;
                            cv.GroupDescriptions.Add(new PropertyGroupDescription("Filename"));
                            break;
                    }
                    // A custom sort on the view behind the list's current items is dropped when
                    // the grouping changes.
                    ListCollectionView lcv = CollectionViewSource.GetDefaultView(_ListViewQuickFind.ItemsSource) as ListCollectionView;
                    if (lcv != null && lcv.CustomSort != null)
                        lcv.CustomSort = null;
                    _QuickFindData.Refresh();
                }
            }
        }

        /// <summary>
        /// Sorts the track collection's view with a comparer keyed by column header text. Any
        /// failure, such as a view that is not a ListCollectionView, is logged and the list stays
        /// as it was.
        /// </summary>
        private void _Sort(string sortBy, ListSortDirection direction)
        {

            try
            {
                ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(_WrapperQuickFindCollection.UnderlyingCollection);
                lcv.CustomSort = new CustomComparer(sortBy, direction);
                _QuickFindData.Refresh();
            }
            catch (Exception ex)
            {
                TraceOut.Error(ex);
            }
        }

        /// <summary>
        /// With the search service running, indices 0 to 4 are library views and anything from 5 up
        /// is a drive. Without it, every entry is a drive, so any selection counts.
        /// </summary>
        private bool _IsQFDriveSelected()
        {
            ISearchService searchService = PluginMgr.Current.ServiceList["RcSearch"].GetService(typeof(RCSearchService)) as ISearchService;
            if (_QuickFindViewCombo.SelectedIndex >= 0 &&
                (searchService == null || !searchService.IsStarted() || _QuickFindViewCombo.SelectedIndex >= (int)QuickFindSelectionTypes.QFS_Count))
                return true;
            return false;
        }

        /// <summary>
        /// Converts a drive index to its combo index before comparing: drive 1 is combo entry 1
        /// without the search service, and 1 + 5 = 6 with it.
        /// </summary>
        private bool _IsQFDriveSelected(int DriveIndex)
        {
            ISearchService searchService = PluginMgr.Current.ServiceList["RcSearch"].GetService(typeof(RCSearchService)) as ISearchService;
            if (searchService == null || !searchService.IsStarted())
            {
                if (_QuickFindViewCombo.SelectedIndex != DriveIndex)
                    return false;
            }
            else if (_QuickFindViewCombo.SelectedIndex != (DriveIndex + (int)QuickFindSelectionTypes.QFS_Count))
                return false;
            return true;
        }

        /// <summary>
        /// Inverse of the conversion above: drive 1 selects combo entry 6 while the service runs,
        /// and entry 1 otherwise.
        /// </summary>
        private void _SelectQFDrive(int DriveIndex)
        {
            ISearchService searchService = PluginMgr.Current.ServiceList["RcSearch"].GetService(typeof(RCSearchService)) as ISearchService;
            _QuickFindViewCombo.SelectedIndex = (searchService == null || !searchService.IsStarted()) ? DriveIndex : DriveIndex + (int)QuickFindSelectionTypes.QFS_Count;
        }

        /// <summary>
        /// Compares the file's extension, dot included, with each stored decoder extension,
        /// ignoring case under the current culture.
        /// </summary>
        private bool _IsFileDecodable(string filename)
        {
            string fileExtension = System.IO.Path.GetExtension(filename);
            foreach (string ext in _DecoderExtensions)
            {
                if (StringComparer.CurrentCultureIgnoreCase.Compare(fileExtension, ext) == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Filter all track in the given selected group and qualifier.
        /// </summary>
        private void _FilterTracks()
        {
            // Reassigning the filter makes the view evaluate every item again with the current
            // search text and settings.
            CollectionViewSource.GetDefaultView(_WrapperQuickFindCollection.UnderlyingCollection).Filter = _IsTrackViewable;
            _QuickFindData.Refresh();
            _UpdateListViewScroll(_ListViewQuickFind);
        }

        /// <summary>
        /// Keeps roughly the same scroll fraction after filtering. For example, an offset of 50 in
        /// an extent of 200 is 0.25, which is row 100 of 400. The target is pulled back so the last
        /// viewport is full, and clamped at 0.
        /// </summary>
        private static void _UpdateListViewScroll(ListView listView)
        {
            VirtualizingStackPanel vsp = _GetVisualChild<VirtualizingStackPanel>(listView);
            if (vsp.ViewportHeight > 0 && listView.Items.Count > 0)
            {
                double scrollRatio = vsp.VerticalOffset / vsp.ExtentHeight;
                int scrollToB00 = (int)((double)scrollRatio * (double)listView.Items.Count);
                if (((double)listView.Items.Count - scrollToB00) < vsp.ViewportHeight)
                    scrollToB00 = listView.Items.Count - (int)vsp.ViewportHeight;
                listView.ScrollIntoView(listView.Items[scrollToB00 > 0 ? scrollToB00 : 0]);
            }
        }

        /// <summary>
        /// Gets the first visual descendant of the given type
        /// </summary>
        /// <param name="referenceVisual"></param>
        /// <returns></returns>
        private static T _GetVisualChild<T>(Visual referenceVisual) where T : Visual
        {
            // Depth-first search: each child is tested and then searched through before its next
            // sibling. The result is null when no descendant of type T exists.
            Visual child = null;
            for (Int32 i = 0; i < VisualTreeHelper.GetChildrenCount(referenceVisual); i++)
            {
                child = VisualTreeHelper.GetChild(referenceVisual, i) as Visual;
                if (child != null && child is T)
                    break;
                else if (child != null)
                {
                    child = _GetVisualChild<T>(child);
                    if (child != null && child is T)
                        break;
                }
            }
            return child as T;
        }

        /// <summary>
        /// Property that gets and sets the TaskUI
        /// </summary>
        public TaskUI TaskUI
        {
            // Holds the TaskUI handed to this pane.
            get
            {
                return _taskUI;
            }
            set
            {
                _taskUI = value;
            }
        }

        /// <summary>
        /// Each entry pairs (display text, drive path or null) with its sort index; _SetupCombo and
        /// _UpdateQuickFindDrives fill this collection.
        /// </summary>
        public ObservableCollection<KeyValuePair<KeyValuePair<string, string>, int>> QuickFindComboData
        {
            get { return ((ObservableCollection<KeyValuePair<KeyValuePair<string, string>, int>>)GetValue(QuickFindComboDataProperty)); }
            set { SetValue(QuickFindComboDataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for QuickFindComboData.  This enables animation, styling, binding, etc...
        public static DependencyProperty QuickFindComboDataProperty =
            DependencyProperty.Register("QuickFindComboData", typeof(ObservableCollection<KeyValuePair<KeyValuePair<string, string>, int>>),
            typeof(QuickFind), null);

        /// <summary>
        /// Get the current Drive selected in the combobox.
        /// (If drive not selected - return empty string)
        /// </summary>
        private string _DriveLetterSelected;
        /// <summary>
        /// Path of the selected drive entry, "" when a library view is selected, and null before
        /// the combo's selection has ever changed.
        /// </summary>
        public string DriveLetterSelected
        {
            get
            {
                return _DriveLetterSelected;
            }
        }
        #endregion

        /// <summary>
        /// Wraps a list of items in an EventArgs.
        /// </summary>
        public class QuickFindEventArgs : EventArgs
        {
            public IList Items;

            public QuickFindEventArgs(IList items)
            {
                this.Items = items;
            }
        }

        /// <summary>
        /// Subscribers receive the sender and the flattened paths, including the DIR marker lines.
        /// </summary>
        public delegate void QuickFindEventDelegate(object from, string[] fileNames);
        public event QuickFindEventDelegate OnQuickFindAdding
        {
            // Synchronized accessors lock on this instance, so concurrent subscribe and
            // unsubscribe calls do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { searchAddedList += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { searchAddedList -= value; }
        }

        public delegate void QuickFindInsertDiscDelegate();
        /// <summary>
        /// Raised through a queued dispatcher call whenever a drive entry is selected in the combo.
        /// </summary>
        public event QuickFindInsertDiscDelegate OnQuickFindInsertAudioCD
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { insertAudioCDMessage += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { insertAudioCDMessage -= value; }
        }


        #region QuickFindSelectionTypes

        /// <summary>
        /// Values 0 to 4 equal the combo indices of the library entries while the search service
        /// runs; QFS_Count (5) is both the number of those entries and the offset of the first
        /// drive entry.
        /// </summary>
        private enum QuickFindSelectionTypes
        {
            QFS_AllFiles = 0,		// All the files loaded into RC.
            QFS_Artist,				// same
            QFS_Album,				// same
            QFS_Genre,				// same
            QFS_Playlist,			// Entire music library as playlists
            QFS_Count,				// Max # -- must be last in the enumeration.
        }
        #endregion
    }
}
