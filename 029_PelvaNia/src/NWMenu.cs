/*
 * Builds the application's main menu bar from the plugin manager's task categories: a File menu
 * with a New Project submenu, Open, Save, Save As, a recent-project (MRU) list read from settings,
 * and Exit, followed by one top-level menu per category set to appear in menus. Tasks come from a
 * grouped CollectionViewSource resource, filtered to tasks shown in menus whose state is neither
 * Idle nor Error; group names are matched to categories in PluginMgr. Clicking a task item selects
 * the task through PluginMgr, and MenuTask items carry a MenuTaskParameter and have their submenus
 * rebuilt when the task reports new sub-items. The constructor must find the view source and
 * install the filter before PopulateMenu enumerates its groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;


using Valletra.PluginFramework;

using PelvaNia.Properties;

using Valletra.WPF.Windows.Controls;

using UTrace;

namespace PelvaNia
{
    /// <summary>
    /// Interaction logic for NWMenu.xaml
    /// </summary>
    public partial class NWMenu : Menu
    {
        /// <summary>
        /// Stays true until AddDriveListMenuItem finds the item carrying the eject task key; after
        /// that the method does nothing on later calls.
        /// </summary>
        private bool                _IsFirstAddDriveList = true;
        /// <summary>
        /// Grouped task view looked up in the constructor; when it is null, the menus get only the
        /// fixed File entries and no category menus.
        /// </summary>
        private CollectionViewSource _TasksViewSource;
        /// <summary>
        /// Replaced by a new object on each PopulateMenu call; AddMRUItems depends on its Items
        /// order of fixed entries, MRU separator, MRU items, separator, Exit.
        /// </summary>
        private NWMenuItem           _FileMenu;
        /// <summary>
        /// Compared by exact string equality with NWMenuItem.TaskKey in AddDriveListMenuItem.
        /// </summary>
        private const string         _EjectMenuTaskKey = "1AD1C0EA-1E0B-4908-A2DD-3DA2AC871EB8";

        /// <summary>
        /// AddMRUItems inserts recent projects directly after this separator, and its visibility
        /// signals whether any recent projects exist.
        /// </summary>
        private Separator _MRUSeparator;

        #region NWMenuItem Class

        /// <summary>
        /// MenuItem that records the key of the task it launches, so items can be matched back to
        /// tasks by FindMenuItemByKey, categoryItem_SubmenuOpened and AddDriveListMenuItem. Items
        /// with no task keep the empty default.
        /// </summary>
        private class NWMenuItem : MenuItem
        {
            private string _TaskKey = string.Empty;

            #region NWMenuItem methods

            public NWMenuItem()
            {

            }

            #endregion NWMenuItem methods

            #region NWMenuItem properties

            public string TaskKey
            {
                get { return _TaskKey; }
                set { _TaskKey = value; }
            }

            #endregion NWMenuItem properties
        }

        /// <summary>
        /// Stored as the CommandParameter of MenuTask items so menuTaskItem_Click can pass both the
        /// task key and an optional sub-item value to SelectTask; the top-level MenuTask item uses
        /// a null Parameter.
        /// </summary>
        private class MenuTaskParameter
        {
            private string _Key = string.Empty;
            private object _Parameter = null;

            #region MenuTaskParameter methods

            public MenuTaskParameter(string key, object param)
            {
                Key       = key;
                Parameter = param;
            }

            #endregion MenuTaskParameter methods

            #region MenuTaskParameter properties

            public string Key
            {
                get { return _Key; }
                set { _Key = value; }
            }

            public object Parameter
            {
                get { return _Parameter; }
                set { _Parameter = value; }
            }

            #endregion MenuTaskParameter properties
        }

        /// <summary>
        /// A distinct type so FileMenu_SubmenuOpened can find and remove recent-project entries by
        /// type alone, leaving every other File menu item in place.
        /// </summary>
        private class MRUMenuItem : NWMenuItem
        {
            #region MRUMenuItem methods

            public MRUMenuItem()
            { }

            #endregion MRUMenuItem methods
        }

        #endregion NWMenuItem Class

        #region NWMenu methods

        /// <summary>
        /// The resource lookup follows InitializeComponent so resources it loads can be found, and
        /// the filter is installed before PopulateMenu reads the view's groups so only passing
        /// tasks produce menu items.
        /// </summary>
        public NWMenu()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                // Errors while loading the markup are logged rather than rethrown, so construction
                // continues, possibly without the task view source.
                UTrace.TraceOut.Error(e);
            }

            _TasksViewSource = TryFindResource("NwrTasksGroupViewSource") as CollectionViewSource;

            FilterTasks();

            PopulateMenu();
        }

        /// <summary>
        /// Sets a filter on the grouped view: an item passes only when its task has ShowInMenus set
        /// and its State is neither Idle nor Error, so a ShowInMenus task in the Error state is
        /// hidden. Returns without change when the source or its view is missing.
        /// </summary>
        private void FilterTasks()
        {
            if (_TasksViewSource == null || _TasksViewSource.View == null)
            {
                return;
            }

            _TasksViewSource.View.Filter = delegate(Object item)
                                           {
                                               Task task = item as Task;
                                               bool ret  = false;

                                               if (task.ShowInMenus)
                                               {
                                                   if ((task.State != Task.TaskState.TaskState_Idle) &&
                                                       (task.State != Task.TaskState.TaskState_Error))
                                                   {
                                                       ret = true;
                                                   }
                                               }

                                               return ret;
                                           };
        }

        /// <summary>
        /// Builds the File menu first so it comes first, then appends one top-level item per view
        /// group whose category's display location includes menus. Also called from
        /// AddDriveListMenuItem after a plugin reload.
        /// </summary>
        protected void PopulateMenu()
        {
            _FileMenu = new NWMenuItem();
            _FileMenu.Header = Properties.Resources.RcsMenuFile;
            BuildFileMenu();

            _Menu.Items.Add(_FileMenu);

		    if (_TasksViewSource != null)
		    {
		        foreach (CollectionViewGroup categoryGroup in _TasksViewSource.View.Groups)
		        {
                    // Group names are category keys; when the lookup gives null the group is
                    // skipped and produces no menu.
                    Category category = PluginMgr.Current.CategoryList[categoryGroup.Name as String];

                    if (category != null)
                    {
                        // Both Menus and MenusAndAppLauncher qualify here; the File menu locations
                        // are handled separately by BuildFileMenu.
                        if (category.DisplayLocation == DisplayLocation.Menus ||
                            category.DisplayLocation == DisplayLocation.MenusAndAppLauncher)
                        {
                            NWMenuItem catItem = new NWMenuItem();
                            catItem.Header = category.MenuDisplayName as String;

                            BuildCategoryMenu(catItem, category);

                            _Menu.Items.Add(catItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the menu's own items and their direct children for the item with the eject task
        /// key. When found, it asks PluginMgr for the owning plugin key and reloads that plugin;
        /// only a successful reload clears and rebuilds the menu. Finding the item sets
        /// _IsFirstAddDriveList false whether or not the reload happens, so the search runs once;
        /// if the item is never found, every call searches again.
        /// </summary>
        public void AddDriveListMenuItem()
        {
            if (_IsFirstAddDriveList)
            {
                foreach (MenuItem mi in Items)
                {
                    if (mi != null)
                    {
                        // Only one level below the top-level items is examined; deeper items are
                        // not checked.
                        foreach (Object people in mi.Items)
                        {
                            NWMenuItem nmi = people as NWMenuItem;

                            if (nmi != null && nmi.TaskKey == _EjectMenuTaskKey)
                            {
                                // This command adds the Eject item in the menu.
                                // Because the plugin was already leaded in task window, we have to reload the plug-in manually.
                                string pluginKey = PluginMgr.Current.GetPluginKey( _EjectMenuTaskKey );
                                
                                if (!string.IsNullOrEmpty(pluginKey))
                                {
                                    // On success, the menu is rebuilt from the plugin manager's
                                    // current categories and tasks; an empty plugin key or a
                                    // failed reload leaves the menu as it is.
                                    if (PluginMgr.Current.ReloadPlugin( pluginKey ))
                                    {
                                        Items.Clear();
                                        
                                        PopulateMenu();
                                    }
                                }

                                _IsFirstAddDriveList = false;

                                break;
                            }
                        }

                        // Leaves the outer loop too once the eject item has been handled.
                        if (!_IsFirstAddDriveList)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the File menu in a fixed order: New Project (only when some category targets the
        /// File menu), Open, separator, Save, Save As, the MRU separator followed by recent
        /// projects, separator, Exit. Inside New Project each qualifying category gets a submenu
        /// whose tasks are grouped by child category, with separators between groups.
        /// </summary>
        private void BuildFileMenu()
        {
            NWMenuItem newProjectItem = new NWMenuItem();
            newProjectItem.Header = Properties.Resources.RcsMenuNewProject;

            if (_TasksViewSource != null)
            {
                foreach (CollectionViewGroup categoryGroup in _TasksViewSource.View.Groups)
                {
                    Category category = PluginMgr.Current.CategoryList[categoryGroup.Name as String];

                    if (category != null)
                    {
                        if (category.DisplayLocation == DisplayLocation.FileMenu ||
                            category.DisplayLocation == DisplayLocation.FileMenuAndAppLauncher)
                        {
                            NWMenuItem categoryItem = new NWMenuItem();
                            categoryItem.Header = category.MenuDisplayName as String;

                            foreach (CollectionViewGroup groupKeyGroup in categoryGroup.Items)
                            {
                                // Inner group names are looked up among the category's children; a
                                // group with no matching child category is skipped, and its tasks
                                // get no items.
                                Category enclosingCat = category.Children[groupKeyGroup.Name as String];

                                if (enclosingCat != null)
                                {
                                    // Puts a separator only between groups: the first group adds
                                    // none because the submenu is still empty.
                                    if (categoryItem.Items.Count > 0)
                                    {
                                        categoryItem.Items.Add(new Separator());
                                    }

                                    foreach (Task task in groupKeyGroup.Items)
                                    {
                                        categoryItem.Items.Add(CreateTaskMenuItem(task));

                                        if (task is MenuTask)
                                        {
                                            MenuTask mt = task as MenuTask;

                                            if (mt.DisplayOptions == MenuTask.DisplayOption.DropDown)
                                            {
                                                // Attached once for each DropDown task, so a
                                                // category holding two such tasks runs
                                                // categoryItem_SubmenuOpened twice on each opening.
                                                categoryItem.SubmenuOpened += new RoutedEventHandler(categoryItem_SubmenuOpened);
                                            }
                                        }
                                    }
                                }
                            }
                            newProjectItem.Items.Add(categoryItem);
                        }
                    }
                }
            }

            // New Project is omitted when no category produced an entry, rather than shown as an
            // empty submenu.
            if (newProjectItem.Items.Count > 0)
            {
                _FileMenu.Items.Add(newProjectItem);
            }

            NWMenuItem openSavedProjectItem = new NWMenuItem();
            openSavedProjectItem.Header = Properties.Resources.RcsMenuOpenSavedProject;
            openSavedProjectItem.Click += new RoutedEventHandler(openSavedProject_Click);
            _FileMenu.Items.Add(openSavedProjectItem);
            _FileMenu.Items.Add(new Separator());

            NWMenuItem saveProjectItem = new NWMenuItem();
            saveProjectItem.Header = Properties.Resources.RcsMenuSaveProject;
            saveProjectItem.Click += new RoutedEventHandler(saveProject_Click);
            _FileMenu.Items.Add(saveProjectItem);

            NWMenuItem saveProjectAsItem = new NWMenuItem();
            saveProjectAsItem.Header = Properties.Resources.RcsMenuSaveProjectAs;
            saveProjectAsItem.Click += new RoutedEventHandler(saveProjectAs_Click);
            _FileMenu.Items.Add(saveProjectAsItem);

            // Each time the File menu opens, FileMenu_SubmenuOpened refreshes the Save and Save As
            // enabled state and rebuilds the MRU items.
            _FileMenu.SubmenuOpened += new RoutedEventHandler(FileMenu_SubmenuOpened);

            // Kept in a field because AddMRUItems finds the insertion point by this separator's
            // current index rather than a fixed position.
            _MRUSeparator = new Separator();
            _FileMenu.Items.Add(_MRUSeparator);

            // Add MRU headers at location after separator
            AddMRUItems();

            // MRU list is inserted at index after separator with space above and below

            _FileMenu.Items.Add(new Separator());

            NWMenuItem exitItem = new NWMenuItem();
            exitItem.Header = Properties.Resources.RcsMenuExit;
            exitItem.Click += new RoutedEventHandler(exitItem_Click);
            _FileMenu.Items.Add(exitItem);
        }

        /// <summary>
        /// Runs when a category submenu opens. For each NWMenuItem child whose TaskKey names a
        /// MenuTask in the plugin manager's task list, the task's OnQueryDisplay result sets the
        /// child Visible or Collapsed; separators and other task items are left unchanged.
        /// </summary>
        void categoryItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (sender is NWMenuItem)
            {
                NWMenuItem categoryItem = sender as NWMenuItem;

                foreach (Object item in categoryItem.Items)
                {
                    if (item is NWMenuItem)
                    {
                        NWMenuItem taskItem = item as NWMenuItem;

                        String taskKey = taskItem.TaskKey;

                        Task task = PluginMgr.Current.TaskList[taskKey];

                        if (task != null && task is MenuTask)
                        {
                            MenuTask mt = task as MenuTask;

                            taskItem.Visibility = (mt.OnQueryDisplay() == true) ? Visibility.Visible : Visibility.Collapsed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one item per recent project after the MRU separator, in list order: with the
        /// separator at index 6 and projects A and B, A goes to index 7 and B to index 8. A null or
        /// empty list leaves the separator collapsed. Callers must remove earlier MRU items first,
        /// or they accumulate.
        /// </summary>
        private void AddMRUItems()
        {
            // If there are any MRUs, turn on the separator, otherwise, turn it off.
            //
            if (Settings.Default.RecentProjects != null &&
                Settings.Default.RecentProjects.Count > 0)
            {
                _MRUSeparator.Visibility = Visibility.Visible;
            }
            else
            {
                _MRUSeparator.Visibility = Visibility.Collapsed;
            }

            // Now add the MRU items to the menu.
            //
            if (Settings.Default.RecentProjects != null)
            {
                int index = _FileMenu.Items.IndexOf(_MRUSeparator);

                foreach (String project in Settings.Default.RecentProjects)
                {
                    MRUMenuItem mruItem = new MRUMenuItem();

                    PathTextBlock header = new PathTextBlock();
                    header.Text     = project;
                    // mruItem_Click reads the project path back from this Text, so the header
                    // holds the full path; 300 is the display width cap.
                    header.MaxWidth = 300;

                    mruItem.Header   = header;
                    mruItem.Click   += new RoutedEventHandler(mruItem_Click);

                    // Insert the new items after the separator.
                    //
                    _FileMenu.Items.Insert(++index, mruItem);
                }
            }
        }

        /// <summary>
        /// Runs each time the File menu opens. MRU items are collected during the loop and removed
        /// after it, because removing them while enumerating _FileMenu.Items would break the
        /// enumeration; AddMRUItems then reinserts them from the current settings. Save and Save As
        /// are recognised by comparing header text with the resource strings.
        /// </summary>
        private void FileMenu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            TaskUI taskUI = ((MainWindow)App.Current.MainWindow).GetCurrentTask();

            ArrayList mruItems = new ArrayList();

            foreach (Object item in _FileMenu.Items)
            {
                if (item is MRUMenuItem)
                {
                    mruItems.Add(item);
                }
                else if (item is MenuItem)
                {
                    NWMenuItem mi = item as NWMenuItem;

                    // If Save or Save As, ensure they are enabled correctly
                    //
                    if (mi.Header.ToString() == Properties.Resources.RcsMenuSaveProject ||
                        mi.Header.ToString() == Properties.Resources.RcsMenuSaveProjectAs)
                    {
                        // Enabled only when a current task UI exists, its task allows saving, the
                        // project is modified and saving has not been marked impossible; with no
                        // current task, Save and Save As are disabled.
                        mi.IsEnabled = (taskUI != null &&
                                        taskUI.TaskInfo.ProjectSaveEnabled &&
                                        taskUI.ProjectModified &&
                                        !taskUI.UnableToSaveProject);
                    }
                }
            }

            foreach (MRUMenuItem mruItem in mruItems)
            {
                _FileMenu.Items.Remove(mruItem);
            }

            // Add MRU headers at location after separator
            AddMRUItems();
        }

        /// <summary>
        /// Fills catMenu with items for the tasks of the first view group whose name equals
        /// cat.Key, compared case-insensitively. Unlike BuildFileMenu, every subgroup is used
        /// without looking up a child category, and a separator goes between subgroups.
        /// </summary>
        private void BuildCategoryMenu(MenuItem catMenu, Category cat)
        {
            if (catMenu != null && _TasksViewSource != null)
            {
                foreach (CollectionViewGroup categoryGroup in _TasksViewSource.View.Groups)
		        {
                    if (String.Compare(categoryGroup.Name.ToString(), cat.Key, true) == 0)
                    {
                        // iterate through groups
                        foreach (CollectionViewGroup groupGroup in categoryGroup.Items)
                        {
                            if (catMenu.Items.Count > 0)
                            {
                                catMenu.Items.Add(new Separator());
                            }

                            foreach (Task task in groupGroup.Items)
                            {
                                catMenu.Items.Add(CreateTaskMenuItem(task));

                                if (task is MenuTask)
                                {
                                    MenuTask mt = task as MenuTask;

                                    if (mt.DisplayOptions == MenuTask.DisplayOption.DropDown)
                                    {
                                        catMenu.SubmenuOpened += new RoutedEventHandler(categoryItem_SubmenuOpened);
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Creates an item with TaskKey set. A MenuTask gets a MenuTaskParameter with a null value,
        /// routes clicks to menuTaskItem_Click, subscribes to sub-item changes and gets a submenu
        /// from its current SubMenuItems; any other task stores its key string as CommandParameter
        /// and routes clicks to taskItem_Click.
        /// </summary>
        private NWMenuItem CreateTaskMenuItem(Task task)
        {
            NWMenuItem taskItem = new NWMenuItem();
            taskItem.TaskKey = task.Key;
            taskItem.Header = task.MenuDisplayName;

            if (task is MenuTask)
            {
                MenuTask mt = task as MenuTask;

                taskItem.Click += new RoutedEventHandler(menuTaskItem_Click);
                taskItem.CommandParameter = new MenuTaskParameter(mt.Key, null);

                // Subscribed for each item created, so later changes to the task's sub-items
                // rebuild its submenu through menuTask_OnSubMenuItemsChanged.
                mt.OnSubMenuItemsChanged += new MenuTask.SubMenuItemsChangedDelegate(menuTask_OnSubMenuItemsChanged);

                SetupMenuTaskSubMenu(taskItem, mt);
            }
            else
            {
                taskItem.Click += new RoutedEventHandler(taskItem_Click);
                taskItem.CommandParameter = task.Key;
            }

            return taskItem;
        }

        /// <summary>
        /// Replaces the item's children with one child per key-value pair in SubMenuItems: the key
        /// becomes the header and the value travels in a MenuTaskParameter alongside the task key.
        /// Clearing first lets it be called again without duplicating children; a null collection
        /// leaves the item with no children.
        /// </summary>
        private void SetupMenuTaskSubMenu(NWMenuItem taskItem, MenuTask menuTask)
        {
            if (taskItem != null && menuTask != null)
            {
                taskItem.Items.Clear();

                ObservableCollection<KeyValuePair<String, Object>> coll = menuTask.SubMenuItems;

                if (coll != null)
                {
                    foreach (KeyValuePair<String, Object> subMenuItem in coll)
                    {
                        NWMenuItem subItem = new NWMenuItem();
                        subItem.Header  = subMenuItem.Key;
                        subItem.Click  += new RoutedEventHandler(menuTaskItem_Click);
                        subItem.CommandParameter = new MenuTaskParameter(menuTask.Key, subMenuItem.Value);
                        taskItem.Items.Add(subItem);
                    }
                }
            }
        }

        /// <summary>
        /// Searches the descendants of each top-level item, depth first, for the first item with
        /// the task's key and rebuilds only that item's submenu; top-level items themselves are not
        /// compared, and when nothing matches the change is ignored.
        /// </summary>
        void menuTask_OnSubMenuItemsChanged(MenuTask menuTask, ObservableCollection<KeyValuePair<String, Object>> subMenuItems)
        {
            NWMenuItem foundItem = null;

            foreach (Object item in _Menu.Items)
            {
                if (item is NWMenuItem)
                {
                    NWMenuItem result = FindMenuItemByKey(item as NWMenuItem, menuTask.Key);

                    if (result != null)
                    {
                        foundItem = result;
                        break;
                    }
                }
            }

            if (foundItem != null)
            {
                SetupMenuTaskSubMenu(foundItem, menuTask);
            }
        }

        /// <summary>
        /// Depth-first, pre-order search of parent's descendants: each child is compared before its
        /// own children, and the first item whose TaskKey equals taskKey is returned. Returns null
        /// when nothing matches; parent itself is never compared.
        /// </summary>
        private NWMenuItem FindMenuItemByKey(NWMenuItem parent, String taskKey)
        {
            NWMenuItem foundItem = null;

            if (parent != null && parent.Items != null)
            {
                foreach (Object item in parent.Items)
                {
                    if (item is NWMenuItem)
                    {
                        NWMenuItem mi = item as NWMenuItem;

                        if (mi.TaskKey == taskKey)
                        {
                            foundItem = mi;
                            break;
                        }

                        foundItem = FindMenuItemByKey(mi, taskKey);

                        if (foundItem != null)
                        {
                            break;
                        }
                    }
                }
            }

            return foundItem;
        }

        /// <summary>
        /// For tasks that are not MenuTasks: the key string from CommandParameter selects the task,
        /// and a non-null task UI from SelectTask makes the main window set up a new project; a
        /// null result does nothing more.
        /// </summary>
        private void taskItem_Click(object sender, RoutedEventArgs e)
        {
            NWMenuItem taskItem = sender as NWMenuItem;

            TaskUI taskUI = PluginMgr.Current.SelectTask(PluginMgr.Current.TaskList[taskItem.CommandParameter as String]);

            if (taskUI != null)
            {
                // Selected task creation was successful.  Set up new task UI.
                //
                MainWindow mw = App.Current.MainWindow as MainWindow;

                mw.OnNewProject();
            }
        }

        private void menuTaskItem_Click(object sender, RoutedEventArgs e)
        {
            // Click events bubble from a sub-item up to its parent MenuItem, which also uses this
            // handler; comparing OriginalSource with sender lets only the item actually clicked
            // select its task.
            if (e.OriginalSource != sender)
            {
                return;
            }

            NWMenuItem menuItem = sender as NWMenuItem;

            MenuTaskParameter parameter = menuItem.CommandParameter as MenuTaskParameter;

            // Passes the sub-item's value, or null for the MenuTask item itself, as the selection
            // parameter.
            PluginMgr.Current.SelectTask(PluginMgr.Current.TaskList[parameter.Key], parameter.Parameter);
        }

        private void exitItem_Click(object sender, RoutedEventArgs e)
        {
            App.Current.MainWindow.Close();
        }

        /// <summary>
        /// The File menu commands hand the work to the main window; the menu holds no project state
        /// of its own.
        /// </summary>
        private void openSavedProject_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = App.Current.MainWindow as MainWindow;

            mainWindow.OnOpenProject();
        }

        private void saveProjectAs_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = App.Current.MainWindow as MainWindow;

            mainWindow.OnSaveProjectAs();
        }

        private void saveProject_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = App.Current.MainWindow as MainWindow;

            mainWindow.OnSaveProject();
        }

        private void mruItem_Click(object sender, RoutedEventArgs e)
        {
            MRUMenuItem mruItem = sender as MRUMenuItem;

            MainWindow mainWindow = App.Current.MainWindow as MainWindow;

            // The path comes from the PathTextBlock header built in AddMRUItems.
            PathTextBlock path = mruItem.Header as PathTextBlock;

            mainWindow.OpenProjectFile(path.Text);
        }

        #endregion NWMenu methods

        #region NWMenu properties

        /// <summary>
        /// Returns the File menu item from the most recent PopulateMenu call; a rebuild replaces it
        /// with a new object.
        /// </summary>
        public MenuItem FileMenu
        {
            get
            {
                return _FileMenu;
            }
        }

        /// <summary>
        /// True when any top-level item of _Menu has focus; items inside open submenus are not
        /// checked.
        /// </summary>
        public bool IsMenuItemFocused
        {
            get
            {
                bool isMenuItemFocused = false;

                foreach (MenuItem menuItem in _Menu.Items)
                {
                    if (menuItem.IsFocused)
                    {
                        isMenuItemFocused = true;
                        break;
                    }
                }

                return isMenuItemFocused;
            }
        }

        /// <summary>
        /// True when any top-level item of _Menu currently has its submenu open.
        /// </summary>
        public bool IsSubmenuOpen
        {
            get
            {
                bool isSubmenuOpen = false;

                foreach (MenuItem menuItem in _Menu.Items)
                {
                    if (menuItem.IsSubmenuOpen)
                    {
                        isSubmenuOpen = true;
                        break;
                    }
                }

                return isSubmenuOpen;
            }
        }

        #endregion NWMenu properties
    }
}
