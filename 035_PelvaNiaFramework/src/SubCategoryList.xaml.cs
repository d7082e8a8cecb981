/*
 * Shows the tasks of one subcategory within one category as a list of buttons. The list comes from
 * the XAML resource "TasksGroupViewSource"; FilterTasks installs a filter that keeps only
 * menu-visible, applicable tasks matching both category keys, and setting Category or SubCategory
 * installs it again. HasVisibleChildren counts what the filtered, grouped view still shows, and
 * clicking a button selects that task in the plugin manager.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Valletra.PluginFramework;
using UTrace;

namespace PelvaNia.Framework
{
    public partial class SubCategoryList : UserControl
    {
        private Category _Category = null;
        private Category _SubCategory = null;
        private CollectionViewSource _ViewTasksSource = null;


        /// <summary>
        /// No filter is installed until Category or SubCategory is set; after that, the filter
        /// hides every task while either one is null.
        /// </summary>
        public SubCategoryList()
        {
            Initialize();
        }
        public SubCategoryList(Category cat, Category subCat)
        {
            _Category = cat;
            _SubCategory = subCat;
            Initialize();
            // Initialize must run first, since FilterTasks needs the view source it looks up.
            FilterTasks();
        }

        private void Initialize()
        {
            try
            {
                InitializeComponent();
                // TryFindResource returns null when the key is missing; FilterTasks then does
                // nothing and HasVisibleChildren reports false.
                _ViewTasksSource = (CollectionViewSource)TryFindResource("TasksGroupViewSource");
            }
            catch (Exception ex) { TraceOut.Error(ex); }
        }
        public Valletra.PluginFramework.Category Category
        {
            get { return _Category;}
            set { _Category = value; FilterTasks(); }
        }

        public Valletra.PluginFramework.Category SubCategory
        {
            get {   return _SubCategory;}
            set { _SubCategory = value; FilterTasks();}
        }
       

        public Boolean HasVisibleChildren
        {
            get
            {
                int itemsCnt = 0;
                // Sums the items of every group in the filtered view; zero means the guide page
                // leaves this list out.
                if (_ViewTasksSource != null && _ViewTasksSource.View != null)
                {
                    foreach (CollectionViewGroup cvg in _ViewTasksSource.View.Groups)
                    {                        
                        itemsCnt += cvg.Items.Count;
                    }
                }
                return (itemsCnt > 0);
            }
        }

        // Called whenever any of the tasks are clicked
        private void taskBtn_Click(object sender, RoutedEventArgs e)
        {
            // The task is passed in as the command parameter in the command binding in the xaml
            if (sender != null)
            {
                Button btnCtrl = sender as Button;
                if( btnCtrl != null && btnCtrl.CommandParameter != null && btnCtrl.CommandParameter is Task )
                {
                    PluginMgr.Current.SelectTask(btnCtrl.CommandParameter as Task);
                }
            }
        }
        // Aplly a filter on the Tasks information so thar it shows tasks only for this category
        private void FilterTasks()
        {
            // Assigning Filter makes the view re-run it over every item, so a key change shows at
            // once; the delegate reads Category and SubCategory each time it runs.
            if(_ViewTasksSource != null && _ViewTasksSource.View != null)
            _ViewTasksSource.View.Filter = delegate(object item)
            {
                Task task = item as Task;
                bool showItem = false;
                // A task needs ShowInMenus, both keys matching, a non-empty subcategory key, and a
                // state other than NotApplicable, ProgramNotInstalled or Disabled.
                if (task != null && Category != null && SubCategory != null && 
                   (task.ShowInMenus == true &&
                    task.CategoryKey == Category.Key &&
                    !string.IsNullOrEmpty(task.SubCategoryKey) &&
                    task.SubCategoryKey == SubCategory.Key &&
                    task.State != Task.TaskState.NotApplicable &&
                    task.State != Task.TaskState.ProgramNotInstalled &&
                    task.State != Task.TaskState.Disabled))
                {
                    showItem = true;
                }
                return showItem;
            };
        }
        
    }
}
