using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;
using PelvaNia.Framework;
using PelvaNia.Framework.Utils;
using Valletra.PluginFramework;
using Valletra.RCPlugin.RcHome.Properties;
using Valletra.WPF.Windows.Controls;
using Valletra.WPF.Utils;

namespace Valletra.RCPlugin.RcHome
{
    public partial class HomeGuideTask : RcTaskUI
    {
        /// <summary>
        /// Number of task buttons shown. taskBtn_Loaded positions only slots 0 to 6, so a value
        /// above 7 leaves the extra buttons at default alignment.
        /// </summary>
        private int _FrequentTasksLimit = 7;
      
        /// <summary>
        /// The saved order is restored before sorting. This makes the sort take its replacement
        /// branch, which keeps the saved buttons in their places. Any exception is traced and
        /// swallowed, so the page can appear only partly set up.
        /// </summary>
        public HomeGuideTask()
        {
            try
            {
                InitializeComponent();

                // Set initial size for web content frames
                ResizeWebContentFrame();

                // Wire up OnEnableAnimations delegate
                PluginMgr.Current.OnEnableAnimations += new PluginMgr.EnableAnimationsDelegate(Current_OnEnableAnimations);

                // Wire up OnEnableTouchPoints delegate
                PluginMgr.Current.OnEnableTouchPoints += new PluginMgr.EnableTouchPointsDelegate(Current_OnEnableTouchPoints);
                _SetupTouchPoints();

                // Wire up OnTaskSelected delegate
                PluginMgr.Current.OnTaskSelected += new PluginMgr.TaskSelectedDelegate(Current_OnTaskSelected);

                // Wire up OnLauncherTaskSelected delegate
                PluginMgr.Current.OnLauncherTaskSelected += new PluginMgr.LauncherTaskSelectedDelegate(Current_OnLauncherTaskSelected);

                // Wire up system task list collection changed delegate so bubbles can adapt
                PluginMgr.Current.TaskList.CollectionChanged += new NotifyCollectionChangedEventHandler(TaskList_CollectionChanged);

                // Wire up main window size changed delegate
                Functions.OnMainWindowSizeChanged += new Functions.MainWindowSizeChangedDelgate(mainWindow_OnMainWindowSizeChanged);

                // Wire up application exit so the frequent task list is saved on the UI thread
                Application.Current.Exit += new ExitEventHandler(Current_Exit);

                // Restore previously saved frequent task list before filtering and sorting tasks
                if (Settings.Default.FrequentTaskListSaved == null)
                {
                    // FrequentTaskListSaved has no default value, so it reads null until it is
                    // first assigned.
                    Settings.Default.FrequentTaskListSaved = new StringCollection();
                }
                else if (Settings.Default.FrequentTaskListSaved.Count > 0)
                {
                    for (int i = 0; i < Settings.Default.FrequentTaskListSaved.Count; i++)
                    {
                        // Saved entries are task keys. A null lookup drops the whole saved list,
                        // never part of it, and the sort below then rebuilds it from scratch.
                        Task t = PluginMgr.Current.TaskList[Settings.Default.FrequentTaskListSaved[i]];
                        if (t != null)
                        {
                            // Items is filled directly. Setting ItemsSource on _TaskItems would
                            // make these Add calls throw.
                            _TaskItems.Items.Add(t);
                        } 
                        else 
                        {
                            // we have a malformed save state, something goofed, clear and do standard assignment
                            Settings.Default.FrequentTaskListSaved.Clear();
                            _TaskItems.Items.Clear();
                            break;
                        }
                    }
                }

                // Filter, sort tasks
                SortAndFilterFrequentTasks();

                // Save state of frequent tasks if no saved state has been established
                if (Settings.Default.FrequentTaskListSaved.Count == 0)
                {
                    // Reached on first run or after a stale list was dropped. Otherwise the saved
                    // list stays as loaded until exit rewrites it.
                    for (int i = 0; i < _TaskItems.Items.Count; i++)
                    {
                        Settings.Default.FrequentTaskListSaved.Add(((Task)_TaskItems.Items[i]).Key);
                    }
                    Settings.Default.Save();
                }
            }
            catch (Exception x)
            {
                UTrace.TraceOut.Error(x);
            }
        }
        /// <summary>
        /// Runs on the UI thread when the application exits. Keys are written in displayed order,
        /// which is the order restored next session.
        /// </summary>
        private void Current_Exit(object sender, ExitEventArgs e)
        {
            // Save state of frequent tasks
            Settings.Default.FrequentTaskListSaved.Clear();
            for (int i = 0; i < _TaskItems.Items.Count; i++)
            {
                Settings.Default.FrequentTaskListSaved.Add(((Task)_TaskItems.Items[i]).Key);
            }
            Settings.Default.Save();
        }
        /// <summary>
        /// Only screens under 768 high or 1024 wide are adjusted. Larger screens keep the XAML
        /// sizes: side frame 260x470, bar 100 high.
        /// </summary>
        private void mainWindow_OnMainWindowSizeChanged(double mainWindowHeight, double mainWindowWidth)
        {
            double height = mainWindowHeight;
            double width = mainWindowWidth;

            // Adjust content for resolutions of 800x600
            if (Functions.ScreenHeight < 768)
            {
                // 100.0/738 keeps the bar at 100 when the area is 738 high. For example, 432 gives
                // (int)58.5 = 58.
                BottomTouchPoint.Height = (int)(height * (100.0 / 738));
                // Shrinks the side frame by the lost height, then gives back what the bar lost.
                // For example, 432 high gives 470 - 306 + 42 = 206.
                DoMoreWebArea.Height = (int)(470 - (738 - height) + (100 - BottomTouchPoint.Height));
            }
            if (Functions.ScreenWidth < 1024)
            {
                // Leaves 189 px of the width outside the bar.
                BottomTouchPoint.Width = width - 189;
                // 0.25390625 is 260/1024, so a width of 1024 gives the XAML width of 260.
                DoMoreWebArea.Width = (int)(width * 0.25390625);
            }
        }

        /// <summary>
        /// Uses the same formulas as the size handler, but estimates the main area from the screen:
        /// 80% of its width and 738/1024 of its height.
        /// </summary>
        private void ResizeWebContentFrame()
        {
            int cwidth, cheight, mainwidth, mainheight;
            double widthRatio = 0.8, heightRatio = 738.0 / 1024;

            cheight = (int)Functions.ScreenHeight;
            cwidth = (int)Functions.ScreenWidth;
            // An 800x600 screen gives 640 x (int)432.4 = 432, so the bar is 451x58 and the side
            // frame 162x206.
            mainheight = (int)(cheight * heightRatio);
            mainwidth = (int)(cwidth * widthRatio);

            // Adjust content for small screen resolutions
            if (cheight < 768)
            {
                BottomTouchPoint.Height = (int)(mainheight * (100.0 / 738));
                DoMoreWebArea.Height = (int)(470 - (738 - mainheight) + (100 - BottomTouchPoint.Height));
            }
            if (cwidth < 1024)
            {
                BottomTouchPoint.Width = mainwidth - 189;
                DoMoreWebArea.Width = (int)(mainwidth * 0.25390625);
            }
        }

        // event handler to resize frequent tasks widget when system task list adds or removes a task
        void TaskList_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // The re-sort only adds and replaces buttons, so a removed task's button is taken out
            // first; then the shown list is recomputed.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (Task t in e.OldItems)
                {
                    _TaskItems.Items.Remove(t);
                }
            }
            SortAndFilterFrequentTasks();
        }

        #region event handlers, menus and navigation

        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                // TaskInfo must be a GuidePageTask here. Help is skipped only when both parts are
                // empty. The argument uses the compiled help "file::/topic" form.
                string helpFile = (this.TaskInfo as GuidePageTask).HelpFile;
                string helpTopic = (this.TaskInfo as GuidePageTask).HelpTopic;
                if (!string.IsNullOrEmpty(helpFile) || !string.IsNullOrEmpty(helpTopic))
                {
                    (e.Parameter as HelpArgs).Handled = Help.LaunchHelp(string.Format("{0}::/{1}", helpFile, helpTopic));
                }
            }
        }
        /// <summary>
        /// Keeps at most _FrequentTasksLimit buttons, ranked from the sorted view. Shown tasks are
        /// matched by DisplayName, ignoring case, so same-named tasks appear once. Replacement
        /// matches by Key instead.
        /// </summary>
        private void SortAndFilterFrequentTasks()
        {
            // we want to filter out a couple of task types and sort the tasks that are left
            CollectionViewSource ftTasksSource = this.TryFindResource("ftTasksSource") as CollectionViewSource;

            // Without this resource nothing is filtered, sorted or changed.
            if (ftTasksSource != null)
            {
                // Filter visible child tasks only, not buttons and other various controls in the collection
                ftTasksSource.View.Filter = item => 
                {
                    Task t = item as Task;
                    bool doAddItem = false;

                    if (t != null && t.ShowInMenus && t.State != Task.TaskState.Hidden && t.ShowInFrequentTasksList)
                    {
                        if (t is EmbeddedTask || t is LauncherTask)
                        {
                            doAddItem = true;
                        }
                    }

                    return doAddItem;
                };

                // Sort first by RunCount, then by LastRunTime, and then by DisplayName
                ListCollectionView tasksView = ftTasksSource.View as ListCollectionView;
                // Assumes the view is a ListCollectionView. Ties on RunCount and LastRunTime fall
                // to FrequentTasksPriority, lowest first, and then to DisplayName.
                tasksView.SortDescriptions.Clear();
                tasksView.SortDescriptions.Add(new SortDescription("RunCount", ListSortDirection.Descending));
                tasksView.SortDescriptions.Add(new SortDescription("LastRunTime", ListSortDirection.Descending));
                tasksView.SortDescriptions.Add(new SortDescription("FrequentTasksPriority", ListSortDirection.Ascending));
                tasksView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
                // The loops below read the view in this sorted order.
                tasksView.Refresh();
                
                // This is the easy case, no previous saved state, sort and assign the frequent task items (no need for replacement checks)
                if (Settings.Default.FrequentTaskListSaved.Count == 0 && _TaskItems.Items.Count == 0)
                {
                    int i = 0;
                    foreach (Task t in tasksView)
                    {
                        // Here doAddItem is true when a same-named task is already shown, and that
                        // blocks the add.
                        bool doAddItem = false;

                        foreach (Task u in _TaskItems.Items)
                        {
                            if (String.Compare(u.DisplayName, t.DisplayName, true) == 0) 
                            {
                                doAddItem = true;
                                break;
                            }
                        }

                        // Menu and guide page tasks are never taken, even if the filter admits
                        // them.
                        if (!(t is MenuTask) && !(t is GuidePageTask) && !doAddItem)
                        {
                            _TaskItems.Items.Add(t);
                            i++;
                        }

                        // i counts only added tasks, so skipped ones do not use up a slot.
                        if (i == _FrequentTasksLimit)
                        {
                            break;
                        }
                    }
                }
                else 
                {
                    // This is the more complicated case - frequent tasks load first from saved state, task count and run counts get updated later - we need to replace saved items when run count or last load time means they would have been included in list, in their sorted place obviously
                    _TaskItems.Items.Refresh();

                    // i is the task's rank in the sorted view, not a count of shown buttons. Once
                    // a non-duplicate ranks at or past the limit, nothing after it can enter.
                    for(int i = 0; i < tasksView.Count; i++)
                    {
                        Task t = tasksView.GetItemAt(i) as Task;
                        bool duplicateItem = false;

                        foreach (Task u in _TaskItems.Items)
                        {
                            if (String.Compare(u.DisplayName, t.DisplayName, true) == 0) 
                            {
                                duplicateItem = true;
                                break;
                            }
                        }

                        // if an item is a duplicate, don't do any replacement, go with the multiple task instances in the view
                        if (!duplicateItem)
                        {
                            // we're already past the FT limit, we're done
                            if (i >= _FrequentTasksLimit) 
                            {
                                break;
                            }

                            // if we're under the limit, simply add it to the items control
                            if (_TaskItems.Items.Count < _FrequentTasksLimit) 
                            {
                                _TaskItems.Items.Add(t);
                            } 
                            else // at the task count limit - find the current 8th item and replace it with the current task
                            {
                                // With a limit of 7, this is the task at rank 7, the first one
                                // just outside the top seven. Swapping it in place keeps the other
                                // buttons in their slots. If it is not shown, or the view holds no
                                // task past the limit, nothing changes.
                                Task doomed = (tasksView.Count > _FrequentTasksLimit) ? tasksView.GetItemAt(_FrequentTasksLimit) as Task : null;

                                // find out if the task exists in _TaskItems, if so, replace it, break out if exists or not
                                for(int j = 0; doomed != null && j < _TaskItems.Items.Count; j++)
                                {
                                    Task u = _TaskItems.Items[j] as Task;

                                    if (u.Key.CompareTo(doomed.Key) == 0) 
                                    {
                                        _TaskItems.Items[j] = t;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void taskBtn_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                var taskBtn = sender as Button;
                if (taskBtn != null)
                {
                    if (taskBtn.DataContext != null)
                    {
                        var taskUI = taskBtn.DataContext as Task;
                        if (taskUI != null)
                        {
                            // The launch pulse starts before the task switch is requested.
                            taskBtnAnimate_Launch(taskBtn);
                            PluginMgr.Current.SelectTask(taskUI);
                        }
                    }
                }
            }
        }
        private void taskBtn_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender != null)
            {
                var taskBtn = sender as Button;
                if (taskBtn != null)
                {
                    taskBtnAnimate_Grow(taskBtn);
                }
            }
        }
        private void taskBtn_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender != null)
            {
                var taskBtn = sender as Button;
                if (taskBtn != null)
                {
                    taskBtnAnimate_Shrink(taskBtn);
                }
            }
        }
        private void taskBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                var taskBtn = sender as Button;
                if (taskBtn != null)
                {
                    taskBtnAnimate_Grow(taskBtn);
                }
            }
        }
        private void taskBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                var taskBtn = sender as Button;
                if (taskBtn != null)
                {
                    taskBtnAnimate_Shrink(taskBtn);
                }
            }
        }
        private void taskBtnAnimate_Launch(Button taskBtn)
        {
            Storyboard s = (Storyboard)taskBtn.FindResource("launch");
            // Begin with isControllable true is what lets SkipToFill act here. With animations
            // off, the button jumps to the end state. For "launch", AutoReverse makes that the
            // starting scale, so no pulse shows.
            s.Begin(taskBtn, true);
            if (!PluginMgr.Current.EnableAnimations)
            {
                s.SkipToFill(taskBtn);
            }
        }
        private void taskBtnAnimate_Grow(Button taskBtn)
        {
            Storyboard s = (Storyboard)taskBtn.FindResource("rollOn");
            s.Begin(taskBtn, true);
            if (!PluginMgr.Current.EnableAnimations)
            {
                s.SkipToFill(taskBtn);
            }
        }
        private void taskBtnAnimate_Shrink(Button taskBtn)
        {
            Storyboard s = (Storyboard)taskBtn.FindResource("rollOff");
            s.Begin(taskBtn, true);
            if (!PluginMgr.Current.EnableAnimations)
            {
                s.SkipToFill(taskBtn);
            }
        }       
        private void Current_OnTaskSelected(TaskUI taskUISelected)
        {
            // Selection may change RunCount and LastRunTime, which are sort keys, so the list is
            // re-ranked.
            SortAndFilterFrequentTasks();
        }
        private void Current_OnLauncherTaskSelected(LauncherTask taskSelected)
        {
            SortAndFilterFrequentTasks();
        }
        private void Current_OnEnableAnimations(bool bEnabled)
        {
            BottomTouchPoint.EnableAnimations = bEnabled;
            DoMoreWebArea.EnableAnimations = bEnabled;
        }
        private void Current_OnEnableTouchPoints(bool bEnabled)
        {
            // Hide the bottom touch point when touch points are disabled
            if (!bEnabled)
            {
                // The bar's online loading follows the same flag below.
                BottomTouchPoint.Visibility = Visibility.Collapsed;
            }
            else
            {
                BottomTouchPoint.Visibility = Visibility.Visible;
            }

            // Toggle online content accordingly
            BottomTouchPoint.EnableOnline = bEnabled;
        }
        #endregion

        #region helper utility methods
        private void _SetupTouchPoints()
        {
            // The bottom bar is online only while touch points are enabled. The side frame is
            // always online and has a local fallback file when one exists.
            BottomTouchPoint.OnlineContent = ((RcPluginMgr)PluginMgr.Current).CreateRedirectURL("Home");
            DoMoreWebArea.OnlineContent = ((RcPluginMgr)PluginMgr.Current).CreateRedirectURL("DoMore");

            // Set offline content for right touch piont, bottom touch point is always online
            string offlineContentPath = Functions.GetOfflineContentPath();

            // Note that we hardcode the filename and suffix here
            DoMoreWebArea.OfflineContent = ((File.Exists(Path.Combine(offlineContentPath, "Home_RightTP.html"))) ? Path.Combine(offlineContentPath, "Home_RightTP.html") : string.Empty);

            // Enable online content based on the touch points setting
            BottomTouchPoint.EnableOnline = PluginMgr.Current.EnableTouchPoints;

            // Always enable DoMore
            DoMoreWebArea.EnableOnline = true;

            // Set animations
            BottomTouchPoint.EnableAnimations = PluginMgr.Current.EnableAnimations;
            DoMoreWebArea.EnableAnimations = PluginMgr.Current.EnableAnimations;
        }
        #endregion

        /// <summary>
        /// Buttons sit in a Grid panel and are placed by their index in Items. A non-zero margin
        /// means the button was already placed, since Loaded can fire again. Slot 2 keeps a zero
        /// margin, so it is re-placed each time with the same values.
        /// </summary>
        private void taskBtn_Loaded(object sender, RoutedEventArgs e)
        {
            // Alignment does not work for a the ItemControl button template, so we set Alignment and Margin information here via code
            Button button = (Button)e.Source;

            // No need to reset Alignment or Margin
            if (!button.Margin.Equals(new Thickness(0, 0, 0, 0)))
            {
                return;
            }

            // Otherwise, we need to set Alignment and Margin information
            for (int i = 0; i < _FrequentTasksLimit; i++)
            {
                Task currentTask = (Task)_TaskItems.Items[i];
                // This is a reference comparison, so the button must be bound to this same task
                // instance.
                if (currentTask == button.DataContext)
                {
                    switch (i)
                    {
                        case 0:
                            button.HorizontalAlignment = HorizontalAlignment.Left;
                            button.VerticalAlignment = VerticalAlignment.Top;
                            button.Margin = new Thickness(10, 40, 0, 0);
                            break;
                        case 1:
                            button.HorizontalAlignment = HorizontalAlignment.Left;
                            button.VerticalAlignment = VerticalAlignment.Bottom;
                            button.Margin = new Thickness(70, 0, 0, 30);
                            break;
                        case 2:
                            button.HorizontalAlignment = HorizontalAlignment.Center;
                            button.VerticalAlignment = VerticalAlignment.Bottom;
                            button.Margin = new Thickness(0, 0, 0, 0);
                            break;
                        case 3:
                            button.HorizontalAlignment = HorizontalAlignment.Right;
                            button.VerticalAlignment = VerticalAlignment.Bottom;
                            button.Margin = new Thickness(0, 0, 70, 30);
                            break;
                        case 4:
                            button.HorizontalAlignment = HorizontalAlignment.Left;
                            button.VerticalAlignment = VerticalAlignment.Top;
                            button.Margin = new Thickness(170, 0, 0, 0);
                            break;
                        case 5:
                            button.HorizontalAlignment = HorizontalAlignment.Right;
                            button.VerticalAlignment = VerticalAlignment.Top;
                            button.Margin = new Thickness(0, 0, 170, 0);
                            break;
                        case 6:
                            button.HorizontalAlignment = HorizontalAlignment.Right;
                            button.VerticalAlignment = VerticalAlignment.Top;
                            button.Margin = new Thickness(0, 40, 10, 0);
                            break;
                    }
                    break;
                }
            }
        }
    }
}
