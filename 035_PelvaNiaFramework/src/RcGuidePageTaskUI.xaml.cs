/*
 * Code-behind for a guide page built from the current task's category: a featured-tasks panel, a
 * two-column grid of subcategory lists, and a touch point pane with online content. The three
 * _Setup methods each rebuild their part from TaskInfo, so they run at construction and again
 * whenever TaskInfo is set; a change to the global task list rebuilds only the two task panels.
 * Touch point visibility follows the plugin manager's enable event, and the host window calls
 * OnMainWindowSizeChanged to resize the pane and switch the scroll bar.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using Valletra.PluginFramework;
using UTrace;
using PelvaNia.Framework.Utils;
using Valletra.WPF.Utils;



namespace PelvaNia.Framework
{
    /// <summary>
    /// Interaction logic for RcGuidePageTaskUI.xaml
    /// </summary>
    public partial class RcGuidePageTaskUI : RcTaskUI
    {
        // *** Constructors/Destructors ***
        public RcGuidePageTaskUI()
        {
            try
            {
                // A failure to load the XAML is logged and construction carries on.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                TraceOut.Error(ex);
            }

            // If TaskInfo is still null here, the first two calls do nothing; the TaskInfo
            // PropertyChanged handler repeats all three once it is set.
            _SetupFeaturedTasks();
            _SetupSubCategories();
            _SetupTouchPoint();
           
            // Both handlers attach to the shared plugin manager; the TaskList cast needs the list
            // to be an ObservableCollection<Task>, or the constructor throws InvalidCastException.
            PluginMgr.Current.OnEnableTouchPoints += Current_OnEnableTouchPoints;

            ((ObservableCollection<Task>)PluginMgr.Current.TaskList).CollectionChanged += TaskList_CollectionChanged;

            this.PropertyChanged +=RcGuidePageTaskUI_PropertyChanged;
        }
        
                
        // *** Event Handlers ***
        private void TaskList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset in the task list can change which tasks are featured or
            // visible, so both panels are rebuilt; the touch point does not use the list.
            _SetupFeaturedTasks();
            _SetupSubCategories();
            
        }


        // This method can be called by the application's MainWindow when the
        // size changed event is handling to give this UI a chance to adjust
        // accordingly.
        public void OnMainWindowSizeChanged(double mainWindowHeight, double mainWindowWidth)
        {
            // keep our touchpoint proportionate on a small res
            if (Functions.ScreenHeight < 768 && mainWindowHeight > 0)
            {
                // Height scales so that a 738-pixel window gives 100: a 600-pixel window gives 600
                // * 100 / 738 = 81.3, truncated to 81.
                TouchPoint.Height = (int)((mainWindowHeight * 100) / 738);
            }

            // keep our touchpoint proportionate on a small res
            if (Functions.ScreenWidth < 1024 && mainWindowWidth > 189)
            {
                // The pane takes the width left after 189 pixels, so a 900-pixel window gives 711;
                // the > 189 guard keeps it positive.
                TouchPoint.Width = mainWindowWidth - 189;
            }

            // Control whether or not our vertical scroll bar shows
            
            if (mainWindowHeight >= 738)
            {
                // At 738 pixels or more the vertical scroll bar is disabled; smaller windows let
                // it appear when content overflows.
                this.Scrollbar.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            else
            {
                this.Scrollbar.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
        }
        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // See if we've got a command parameter
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                // TaskInfo is read as a GuidePageTask. The URL is "file::/topic", so "guide.chm"
                // and "b.htm" give "guide.chm::/b.htm"; one empty part still yields a string such
                // as "::/b.htm".
                string helpFile =  (TaskInfo as GuidePageTask).HelpFile;
                string helpTopic =  (TaskInfo as GuidePageTask).HelpTopic;

                // With both parts empty, Handled is left unchanged.
                if (!string.IsNullOrEmpty(helpFile) || !string.IsNullOrEmpty(helpTopic))
                {
                    // LaunchHelp returns boolean value if help launched successfully
                    // Return value saves to Handled Property
                    (e.Parameter as HelpArgs).Handled = Help.LaunchHelp(
                                    string.Format("{0}::/{1}", helpFile, helpTopic ));
                }
            }
        }

        private void Current_OnEnableTouchPoints(bool bEnabled)
        {
            if (!bEnabled)
            {
                TouchPoint.Visibility = Visibility.Collapsed;
            }
            else
            {
                TouchPoint.Visibility = Visibility.Visible;
            }
            // EnableOnline is kept equal to the flag that drives visibility.
            TouchPoint.EnableOnline = bEnabled;
        }
        private void _SetupTouchPoint()
        {
            String strTouchPointFilePath = Functions.GetOfflineContentPath();
            string strTouchPointFile = string.Empty;

            if (TaskInfo != null && ((Task)TaskInfo).Category != null)
            {
                                
                // The URL comes from the category key via RcPluginMgr.CreateRedirectURL, which
                // gives string.Empty when nobody handles OnCreateRedirectURL; the current manager
                // must be an RcPluginMgr.
                TouchPoint.OnlineContent = (PluginMgr.Current as RcPluginMgr).CreateRedirectURL(((Task)TaskInfo).Category.Key);
                
                string taskKey = string.Format("{0}_BottomTP.html", ((Task)TaskInfo).Category.Key);
                strTouchPointFile = Path.Combine(strTouchPointFilePath, taskKey);
            }
            // By default get this bool value from the plugin mgr
            TouchPoint.EnableOnline = PluginMgr.Current.EnableTouchPoints;
        }
        private void _SetupSubCategories()
        {
            // We don't need to do anything if we've got no task
            if (TaskInfo != null)
            {
                // Clearing rows and children first stops repeated rebuilds from stacking old lists
                // in the grid.
                SubCatGrid.RowDefinitions.Clear();
                SubCatGrid.Children.Clear();
                int RowCount = 0;
                int ColCount = 0;
                List<SubCategoryList> lstSubCategory = new List<SubCategoryList>();
                CollectionViewSource cvs = new CollectionViewSource();
                // Subcategories sort by Priority, then by DisplayName among equal priorities.
                cvs.SortDescriptions.Add(new SortDescription("Priority", ListSortDirection.Ascending));
                cvs.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
                cvs.Source = ((Task)TaskInfo).Category.Children;

                foreach (Category subCat in cvs.View)
                {
                    SubCategoryList lst = new SubCategoryList(((Task)TaskInfo).Category, subCat);
                    // A subcategory with no task passing its list's filter takes no grid cell.
                    if (lst.HasVisibleChildren) lstSubCategory.Add(lst);
                }

                // Lists fill column 0 top to bottom, then column 1, over ceil(n / 2) rows: 5 lists
                // give 3 rows, placed at rows 0, 1, 2 of column 0, then rows 0, 1 of column 1.
                // With no lists, no rows are added.
                int rdCnt = (int)Math.Ceiling((double)lstSubCategory.Count/(double)2);
                for (int i = 0; i < rdCnt; i++)
                {
                    RowDefinition rd = new RowDefinition();
                    rd.Height = GridLength.Auto;
                    SubCatGrid.RowDefinitions.Add(rd);
                }
               
                foreach (SubCategoryList list in lstSubCategory)
                {
                    list.SetValue(Grid.RowProperty, RowCount);
                    list.SetValue(Grid.ColumnProperty, ColCount);
                    list.Margin = new Thickness(0, 0, 50, 0);
                    SubCatGrid.Children.Add(list);
                    RowCount++;
                    // The column switches only once; with at most 2 * rdCnt lists, column 1 never
                    // runs past the last row.
                    if (RowCount == rdCnt)
                    {
                        RowCount = 0;
                        ColCount = 1;
                    }
                }
            }
        }

        private void _SetupFeaturedTasks()
        {
            // We don't need to do anything if we've got no task
            if (TaskInfo != null)
            {
                // The grid holds a single FeaturedTasksList for the task's category; clearing
                // first replaces the old one.
                this.FeaturedTaskGrid.Children.Clear();
                FeaturedTasksList lst = new FeaturedTasksList(((Task)TaskInfo).Category);
                FeaturedTaskGrid.Children.Add(lst);
            }
        }

        void RcGuidePageTaskUI_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored; a new TaskInfo brings a new category, so all
            // three parts are rebuilt.
            if (e.PropertyName == "TaskInfo")
            {
                _SetupSubCategories();
                _SetupFeaturedTasks();
                _SetupTouchPoint();
            }
        }
       
    }
}
