/*
 * Two WPF controls for the main window's navigation area, plus a radio button that tracks the
 * global animation setting. ActiveTasksControl shows a filtered view of task UIs that are still
 * running or need attention. It keeps that view's current item in step with the plugin manager:
 * manager events move the current item, and a single selection in the list calls SelectTask back.
 * CategoryList builds one AnimatingRadioButton for each category that passes its filter, and
 * selecting a button checks it and selects that category's guide page task. Both controls
 * subscribe to PluginMgr.Current events in their constructors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Valletra.PluginFramework;
using PelvaNia.Utils;
using UTrace;
using System.Windows.Data;
using PelvaNia;

namespace PelvaNia
{
    public partial class ActiveTasksControl : UserControl
    {
        /// <summary>
        /// View over the task UIs, defined as a resource. Its filter, current item and refresh
        /// calls decide what the list shows and which row is highlighted.
        /// </summary>
        CollectionViewSource _tasksViewSource;
        public ActiveTasksControl()
        {
            // An exception at any step is logged and the steps after it do not run, so a failure
            // early on leaves the view unfiltered or some events unhandled.
            try
            {
                InitializeComponent();

                _tasksViewSource = this.TryFindResource("RcBusyTasksViewSource") as CollectionViewSource;
                // The filter is installed after the resource lookup. If the resource or its View
                // is absent, no filter is applied.
                FilterBusyTasks();

                PluginMgr.Current.OnTaskNeedsAttention += new PluginMgr.TaskNeedsAttentionDelegate(Current_OnTaskNeedsAttention);
                (PluginMgr.Current as Framework.RcPluginMgr).OnTaskUIStateChanged += new Framework.RcPluginMgr.TaskUIStateChangedDelegate(Current_OnTaskUIStateChanged);
                PluginMgr.Current.OnTaskSelected += new PluginMgr.TaskSelectedDelegate(Current_OnTaskSelected);
                PluginMgr.Current.OnGuidePageTaskSelected += new PluginMgr.GuidePageTaskSelectedDelegate(Current_OnGuidePageTaskSelected);

                _MiniProgress.SelectionChanged += new SelectionChangedEventHandler(_MiniProgress_SelectionChanged);
            }
            catch (Exception e)
            {
                TraceOut.Error(e);
            }
        }

        // this function is needed because if the user clicks a feature button
        // after having selected the TaskUI in the mini-progress list
        //    whatever TaskUI is current is pushed down
        //    to eliminate any highlight in the mini-progress list, which can be confusing.
        void Current_OnGuidePageTaskSelected(TaskUI taskSelected)
        {
            _tasksViewSource.View.MoveCurrentTo(null);
        }

        // NOTE: due to event ordering, this will happen before the selection changes in the mini-list
        void Current_OnTaskSelected(TaskUI taskUISelected)
        {
            // Matches on TaskInfo.Key rather than object identity, so a different TaskUI instance
            // for the same task still finds its row. When nothing matches, including for a null
            // selection, the current item is cleared.
            bool taskUIFound = false;
            if (taskUISelected != null
                && taskUISelected.TaskInfo != null 
                && _tasksViewSource != null
                && _tasksViewSource.View != null)
            {
                foreach (TaskUI taskUI in _tasksViewSource.View)
                {
                    if (taskUI != null
                        && taskUI.TaskInfo != null
                        && taskUI.TaskInfo.Key == taskUISelected.TaskInfo.Key)
                    {
                        _tasksViewSource.View.MoveCurrentTo(taskUI);
                        taskUIFound = true;
                        break;
                    }
                }
            }
            // Above will not find a taskUISelected during a task's "complete" state, so clear the
            // the selection explicitly if not found.
            if (!taskUIFound)
            {
                _tasksViewSource.View.MoveCurrentTo(null);
            }
        }

        void _MiniProgress_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            // Only a single selected item is forwarded to the plugin manager. Empty or multiple
            // selections are ignored.
            if (lb != null && lb.SelectedItems.Count == 1)
            {
                TaskUI taskUI = lb.SelectedItems[0] as TaskUI;
                if (taskUI != null && taskUI.TaskInfo != null)
                {
                    PluginMgr.Current.SelectTask(taskUI.TaskInfo);
                }
            }
        }

        void Current_OnTaskUIStateChanged(Framework.RcTaskUI taskUI, Framework.TaskUIState taskUIState)
        {
            // The current task comes from the main window, which is cast to MainWindow, not from
            // this list's selection.
            TaskUI currentTask = (System.Windows.Application.Current.MainWindow as MainWindow).GetCurrentTask();
            // When the main window's current task has just completed and needs no attention, it is
            // about to drop out of the filter, so its highlight is cleared first.
            if (currentTask != null && currentTask.TaskInfo != null
                && taskUI != null && taskUI.TaskInfo != null
                && currentTask.TaskInfo.Key == taskUI.TaskInfo.Key
                && taskUIState == Framework.TaskUIState.Complete
                && !taskUI.NeedsAttention)
            {
                _tasksViewSource.View.MoveCurrentTo(null);
            }
            if (_tasksViewSource != null && _tasksViewSource.View != null)
            {
                // Refresh re-runs the filter, so a task whose state changed to Complete disappears
                // and one that became busy appears.
                _tasksViewSource.View.Refresh();
            }

            // Current task progress needs to be updated since a click event was
            // used to select it without generating a selection changed event.
            if (currentTask != null && currentTask.TaskInfo != null
                && taskUI != null && taskUI.TaskInfo != null
                && currentTask.TaskInfo.Key == taskUI.TaskInfo.Key)
            {
                // Re-selects the current task after the refresh so its row is highlighted again if
                // it is still in the view.
                Current_OnTaskSelected(taskUI);
            }
        }

        /// <summary>
        /// Mirrors Current_OnTaskUIStateChanged for the attention flag. A completed current task
        /// whose attention flag is cleared loses its highlight, the view is refreshed, and the
        /// current task is selected again. The completion check needs the task to be an RcTaskUI in
        /// order to read its state.
        /// </summary>
        void Current_OnTaskNeedsAttention(TaskUI taskUI, bool needsAttention)
        {
            Framework.RcTaskUI rctaskUI = taskUI as Framework.RcTaskUI;
            TaskUI currentTask = (System.Windows.Application.Current.MainWindow as MainWindow).GetCurrentTask();
            if (currentTask != null && currentTask.TaskInfo != null
                && taskUI != null && taskUI.TaskInfo != null
                && currentTask.TaskInfo.Key == taskUI.TaskInfo.Key
                && !needsAttention 
                && rctaskUI != null && rctaskUI.TaskUIState == Framework.TaskUIState.Complete)
            {
                _tasksViewSource.View.MoveCurrentTo(null);
            }
            if (_tasksViewSource != null && _tasksViewSource.View != null)
            {
                _tasksViewSource.View.Refresh();
            }

            // Current task progress needs to be updated since a click event was
            // used to select it without generating a selection changed event.
            if (currentTask != null && currentTask.TaskInfo != null
                && taskUI != null && taskUI.TaskInfo != null
                && currentTask.TaskInfo.Key == taskUI.TaskInfo.Key)
            {
                Current_OnTaskSelected(taskUI);
            }
        }

        /// <summary>
        /// Keeps an RcTaskUI when it is not Complete or when it needs attention; any other item
        /// type is hidden. For example, a completed task needing attention stays visible, while a
        /// completed one without it is dropped.
        /// </summary>
        private void FilterBusyTasks()
        {
            if (_tasksViewSource != null && _tasksViewSource.View != null)
            {
                // Filter to show only tasks that are not complete or need attention
                _tasksViewSource.View.Filter =
                delegate(object item)
                {
                    Framework.RcTaskUI task = item as Framework.RcTaskUI;
                    bool busyTask = false;
                    if (task != null)
                    {
                        if (task.TaskUIState != Framework.TaskUIState.Complete
                            || task.NeedsAttention)
                        {
                            busyTask = true;
                        }
                    }

                    return busyTask;
                };
            }
        }
    }

    public partial class CategoryList : UserControl
    {
        /// <summary>
        /// Key of the category selected first when the checked category becomes hidden; defaults to
        /// an empty string.
        /// </summary>
        public static DependencyProperty DefaultCategoryKeyProperty =
            DependencyProperty.Register("DefaultCategoryKey", typeof(string),
            typeof(CategoryList), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Filtering runs first so that PopulateCategoryList enumerates only categories that pass.
        /// Buttons are created once here, and later display-location changes only toggle button
        /// visibility.
        /// </summary>
        public CategoryList()
        {
            try
            {
                InitializeComponent();

                FilterCategoryList();
                PopulateCategoryList();
            }

            catch (Exception e)
            {
                TraceOut.Error(e);
            }
        }

        /// <summary>
        /// Falls back to the first visible button when the Home category cannot be selected.
        /// </summary>
        private void SelectHomeCategory()
        {
            if (!SelectCategory(PluginMgr.Current.CategoryList["Home"]))
            {
                SelectFirstCategory();
            }
        }

        /// <summary>
        /// Fallback chain: the DefaultCategoryKey category, then Home, then the first visible
        /// button.
        /// </summary>
        private void SelectDefaultCategory()
        {
            if (!SelectCategory(PluginMgr.Current.CategoryList[DefaultCategoryKey]))
            {
                SelectHomeCategory();
            }
        }

        /// <summary>
        /// Walks the buttons in panel order and selects the first whose category is visible, which
        /// also selects that category's guide page task.
        /// </summary>
        private void SelectFirstCategory()
        {
            AnimatingRadioButton arb;
            Category cat;

            foreach (var child in CategoryItems.Children)
            {
                if (child != null && child is RadioButton)
                {
                    arb = child as AnimatingRadioButton;
                    if (arb != null && arb.DataContext != null)
                    {
                        cat = arb.DataContext as Category;
                        if (cat != null && IsCategoryVisible(cat))
                        {
                            SelectCategory(cat);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each button gets its category as DataContext and handlers for click, load and check. The
        /// category's PropertyChanged is hooked so that display location changes reach
        /// cat_PropertyChanged. Buttons appear in the order of the filtered view.
        /// </summary>
        private void PopulateCategoryList()
        {
            CategoryItems.Children.Clear();
            CollectionViewSource debugView = this.TryFindResource("CategoriesViewSource") as CollectionViewSource;
            if (debugView != null && debugView.View != null)
            {
                 foreach (Category cat in debugView.View)
                 {
                     cat.PropertyChanged += new PropertyChangedEventHandler(cat_PropertyChanged);
                     AnimatingRadioButton catBtn = new AnimatingRadioButton();
                     catBtn.SetValue(KeyboardNavigation.AcceptsReturnProperty, true);
                     catBtn.DataContext = cat;
                     catBtn.Style = this.TryFindResource("CategoryItemStyle") as Style;
                     catBtn.Click += new RoutedEventHandler(catBtn_Click);
                     catBtn.Loaded += new RoutedEventHandler(catBtn_Loaded);
                     catBtn.Checked += new RoutedEventHandler(catBtn_Checked);
                     CategoryItems.Children.Add(catBtn);
                 }
            }
        }

        /// <summary>
        /// Checking a button moves keyboard focus to it, including when the check is made in code
        /// by SetSelectedCategory.
        /// </summary>
        private void catBtn_Checked(object sender, RoutedEventArgs e)
        {
            (sender as AnimatingRadioButton).Focus();
        }

        /// <summary>
        /// A display name containing '-' is split between the icon text and the sub-icon text. For
        /// example, "Backup - Files" sets IconText to "Backup" and SubIconText to "Files" and
        /// reveals the LightLine rectangle; parts after a second '-' are not shown. The template's
        /// "selected" rectangle is made visible for every button.
        /// </summary>
        private void catBtn_Loaded(object sender, RoutedEventArgs e)
        {
            AnimatingRadioButton catBtn = (AnimatingRadioButton)sender;
            Category cat = (Category)(catBtn.DataContext);
            var displayNameString = cat.DisplayName;

            if (displayNameString.IndexOf('-') != -1)
            {
                string[] arrDisplayName = displayNameString.Split('-');
                TextBlock text = (TextBlock)catBtn.Template.FindName("IconText", catBtn);
                if (text != null)
                {
                    text.Text = arrDisplayName[0].Trim();
                }
                TextBlock textBlock = (TextBlock)catBtn.Template.FindName("SubIconText", catBtn);
                if (textBlock != null)
                {
                    textBlock.Text = arrDisplayName[1].Trim();
                    textBlock.Visibility = Visibility.Visible;
                }
                Rectangle rect = (Rectangle)catBtn.Template.FindName("LightLine", catBtn);
                if (rect != null)
                {
                    rect.Visibility = Visibility.Visible;
                }
            }
            Rectangle selectedRect = (Rectangle)catBtn.Template.FindName("selected", catBtn);
            if (selectedRect != null)
            {
                selectedRect.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Reacts only to DisplayLocation changes. If the checked button's category becomes hidden,
        /// another category is selected first, and then the button is collapsed or shown.
        /// </summary>
        void cat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender != null && e.PropertyName == "DisplayLocation")
            {
                Category cat = sender as Category;
                if (cat != null)
                {
                    bool bDisplay = IsCategoryVisible(cat);
                    AnimatingRadioButton arb = FindCategoryButton(cat.Key);
                    if (arb != null)
                    {
                        if (arb.IsChecked.GetValueOrDefault() && arb.IsChecked.HasValue && !bDisplay)
                        {
                            SelectDefaultCategory();
                        }
                        arb.Visibility = bDisplay ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Only the three category-list display locations count as visible; a null category is not
        /// visible.
        /// </summary>
        private bool IsCategoryVisible(Category cat)
        {
            bool visible = false;

            if (cat != null)
            {
                if (cat.DisplayLocation == DisplayLocation.CategoryList
                    || cat.DisplayLocation == DisplayLocation.CategoryListStatusHidden
                    || cat.DisplayLocation == DisplayLocation.CategoryListStatusBusy)
                {
                    visible = true;
                }
            }

            return visible;
        }

        /// <summary>
        /// A click goes through SelectCategory, so the guide page task is selected as well. A click
        /// on the button of a category that is not visible does nothing.
        /// </summary>
        void catBtn_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                AnimatingRadioButton rb = sender as AnimatingRadioButton;
                if (rb != null && rb.DataContext != null)
                {
                    Category cat = rb.DataContext as Category;
                    if (cat != null)
                    {
                        SelectCategory(cat);
                    }
                }
            }
        }

        /// <summary>
        /// A category passes when it is visible and owns at least one task that is neither a
        /// GuidePageTask nor Disabled. Home and Online pass whenever they are visible, even with no
        /// tasks.
        /// </summary>
        private void FilterCategoryList()
        {
            CollectionViewSource debugView = this.TryFindResource("CategoriesViewSource") as CollectionViewSource;
            if (debugView != null)
            {
                debugView.View.Filter =
                    (item) =>
                    {
                        Category cat = item as Category;
                        bool visible = false;

                        if (IsCategoryVisible(cat))
                        {
                            foreach (Task task in PluginMgr.Current.TaskList)
                            {
                                if (task.CategoryKey == cat.Key
                                    && !(task is GuidePageTask)
                                    && task.State != Task.TaskState.Disabled)
                                {
                                    visible = true;
                                    break;
                                }
                            }

                            // If the category has no tasks, then it should be displayed
                            // anyway so the guide page can display a "go online" message.
                            if (cat.Key == "Home" ||
                                cat.Key == "Online")
                            {
                                visible = true;
                            }
                        }
                        return visible;
                    };
            }
        }

        /// <summary>
        /// Checks the category's button without selecting its guide page task.
        /// </summary>
        public bool HighlightCategory(Category cat)
        {
            return SetSelectedCategory(cat, true);
        }

        public bool SelectCategory(Category cat)
        {
            return SetSelectedCategory(cat,false);
        }

        /// <summary>
        /// Succeeds only if a button exists for the key and its category is visible; otherwise it
        /// returns false so callers can fall back. The guide page task passed on comes from the
        /// argument, while visibility is checked on the button's own category.
        /// </summary>
        private bool SetSelectedCategory(Category selectedCategory, bool suppressGuidePage)
        {
            bool selected = false;

            if (selectedCategory != null)
            {
                AnimatingRadioButton arb = FindCategoryButton(selectedCategory.Key);
                if (arb != null && arb.DataContext != null)
                {
                    Category cat = arb.DataContext as Category;
                    if (cat != null && IsCategoryVisible(cat))
                    {
                        arb.IsChecked = true;
                        if (!suppressGuidePage)
                        {
                            PluginMgr.Current.SelectTask(selectedCategory.GuidePageTask);
                        }
                        selected = true;
                    }
                }
            }

            return selected;
        }

        /// <summary>
        /// Linear search over the panel's children by category key; returns null when no button has
        /// that key.
        /// </summary>
        private AnimatingRadioButton FindCategoryButton(string key)
        {
            AnimatingRadioButton foundBtn = null;

            foreach (var child in CategoryItems.Children)
            {
                if (child is RadioButton)
                {
                    AnimatingRadioButton arb = child as AnimatingRadioButton;
                    if (arb != null && arb.DataContext != null)
                    {
                        Category cat = arb.DataContext as Category;
                        if (cat != null && cat.Key == key)
                        {
                            foundBtn = arb;
                            break;
                        }
                    }
                }
            }
            return foundBtn;
        }

        public string DefaultCategoryKey
        {
            get { return (string)GetValue(DefaultCategoryKeyProperty); }
            set { SetValue(DefaultCategoryKeyProperty, value); }
        }
    }

    /// <summary>
    /// Copies the plugin manager's animation setting into a dependency property at construction and
    /// on each OnEnableAnimations event, so styles can bind or trigger on it.
    /// </summary>
    public class AnimatingRadioButton : RadioButton
    {
        public static DependencyProperty EnableAnimationsProperty = DependencyProperty.Register("EnableAnimations", typeof(bool), typeof(AnimatingRadioButton));

        public AnimatingRadioButton()
        {
            EnableAnimations = PluginMgr.Current.EnableAnimations;
            PluginMgr.Current.OnEnableAnimations += new PluginMgr.EnableAnimationsDelegate(Current_OnEnableAnimations);
        }

        void Current_OnEnableAnimations(bool bEnabled)
        {
            EnableAnimations = bEnabled;
        }

        public bool EnableAnimations
        {
            get { return (bool)GetValue(EnableAnimationsProperty); }
            set { SetValue(EnableAnimationsProperty, value); }
        }
    }
}
