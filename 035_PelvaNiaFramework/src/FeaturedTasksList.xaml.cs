/*
 * Shows the top featured tasks of one category as buttons and sizes them to fit the control's
 * width. Initialize loads the XAML and the CollectionViewSource resource. Setting Category,
 * directly or through the constructor, runs FilterTasks, which ranks the category's tasks by
 * featured priority and replaces the view's filter so that only the first three remain. Every
 * SizeChanged runs ChangeButtonFace, which reaches into each item's data template to set button,
 * column and icon widths and the gap between buttons. A click passes the button's Task to
 * PluginMgr.Current.SelectTask.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using UTrace;

using Valletra.PluginFramework;

namespace PelvaNia.Framework
{
    /// <summary>
    /// Interaction logic for FeaturedTasksList.xaml
    /// </summary>
    public partial class FeaturedTasksList : UserControl
    {
        /// <summary>
        /// How many top-ranked tasks the second filter in FilterTasks lets through.
        /// </summary>
        private const int _FeaturedTasksNumber = 3;
        /// <summary>
        /// Button and icon widths for a main window 1024 px wide or more; narrower windows scale
        /// both down in proportion.
        /// </summary>
        private const double _DefaultButtonWidth = 250;
        private const double _DefaultImageWidth = 60;
        /// <summary>
        /// Space kept clear at the right edge. The smaller value is used only when the larger one
        /// does not fit.
        /// </summary>
        private const int _RightOffsetInNormalResolution = 64;
        private const int _RightOffsetInSmallResolution = 50;
        
        private Category _Category;
        private CollectionViewSource _ViewTasksSource;
        private double _OldWidth = 0;

        public FeaturedTasksList()
        {
            Initialize();

            this.SizeChanged += new SizeChangedEventHandler(CategoryFrequentTasksList_SizeChanged);
        }

        /// <summary>
        /// this() runs first, so the view source is already loaded when FilterTasks uses it.
        /// </summary>
        public FeaturedTasksList(Category cat) : this()
        {
            _Category = cat;
            FilterTasks();
            _OldWidth = ActualWidth;
        }

        public Category Category
        {
            get
            {
                return _Category;
            }
            set
            {
                _Category = value;
                FilterTasks();
            }
        }

        /// <summary>
        /// Intialize the class and get the dataview
        /// </summary>
        private void Initialize()
        {
            try
            {
                // An exception here is traced and swallowed, so _ViewTasksSource can stay null;
                // FilterTasks then does nothing and the list stays unfiltered.
                InitializeComponent();

                _ViewTasksSource = TryFindResource("TasksGroupViewSource") as CollectionViewSource;
            }
            catch (Exception ex)
            {
                TraceOut.Error(ex);
            }
        }

        private void CategoryFrequentTasksList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ChangeButtonFace();
        }

        /// <summary>
        /// Recaclculate the width of buttons, the distance between buttons and set propertry 
        /// for the controls under the buttons..
        /// </summary>
        private void ChangeButtonFace()
        {
            // The scale factor compares the main window with a width of 1024 px. For an 800 px
            // window the ratio is 0.78125, giving buttons 195.3 wide and icons 46.9 wide.
            double mainWindowWidth = Application.Current.MainWindow.ActualWidth;
            double actualWidth = 0;
            double standardButtonWidth = 0;
            double standardImageWidth = 0;
            double resolutionRatio = mainWindowWidth / 1024;

            // The control has not been laid out yet, so there is no width to divide.
            if (this.ActualWidth == 0)
            {
                return;
            }

            if (_OldWidth == 0)
            {
                if (mainWindowWidth < 1024)
                {
                    _OldWidth = mainWindowWidth;
                }
                else
                {
                    _OldWidth = 1024;
                }
            }

            if (resolutionRatio < 1)
            {
                standardButtonWidth = _DefaultButtonWidth * resolutionRatio;
                standardImageWidth = _DefaultImageWidth * resolutionRatio;
            }
            else
            {
                standardButtonWidth = _DefaultButtonWidth;
                standardImageWidth = _DefaultImageWidth;
            }

            // With one item no gap is computed, so actualWidth stays 0. With several items, spare
            // = ActualWidth − n·button. For example, 900 px, 3 items and 250 px buttons leave 150,
            // which is more than 64, so the gap is (150−64)/2 = 43.
            if (TaskList.Items.Count > 1)
            {
                if (this.ActualWidth - TaskList.Items.Count * standardButtonWidth > _RightOffsetInNormalResolution)
                {
                    actualWidth = ((this.ActualWidth - TaskList.Items.Count * standardButtonWidth) - _RightOffsetInNormalResolution) / (TaskList.Items.Count - 1);
                }
                else
                {
                    // The spare width is too small for the normal right offset, so the smaller one
                    // is tried. With 600 px and 3 buttons of 250 px: (−150−50)/2 = −100. That is
                    // negative, so the gap drops to 0 and the buttons shrink to (600−50)/3 ≈
                    // 183.3, with icons at 60·183.3/250 = 44.
                    actualWidth = ((this.ActualWidth - TaskList.Items.Count * standardButtonWidth) - _RightOffsetInSmallResolution) / (TaskList.Items.Count - 1);
                    if (actualWidth < 0) // if button width still beyond the buttons container
                    {
                        actualWidth = 0;
                        standardButtonWidth = (this.ActualWidth - _RightOffsetInSmallResolution) / TaskList.Items.Count;
                        standardImageWidth = _DefaultImageWidth * (standardButtonWidth / _DefaultButtonWidth);
                    }
                }
            }

            for (int i = 0; i < TaskList.Items.Count; ++i)
            {

                // Requires every item to have a generated, templated container. The casts and
                // FindName calls expect the template to hold elements named TaskButtonMainGrid,
                // TaskButton and TaskIcon.
                ListBoxItem itemContainer = (ListBoxItem)(TaskList.ItemContainerGenerator.ContainerFromItem(TaskList.Items[i]));
                ContentPresenter itemPresenter = FindVisualChild<ContentPresenter>(itemContainer);
                DataTemplate itemTemplate = itemPresenter.ContentTemplate;
                //get grid and button from datatemplate
                Grid taskButtonMainGrid = (Grid)itemTemplate.FindName("TaskButtonMainGrid", itemPresenter);
                Button taskButton = (Button)itemTemplate.FindName("TaskButton", itemPresenter);
                Image taskIcon = (Image)itemTemplate.FindName("TaskIcon", itemPresenter);

                // The last button gets no right margin, so gaps only appear between buttons.
                if (i == TaskList.Items.Count - 1)
                {
                    actualWidth = 0;
                }

                taskButtonMainGrid.Width = standardButtonWidth;
                taskButtonMainGrid.ColumnDefinitions[0].Width = new GridLength(standardImageWidth);
                taskIcon.Width = standardImageWidth;

                taskButton.Margin = new Thickness(taskButton.Margin.Left, taskButton.Margin.Top, actualWidth, taskButton.Margin.Bottom);
            }

        }

        /// Finds the visual child of particular parent type.
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        private void TaskButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                Button bt = sender as Button;
                // Acts only when the button's CommandParameter is a Task; any other click is
                // ignored.
                if (bt != null && bt.CommandParameter != null && bt.CommandParameter is Valletra.PluginFramework.Task)
                {
                    PluginMgr.Current.SelectTask(bt.CommandParameter as Task);
                }
            }
        }

        /// <summary>
        /// This method only filter the tasks in the category.
        /// The filtered tasks are first three tasks who belong the category in the taskGroup
        /// </summary>
        private void FilterTasks()
        {
            // Local to each call, so every re-filter ranks the tasks from scratch.
            Dictionary<string, uint> priorityDic = new Dictionary<string, uint>();

            if (_ViewTasksSource != null && _ViewTasksSource.View != null) // first seperate the tasks in the category
            {
                // Assigning Filter makes the view refresh and run this delegate over every item.
                // This first pass only records the key and priority of each non-hidden task in the
                // category, skips duplicate keys, and hides every item.
                _ViewTasksSource.View.Filter = delegate(object item)
                {
                    Task parkedTask = item as Task;

                    if (parkedTask != null && Category != null &&
                        (parkedTask.CategoryKey == Category.Key &&
                        (parkedTask.State != Task.TaskState.Hidden &&
                        !priorityDic.ContainsKey(parkedTask.Key))))// the task hasn't been added yet
                    {
                        priorityDic.Add(parkedTask.Key, parkedTask.CategoryFeaturedTasksPriority);
                    }

                    return false;
                };

                string[] keys = new string[priorityDic.Count];
                uint[] values = new uint[priorityDic.Count];
                priorityDic.Values.CopyTo(values, 0);//copy the priority values
                priorityDic.Keys.CopyTo(keys, 0);//copy the task keys
                // Sorts keys alongside their priorities, lowest value first. Priorities A=5, B=1,
                // C=3, D=2 give the order B, D, C, A. Array.Sort does not keep ties in any
                // guaranteed order.
                Array.Sort(values, keys);

                // Later refreshes reuse the keys ranked here. Only the hidden and disabled checks
                // are evaluated again on each refresh.
                _ViewTasksSource.View.Filter = delegate(object item)
                {
                    Task parkedTask = item as Task;
                    bool bFound = false;

                    if (parkedTask != null && Category != null && parkedTask.CategoryKey == Category.Key)
                    {// match the tasks that are in the same category and match the keys between two sort. 
                        if (parkedTask.State != Task.TaskState.Hidden && parkedTask.State != Task.TaskState.Disabled)
                        {// need to remove the hidden or disabled tasks
                            // Fewer than three ranked tasks means all of them are candidates.
                            int nMaxRange = keys.Length >= _FeaturedTasksNumber ? _FeaturedTasksNumber : keys.Length;
                            for (int i = 0; i < nMaxRange; ++i)
                            {
                                if (parkedTask.Key == keys[i])
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                        }
                    }

                    return bFound;
                };
            }
        }

    }
}
