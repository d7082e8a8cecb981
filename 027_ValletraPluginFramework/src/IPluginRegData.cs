namespace Valletra.PluginFramework
{
    /// <summary>
    /// Specifies how the Shell launches a plug-in. 
    /// If the plug-in is listed in the Shell's Startup.xml file, this property 
    /// is ignored and the Startup.xml value is used.
    /// </summary>
    public enum StartupKind
    {
        /// <summary>
        /// Launches at application startup, but Shell waits until the main window is displayed before going on to launch other plug-ins
        /// </summary>
        AtStartup = 1,        // this item should be the first run

        /// <summary>
        /// Launches after application startup
        /// </summary>
        AfterStartup = 2, // this item should be the second run, followed by OnDemand items

        /// <summary>
        /// Launches only when called by another plug-in or the Shell
        /// </summary>
        OnDemand = 3,

        /// <summary>
        /// Services that supply tasks, and those that supply option values
        /// </summary>
        Tasks = 4,
        Options = 5,
    }


    /// <summary>
    /// Specifies the workspace in which the Shell will display an entry point to your plug-in.
    /// </summary>
    public enum DisplayLocation
    {
        /// <summary>
        /// Displays in the File menu
        /// </summary>
        FileMenu,

        /// <summary>
        /// Displays as a menu at the top level
        /// </summary>
        TopLevelMenu,

        /// <summary>
        /// Displays in the category list
        /// </summary>
        CategoryList,

        /// <summary>
        /// Displays in the File menu and the category list
        /// </summary>
        FileMenuAndCategoryList,

        /// <summary>
        /// Displays as a menu at the top level and the category list
        /// </summary>
        TopLevelMenuAndCategoryList,

        /// <summary>
        /// Does not display
        /// </summary>
        None,

        // Further places, and the names the shell uses for the places above
        CategoryListStatusHidden,
        CategoryListStatusBusy,
        FileMenuAndAppLauncher,
        MenusAndAppLauncher,
        Category = CategoryList,
        Menus = TopLevelMenu,
        Hidden = None,
    }

    /// <summary>
    /// Specifies how many instances of a plug-in object the Shell creates, 
    /// and when it creates them.
    /// </summary>
    public enum CreateKind
    {
        /// <summary>
        /// Only the first time the plug-in is called.
        /// </summary>
        OnlyOnce = 1,

        /// <summary>
        /// Instantiates the plug-in object each time an action is performed.
        /// </summary>
        MultipleTimes = 2
    }


}
