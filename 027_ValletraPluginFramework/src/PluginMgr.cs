using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Configuration;
using Microsoft.Win32;
using Valletra.PluginFramework.InforDatasets;



namespace Valletra.PluginFramework
{
  using UTrace = Framework.UTrace;

  /// <summary>
  /// PluginManager
  /// </summary>
  /// <remarks>
  /// Provides common access to plugins.
  /// Plugin are searched for, and automatically
  ///   added to the task list and option list
  ///   depending on plugin type.
  /// </remarks>
  public class PluginMgr
  {
    #region Fields

    //////////////////////////////////////////////////////////////////////////
    // Commands used for this PluginManager
    //////////////////////////////////////////////////////////////////////////
    public static RoutedCommand     TaskClickedCommand              = new RoutedCommand("TaskClicked", typeof(PluginMgr));
    public static RoutedCommand     UnselectTaskClickedCommand      = new RoutedCommand("UnselectTaskClicked", typeof(PluginMgr));
    public static RoutedCommand     CategoryClickedCommand          = new RoutedCommand("CategoryClicked", typeof(PluginMgr));
    public static RoutedCommand     OptionTaskClickedCommand        = new RoutedCommand("OptionTaskClicked", typeof(PluginMgr));
    public static RoutedCommand     MenuTaskClickedCommand          = new RoutedCommand("MenuTaskClicked", typeof(PluginMgr));
    public static RoutedCommand     GuidePageTaskClickedCommand     = new RoutedCommand("GuidePageTaskClicked", typeof(PluginMgr));

    //////////////////////////////////////////////////////////////////////////
    // Delagates used by this class, mapped to Events
    //////////////////////////////////////////////////////////////////////////
    public delegate bool            QueryTaskSelectedDelegate(Task taskSelected);
    public delegate void            TaskSelectedDelegate(TaskUI taskUISelected);
    public delegate void            OptionTaskSelectedDelegate(TaskUI taskUISelected);
    public delegate void            MenuTaskSelectedDelegate(MenuTask menuTask);
    public delegate void            GuidePageTaskSelectedDelegate(TaskUI taskSelected);
		public delegate void						LauncherTaskSelectedDelegate(LauncherTask taskSelected);
    public delegate void            EmbeddedTaskUIPreCreateDelegate(EmbeddedTask taskItem);
    public delegate void            PluginLoadingDelegate(string pluginLoaded);
    public delegate void            TaskLoadingDelegate(string taskLoaded);
    public delegate void            EmbeddedTaskUIPostCreateDelegate(TaskUI taskUI);
    public delegate void            TaskAreaCursorChangeDelegate(TaskUI taskItem);
    public delegate void            CategorySelectedDelegate(Category categorySelected);
    public delegate void            PluginsSearchedDelegate();
    public delegate void            TaskNeedsAttentionDelegate(TaskUI taskUI, bool needsAttention);
    public delegate void            EnableAnimationsDelegate(bool bEnabled);
    public delegate void            EnableTouchPointsDelegate(bool bEnabled);
    public delegate void            EnableOnlineCategoryDelegate(bool bEnabled);
    public delegate MessageBoxResult ShowMsgBoxDelegate(TaskUI taskUI, string messageText, MessageBoxButton buttonStyle, MessageBoxImage imageStyle, int focusedButtonIdx, bool promptShowAgain, out bool dontShowAgain);
    public delegate void            ShowOptionsDlgDelegate(Task callingTask);
    public delegate void            LockUIDelegate(bool lockUI);
    public delegate void            ServicesStartedDelegate(StartupKind startupKind);
    public delegate void            ServicesStoppedDelegate();

    private                         Task _CallingOptionDlgTask = null;

    private                         bool _VLPDisableOnline = false;
    private                         bool _EnableAnimations = true;
    private                         bool _EnableOnlineCategory = true;
    private                         bool _EnableTouchPoints = true;


    //////////////////////////////////////////////////////////////////////////
    // PluginMgrKey -- For referencing this object from within XAML
    //////////////////////////////////////////////////////////////////////////
    public static readonly string   PluginMgrKey                    = "__PluginMgr__";

    //////////////////////////////////////////////////////////////////////////
    // TaskList -- All tasks found during a search of plugins
    //////////////////////////////////////////////////////////////////////////
    private                         Tasks _TaskList                  = new Tasks();

    //////////////////////////////////////////////////////////////////////////
    // OptionTaskList -- All Option tasks found during a search of plugins
    //////////////////////////////////////////////////////////////////////////
    private                         Tasks _OptionTaskList            = new Tasks();

    //////////////////////////////////////////////////////////////////////////
    // PluginList -- A list of all available plugins
    //////////////////////////////////////////////////////////////////////////
    private                         List<Plugin>  _PluginList        = new List<Plugin>();

    //////////////////////////////////////////////////////////////////////////
    // Provides indexed access to a given plugins read-only settings dialog
    //////////////////////////////////////////////////////////////////////////
    private                         SortedDictionary<string, IReadOnlySettings> _ReadOnlySettings = new SortedDictionary<string, IReadOnlySettings>();

    //////////////////////////////////////////////////////////////////////////
    // ActiveTaskUIList
    //////////////////////////////////////////////////////////////////////////
    private                         TaskUIs _ActiveTaskUIList        = new TaskUIs();

    //////////////////////////////////////////////////////////////////////////
    // CategoryList
    //////////////////////////////////////////////////////////////////////////
    private                         Categories _CategoryList         = new Categories();
    private                         CollectionView _CategoryListView = null;

    //////////////////////////////////////////////////////////////////////////
    // PluginMgr -- Singleton value
    //////////////////////////////////////////////////////////////////////////
    private static                  PluginMgr _PluginMgr             = null;

    //////////////////////////////////////////////////////////////////////////
    // PluginDirectory
    //////////////////////////////////////////////////////////////////////////
    private                         string _PluginDirectory          = null;
    //////////////////////////////////////////////////////////////////////////
    // ServiceList
    //////////////////////////////////////////////////////////////////////////
    private                         Services _ServiceList            = new Services();
    //////////////////////////////////////////////////////////////////////////
    // ActiveOptionUIList
    //////////////////////////////////////////////////////////////////////////
    private                         TaskUIs _ActiveOptionUIList      = new TaskUIs();

    //////////////////////////////////////////////////////////////////////////
    // ActiveMenuUIList
    //////////////////////////////////////////////////////////////////////////
    private                         TaskUIs _ActiveMenuUIList        = new TaskUIs();

    //////////////////////////////////////////////////////////////////////////
    // GuidePageTask UIList
    //////////////////////////////////////////////////////////////////////////
    private                         TaskUIs _GuidePageUIList         = new TaskUIs();

    //////////////////////////////////////////////////////////////////////////
    // The list of launcher task file associations
    //////////////////////////////////////////////////////////////////////////
    private                         FileAssociations _FileAssociations = new FileAssociations();

    //////////////////////////////////////////////////////////////////////////
    // The information of plugins
    //////////////////////////////////////////////////////////////////////////
    private                         PluginInformation _PluginInfor = null;

    //////////////////////////////////////////////////////////////////////////
    // Plugin registry key
    //////////////////////////////////////////////////////////////////////////
    private                         string _PluginRegistryKey = string.Empty;

    #endregion

    /// <summary>
    /// Event fired before a task is selected, to query whether it may be selected
    /// </summary>
    public event QueryTaskSelectedDelegate   OnQueryTaskSelect;

    /// <summary>
    /// Event fired when a embedded task (i.e. ContentTask deriving) is selected
    /// </summary>
    public event TaskSelectedDelegate   OnTaskSelected;

    /// <summary>
    /// Event fired when a option task (i.e. OptionsTask deriving) is selected
    /// </summary>
    public event OptionTaskSelectedDelegate   OnOptionTaskSelected;

    /// <summary>
    /// Event fired when a menu task (i.e. MenuTask deriving) is selected
    /// </summary>
    public event MenuTaskSelectedDelegate     OnMenuTaskSelected;

    /// <summary>
    /// Event fired when a guide page task (i.e. GuidePageTask deriving) is selected
    /// </summary>
    public event GuidePageTaskSelectedDelegate     OnGuidePageTaskSelected;

		/// <summary>
		/// Event fired when a launcher task (i.e. LauncherTask deriving) is selected
		/// </summary>
		public event LauncherTaskSelectedDelegate       OnLauncherTaskSelected;

    /// <summary>
    /// Event fired just before a Content UI is created
    /// </summary>
    public event EmbeddedTaskUIPreCreateDelegate   OnEmbeddedTaskUIPreCreate;

    /// <summary>
    /// Event fired when a plugin is loaded
    /// </summary>
    public event PluginLoadingDelegate    OnPluginLoading;

    /// <summary>
    /// Event fired when a task is loaded
    /// </summary>
    public event TaskLoadingDelegate    OnTaskLoading;

    /// <summary>
    /// Event fired when a new UI is created by UI Factory
    /// </summary>
    public event EmbeddedTaskUIPostCreateDelegate   OnEmbeddedTaskUIPostCreate;

    /// <summary>
    /// Event fired when the cursor of a task UI changes
    /// </summary>
    public event TaskAreaCursorChangeDelegate OnTaskAreaCursorChange;

    /// <summary>
    /// Event fired when task area category is selected
    /// </summary>
    public event CategorySelectedDelegate OnCategorySelected;

    /// <summary>
    /// Event fired when the search for plugins is done
    /// </summary>
    public event PluginsSearchedDelegate OnPluginsSearched;

    /// <summary>
    /// Event fired when task changes need attention state
    /// </summary>
    public event TaskNeedsAttentionDelegate OnTaskNeedsAttention;

    /// <summary>
    /// Event fired when animations enabled or disabled
    /// </summary>
    public event EnableAnimationsDelegate OnEnableAnimations;

    /// <summary>
    /// Event fired when touch points enabled or disabled
    /// </summary>
    public event EnableTouchPointsDelegate OnEnableTouchPoints;

    /// <summary>
    /// Event fired when online category enabled or disabled
    /// </summary>
    public event EnableOnlineCategoryDelegate OnEnableOnlineCategory;

    /// <summary>
    /// Event fired when a task needs a message box to be shown
    /// </summary>
    public event ShowMsgBoxDelegate OnShowMsgBox;

    /// <summary>
    /// Event fired when a task requires the options UI to be displayed
    /// </summary>
    public event ShowOptionsDlgDelegate OnShowOptionsDlg;

    /// <summary>
    /// Event fired when a task requires the UI to be locked
    /// </summary>
    public event LockUIDelegate OnLockUI;

      /// <summary>
      /// Event fired when a services started
      /// </summary>
    public event ServicesStartedDelegate OnServicesStarted;

    /// <summary>
    /// Event fired when services stopped
    /// </summary>
    public event ServicesStoppedDelegate OnServicesStopped;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <remarks>
    /// This is a singleton object.  It is not directly constructed.
    /// </remarks>
    public PluginMgr()
    {
      // The constructor replaces every collection made by the field initialisers, so a fresh
      // instance always starts with empty lists.
      _TaskList = new Tasks();
      _OptionTaskList = new Tasks();
      _PluginList = new List<Plugin>();
      _CategoryList = new Categories();
      _ActiveTaskUIList = new TaskUIs();
      _ServiceList = new Services();
      _ActiveOptionUIList = new TaskUIs();
      _ActiveMenuUIList = new TaskUIs();
      _GuidePageUIList = new TaskUIs();
      _ReadOnlySettings = new SortedDictionary<string, IReadOnlySettings>();

      // This view wraps the category list assigned just above; it must be built after that
      // assignment or it would track a different collection.
      _CategoryListView = new CollectionView(_CategoryList);
      _FileAssociations = new FileAssociations();
    }

    /// <summary>
    /// CallerOptionDlgTask identifies the task that caused the OptionsDlg to be displayed
    /// </summary>
    /// <remarks>
    /// This property can be used by TaskOptionsUI-derived classes to determine
    ///   why the dialog box was raised.
    /// This property is set before the raise of Show Options Dialog so the implementor
    ///   should handle this event in its TaskOptionsUI implementation.
    /// If for some reason an error occurs and the property value is not valid
    ///   (i.e. == null) the implementor can fall back to its own determination of
    ///   which tab to show.
    /// </remarks>
    public Task CallingOptionDlgTask
    {
      get { return (_CallingOptionDlgTask); }
    }

    /// <summary>
    /// VLPDisableOnline == Vista Logo Program setting to disable online content
    /// </summary>
    /// <remarks>
    /// This member variable is used to override settings found in the Settings
    ///   XML files.  Because Vista logo requires that certain features be disabled
    ///   by default and have the setting locked, these settings have to be done
    ///   programatically.  Setting the override prevents the Settings code from
    ///   enabling these features when settings are loaded.
    /// </remarks>
    public bool VLPDisableOnline
    {
      get { return (_VLPDisableOnline); }
      set { _VLPDisableOnline = value; }
    }

    /// <summary>
    /// Enable or disable animations setting (setter will fire OnEnableAnimations affect UI)
    /// </summary>
    public bool EnableAnimations
    {
      get { return (_EnableAnimations); }
      set 
      { 
        _EnableAnimations = value;
        if (OnEnableAnimations != null)
        {
          OnEnableAnimations(_EnableAnimations);
        }
      }
    }

    /// <summary>
    /// Enable or disable touch points setting (setter will fire OnEnableTouchPoints affect UI)
    /// </summary>
    public bool EnableTouchPoints
    {
      get { return (_EnableTouchPoints); }
      set
      {
        // VLPDisableOnline forces this to false whatever value is assigned, so the override must
        // be set before settings are applied. Listeners are notified with the stored value, not
        // the requested one.
        _EnableTouchPoints = (VLPDisableOnline == true) ? false : value;
        if (OnEnableTouchPoints != null)
        {
          OnEnableTouchPoints(_EnableTouchPoints);
        }
      }
    }

    /// <summary>
    /// Enable or disable online categorysettings (setter will fire OnEnableOnlineCategory affect UI)
    /// </summary>
    public bool EnableOnlineCategory
    {
      get { return (_EnableOnlineCategory); }
      set
      {
        // Same override as touch points: while VLPDisableOnline is true, the online category can
        // only be turned off.
        _EnableOnlineCategory = (VLPDisableOnline == true) ? false : value; ;
        if (OnEnableOnlineCategory != null)
        {
          OnEnableOnlineCategory(_EnableOnlineCategory);
        }
      }
    }

    /// <summary>
    /// PluginMgr.CategoryList
    /// </summary>
    /// <remarks>
    /// A single master CategoryList using List<Category>
    /// </remarks>
    public Categories CategoryList
    {
      get { return (_CategoryList); }
    }

    /// <summary>
    /// PluginMgr.CategoryListView
    /// </summary>
    /// <remarks>
    /// Use this object if binding currentselections in UI
    /// </remarks>
    public CollectionView CategoryListView
    {
      get { return (_CategoryListView); }
    }

		/// <summary>
		/// PluginMgr.TaskList
		/// </summary>
		/// <remarks>
		/// A single master TaskList using List<Task>
		/// </remarks>
		public Tasks TaskList
    {
      get { return (_TaskList); }
    }

		/// <summary>
		/// PluginMgr.OptionTaskList
		/// </summary>
		/// <remarks>
		/// Option tasks are taskItems that are on the OptionsUI
		///   instead of the TaskArea.  They are typically derived
		///   from OptionTask.
		/// </remarks>
		public Tasks OptionTaskList
    {
      get { return (_OptionTaskList); }
    }

    /// <summary>
    /// PluginMgr.ServiceList
    /// </summary>
    /// <remarks>
    /// Returns a list(abstract list) of all available services found in dll search
    /// </remarks>
    public Services ServiceList
    {
      get { return (_ServiceList); }
    }
    
    /// <summary>
    /// PluginMgr.PluginList
    /// </summary>
    /// <remarks>
    /// A single master PluginList using List<Plugin>
    /// </remarks>
    public List<Plugin> PluginList
    {
      get { return (_PluginList); }
    }

    /// <summary>
    /// PluginMgr.ActiveTaskUIList
    /// </summary>
    /// <remarks>
    /// List of TaskUI items that are being displayed in taskarea
    /// </remarks>
    public TaskUIs ActiveTaskUIList
    {
      get { return (_ActiveTaskUIList); }
    }
    /// <summary>
    /// PluginMgr.ActiveOptionTaskUIList
    /// </summary>
    /// <remarks>
    /// List of TaskUI items that are being displayed for option tasks
    /// </remarks>
    public TaskUIs ActiveOptionTaskUIList
    {
      get { return (_ActiveOptionUIList); }
    }

    /// <summary>
    /// PluginMgr.GuidePageTaskUIList
    /// </summary>
    /// <remarks>
    /// List of TaskUI items that are being displayed for GuidePage tasks
    /// </remarks>
    public TaskUIs GuidePageTaskUIList
    {
      get { return (_GuidePageUIList); }
    }

    /// <summary>
    /// PluginMgr.FileAssociations
    /// </summary>
    /// <remarks>
    /// The file extensions that are associated with launcher tasks
    /// </remarks>
    public FileAssociations FileAssociations
    {
      get { return (_FileAssociations); }
    }

    /// <summary>
    /// PluginMgr.Current
    /// </summary>
    /// <remarks>
    /// The singleton reference
    /// </remarks>
    public static PluginMgr Current
    {
      get
      {
        if (_PluginMgr == null)
        {
          // The manager is looked up in the application resources under PluginMgrKey rather than
          // constructed here. If no instance is registered there, this stays null and the lookup
          // is tried again on the next call.
          _PluginMgr = Application.Current.Resources[PluginMgrKey] as PluginMgr;
        }
        return (_PluginMgr);
      }
    }

    /// <summary>
    /// Returns the current ui culture
    /// </summary>
    public string Language
    {
      get
      {
        return (Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName);
      }
    }

    /// <summary>
    /// Provides indexed access to a given plugins read-only settings dialog
    /// </summary>
    public SortedDictionary<string, IReadOnlySettings> ReadOnlySettings
    {
      get { return (_ReadOnlySettings); }
    }

    /// <summary>
    /// Selects a ContentTask item as the current item, showing its UI.
    /// </summary>
    /// <param name="taskItem">The task item to select</param>
    public TaskUI SelectTask(Task taskItem)
    {
      return (SelectTask(taskItem, null));
    }

    /// <summary>
    /// Selects a ContentTask item as the current item, showing its UI.
    /// </summary>
    /// <param name="taskItem">The task item to select</param>
    /// <param name="parameter">Extra data for Task to use.</param>
    public TaskUI SelectTask(Task taskItem, Object parameter)
    {
      TaskUI returnEntry = null;
      // A null task is never routed unless a query handler is attached and returns true. When a
      // handler is attached, its answer replaces this default entirely.
      bool performRouting = (taskItem != null);

      // Optionally hook in a query event to see what the app wants to do.
      //
      // This is intentionally a two-phase event system, so that the caller
      // has a chance to stop the show before we do anything.
      if (OnQueryTaskSelect != null)
      {
        performRouting = OnQueryTaskSelect(taskItem);
      }

      if (performRouting == true)
      {
        // Delegate to embedded task processing
        if (taskItem is EmbeddedTask)
        {
          returnEntry = SelectEmbeddedTask(taskItem as EmbeddedTask, parameter);
        }
        // Delegate to option task processing
        else if (taskItem is OptionTask)
        {
          returnEntry = SelectOptionTask(taskItem as OptionTask, parameter);
        }
        // Delegate to menu task processing
        else if (taskItem is MenuTask)
        {
          SelectMenuTask(taskItem as MenuTask, parameter);
        }
        // Delegate to guide page task processing
        else if (taskItem is GuidePageTask)
        {
          returnEntry = SelectGuidePageTask(taskItem as GuidePageTask, parameter);
        }
        else if (taskItem is ContentTask)
        {
          returnEntry = SelectContentTask(taskItem as ContentTask, parameter);
        }
				else if (taskItem is LauncherTask && OnLauncherTaskSelected != null)
				{
					OnLauncherTaskSelected(taskItem as LauncherTask);
				}

        // Run statistics are updated for every routed task, including menu and launcher tasks and
        // tasks whose UI could not be created.
        taskItem.LastRunTime = DateTime.Now;
        taskItem.RunCount++;
      }

      return (returnEntry);
    }


    /// <summary>
    /// TaskUIPropertyChangedHandler
    /// </summary>
    /// <param name="sender">Object sending event</param>
    /// <param name="e">Change event argument</param>
    /// <remarks>
    /// This is used to hook into the propertychanged event of TaskUI
    ///   which is inherited by all its descendents.  When NeedsAttention is
    ///   changed (i.e. from JustUpdated to Attention) this handler will
    ///   call the BASE.OnTaskNeedsAttention to notify that the frame UI should
    ///   start the 'attention' animation.
    /// </remarks>
    protected virtual void TaskUIPropertyChangedHandler(Object sender, PropertyChangedEventArgs e)
    {
      // Only the NeedsAttention and TaskCursor property names are forwarded; the string comparison
      // is exact, so a renamed property stops being forwarded.
      TaskUI taskTemp = sender as TaskUI;


      if (e.PropertyName == "NeedsAttention")
      {
        if (OnTaskNeedsAttention != null)
        {
          OnTaskNeedsAttention(taskTemp, taskTemp.NeedsAttention);
        }
      }
      else if (e.PropertyName == "TaskCursor")
      {
        if (OnTaskAreaCursorChange != null)
        {
          OnTaskAreaCursorChange(taskTemp);
        }
      }
    }

    /// <summary>
    /// UnselectTask
    /// </summary>
    /// <param name="task"> TaskUI that needs to be removed</param>
    /// <return>Task removed</return>
    public bool UnselectTask(TaskUI taskUIItem)
    {
      bool foundTask = false;

      // Only UIs in the task-area list are handled; option and guide page UIs are not in this list
      // and return false.
      if (_ActiveTaskUIList.Contains(taskUIItem))
      {
        // Unhook this handler from the TaskUI we are unselecting
        // so we don't keep on handling this event.
        taskUIItem.PropertyChanged -= new PropertyChangedEventHandler(TaskUIPropertyChangedHandler);
        // Remove the taskUI from our ActiveTaskList
        _ActiveTaskUIList.Remove(taskUIItem);
        foundTask = true;
      }

      return (foundTask);
    }

    /// <summary>
    /// StartupServices(StartupKind)
    /// </summary>
    /// <param name="startKind">StartupKind to use when considering which
    ///   services to start</param>
    /// <remarks>
    /// Call .Start() for all services matching given StartupKind
    /// </remarks>
    public void StartupServices(StartupKind startKind)
    {
      // Only services whose StartupKind equals startKind are started. The started event is raised
      // even when no service matched.
      foreach (Service service in ServiceList)
      {
        if (service.StartupKind == startKind)
        {
          service.Start();
        }
      }
      if (OnServicesStarted != null)
      {
        OnServicesStarted(startKind);
      }
    }

    /// <summary>
    /// StartupService(string, StartupKind)
    /// </summary>
    /// <param name="serviceKey">Service Key</param>
    /// <param name="startKind">StartupKind to use when considering which
    ///   services to start</param>
    /// <remarks>
    /// Call .Start() for the service with the given key
    /// </remarks>
    public void StartupService(string serviceKey, StartupKind startKind)
    {
      // Only the first service with a matching key is started, and startKind does not filter it.
      // The event is still raised with startKind when the key is not found.
      foreach (Service service in ServiceList)
      {
        if (service.Key == serviceKey)
        {
          service.Start();
          break;
        }
      }
      if (OnServicesStarted != null)
      {
        OnServicesStarted(startKind);
      }
    }

    /// <summary>
    /// StopServices()
    /// </summary>
    /// <remarks>
    /// Call .Stop() for all services
    /// </remarks>
    public void StopServices()
    {
      foreach (Service service in ServiceList)
      {
        // Services that were never started are not stopped. The stopped event is raised after the
        // loop regardless.
        if (service.IsStarted)
        {
					UTrace.TraceOut.Info("Stopping service {0}", service.ClassName);
          service.Stop();
        }
      }
      if (OnServicesStopped != null)
      {
        OnServicesStopped();
      }
    }

    /// <summary>
    /// SaveSettings()
    /// </summary>
    /// <remarks>
    /// Request all the ISettingsProvider implementors save settings.
    /// </remarks>
    public void SaveSettings()
    {
      ISettingsCallback sc;
      // Option UIs get their OnSave callback before the plugin settings are saved below, so values
      // pushed from the UI are included in the Save call. A failure is logged and the loop moves
      // on to the next item.
      foreach (TaskUI task in _ActiveOptionUIList)
      {
        sc = task as ISettingsCallback;
        if (sc != null)
        {
          try
          {
            UTrace.TraceOut.Info("Saving settings for {0}", task.TaskInfo.DisplayName);
            sc.OnSave();
          }
          catch(Exception e)
          {
            UTrace.TraceOut.Error(e);
          }
        }
      }
      ISettingsProvider isc;
      foreach (Plugin plugin in PluginList)
      {
        isc = plugin as ISettingsProvider;
        if (isc != null)
        {
          try
          {
            // Each plugin's settings are saved independently; one failing save does not stop the
            // rest.
            isc.Settings.Save();
          }
          catch(Exception e)
          {
            UTrace.TraceOut.Error(e);
          }
        }
      }
    }

    /// <summary>
    /// Called to notify that it is time to reload default settings
    /// </summary>
    public void ReloadSettings()
    {
      ISettingsProvider isc;
      foreach (Plugin plugin in PluginList)
      {
        isc = plugin as ISettingsProvider;
        if (isc != null)
        {
          try
          {
            // Reload failures are ignored without logging, so one plugin's failure does not stop
            // the others from reloading.
            isc.Settings.Reload();
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    /// Called to notify that the Loader->Preferences page should reload settings default values
    /// </summary>
    public void RestoreDefaultSettings()
    {
      ISettingsCallback sc;
      foreach (TaskUI task in _ActiveOptionUIList)
      {
        sc = task as ISettingsCallback;
        if (sc != null)
        {
          try
          {
            sc.OnRestoreDefaults();
          }
          catch (Exception e)
          {
            UTrace.TraceOut.Error(e);
          }
        }
      }
    }

    /// <summary>
    /// Attempts to restore the given settings values to their default values
    /// </summary>
    /// <param name="settings">The settings instance to restore</param>
    public void RestoreDefaultSettings(ApplicationSettingsBase settings)
    {
      try
      {
        Type st = settings.GetType();
        if (st != null)
        {
          foreach (SettingsProperty sp in settings.Properties)
          {
            // Each default value is parsed from its string form with the type's converter and
            // written through the public property of the same name. Properties without a matching
            // public property are skipped. The first failure stops the loop, so later properties
            // keep their current values.
            TypeConverter sc = TypeDescriptor.GetConverter(sp.PropertyType);
            PropertyInfo si = st.GetProperty(sp.Name);

            if (si != null)
            {
              if (sp.DefaultValue == null)
              {
                si.SetValue(settings, null, null);
              }
              else
              {
                // The default is cast to string, so a non-string default value lands in the catch
                // block and is only logged.
                si.SetValue(settings, sc.ConvertFromString((string)sp.DefaultValue), null);
              }
            }
          }
        }
      }
      catch
      {
        UTrace.TraceOut.Error("Failed to restore default settings for : {0}", settings.ToString());
      }
    }

		/// <summary>
		/// Gets or sets the plugin directory
		/// </summary>
		public string PluginDirectory
		{
			get { return (_PluginDirectory); }
			set { _PluginDirectory = value; }
		}

		/// <summary>
		/// Find plugins in given search path
		/// </summary>
		public void FindPlugins()
		{
			FindPlugins(false, false);
		}

    /// <summary>
    /// The cache is usable only when both files exist, the success tag was written, the set of
    /// plugin names equals the set of DLL names in the directory, and every DLL's file version
    /// matches the stored version. For example, a directory with A.dll and B.dll matches a cache
    /// listing A and B; adding C.dll or updating B.dll invalidates it.
    /// </summary>
    private bool ValidatePluginInfoFile(string pluginsInfoFile, string iconsInfoFile)
    {
      bool bIsValid = true;
      // check whether plugin information files exist
      if (!File.Exists(pluginsInfoFile) || !File.Exists(iconsInfoFile))
      {
        bIsValid = false;
      }
      else
      {
        _PluginInfor = new PluginInformation();
        if (!_PluginInfor.IsSuccessWriteInfoFile())
        {
          bIsValid = false;
        }
        else
        {
          // check whether new plugin files are added or old plugin files are deleted
          List<string> pluginsInPluginDirectory = GetPluginFilesInPluginDirectory();
          List<string> pluginsInInformationFile = new List<string>();
          List<string> pluginNamesInfo = _PluginInfor.GetPluginNames();
          foreach (string pluginFile in pluginsInPluginDirectory)
          {
            pluginsInInformationFile.Add(Path.GetFileNameWithoutExtension(pluginFile));
          }

          // The count check plus the one-way Contains check together prove the two name sets are
          // equal, assuming the names are unique.
          if (pluginNamesInfo.Count != pluginsInInformationFile.Count)
          {
            bIsValid = false;
          }
          else
          {
            foreach (string name in pluginNamesInfo)
            {
              if (!pluginsInInformationFile.Contains(name))
              {
                bIsValid = false;
                break;
              }
            }
          }

          // check whether plugin files are updated
          if (bIsValid)
          {
            string pluginName = string.Empty;
            string pluginVer = string.Empty;
            foreach (string pluginFile in pluginsInPluginDirectory)
            {
              pluginName = Path.GetFileNameWithoutExtension(pluginFile);
              pluginVer = _PluginInfor.GetPluginVersion(pluginName);
              FileVersionInfo info = FileVersionInfo.GetVersionInfo(pluginFile);
              // Versions are compared case-insensitively after trimming the file's version string.
              // The first mismatch invalidates the whole cache.
              if (string.Compare((info.FileVersion ?? string.Empty).Trim(), pluginVer, true) != 0)
              {
                bIsValid = false;
                break;
              }
            }// end foreach (string pluginFile in pluginsInPluginDirectory)
          }// end if (bIsValid)
        }// end else
      }

      return bIsValid;
    }

    /// <summary>
    /// Exclude the backup and file version control dll files
    /// </summary>
    /// <returns>all plugin files</returns>
    private List<string> GetPluginFilesInPluginDirectory()
    {
      List<string> pluginFiles = new List<string>();
      if (Directory.Exists(PluginDirectory))
      {
        // Only the top directory is scanned; DLLs in subfolders are never treated as plugins.
        string[] dllInPluginDirectory = Directory.GetFiles(PluginDirectory, "*.dll", System.IO.SearchOption.TopDirectoryOnly);

        // Dlls in the plugin directory that are not plugins
        List<string> ExcludedDllFileNames = new List<string>();
        ExcludedDllFileNames.Add("AP_WMADRM.dll");

        ExcludedDllFileNames.Add("RcEngine4.NET.dll");

        // v4 disc recorder disc gallery.  It has resources that we don't want to load.
        ExcludedDllFileNames.Add("DiscGalleryEngine.dll");

        foreach (string dllPath in dllInPluginDirectory)
        {
          bool bExcluded = false;
          string filename = Path.GetFileName(dllPath);
          // The Interop. prefix and Resources.dll suffix are matched case-insensitively, but the
          // Res.dll suffix is matched case-sensitively.
          if (filename.StartsWith("Interop.", true, null) ||
              filename.EndsWith("Res.dll", false, null) ||
              filename.EndsWith("Resources.dll", true, null))
          {
            bExcluded = true;
          }

          if (!bExcluded)
          {
            foreach (string name in ExcludedDllFileNames)
            {
              if (string.Compare(filename, name, true) == 0)
              {
                bExcluded = true;
                break;
              }
            }
          }

          if (bExcluded == false)
          {
            string extName = Path.GetExtension(dllPath);
            // This ordinal, case-sensitive check accepts only the lowercase ".dll" extension, even
            // though the file search pattern matched case-insensitively.
            if (string.Compare(extName, ".dll") == 0)
            {
              pluginFiles.Add(dllPath);
            }
          }
          else
          {
            UTrace.TraceOut.Info("Skipping dll in plugin directory (doesn't look like a plugin): {0}", filename);
          }
        }
      }

      return pluginFiles;
    }

    /// <summary>
    /// Find plugins in given search path
    /// </summary>
    public void FindPlugins(bool needPluginInforFiles, bool isFirstLaunch)
    {
      string pluginsInfoFile = Path.Combine(PluginInformation.RCFolderPathInAppData, PluginInformation.PluginsInforFileName);
      string iconsInfoFile = Path.Combine(PluginInformation.RCFolderPathInAppData, PluginInformation.IconsInforFileName);
      bool bIsSuccessLoad = false;

      // On first launch the cache is never read and the directory is always scanned. Otherwise the
      // cache is used only when it is requested and it validates.
      if (!isFirstLaunch)
      {
        if (needPluginInforFiles && ValidatePluginInfoFile(pluginsInfoFile, iconsInfoFile))
        {
          _PluginInfor = new PluginInformation();
          try
          {
            AddPluginFromInforFile();
            bIsSuccessLoad = true;
          }
          catch (Exception e)
          {
            UTrace.TraceOut.Error("Failed to load plugins from information files. Error information: {0}", e.Message);
            // A failed load from the cache clears the lists it may have partly filled, then falls
            // through to a full directory scan.
            TaskList.Clear();
            OptionTaskList.Clear();
            ServiceList.Clear();
            PluginList.Clear();
          }

          if (bIsSuccessLoad)
          {
            if (OnPluginsSearched != null)
            {
              OnPluginsSearched();
            }
            // The event is raised once here because this return skips the event at the end of the
            // method.
            return;
          }
        }
      }

      if (Directory.Exists(PluginDirectory))
      {
        List<string> pluginFiles = GetPluginFilesInPluginDirectory();

        Plugin currentPlugin = null;
        foreach (string pluginFile in pluginFiles)
        {
          if (needPluginInforFiles)
          {
            // The true argument is passed only when the cache is being rebuilt. The information
            // saved below comes from the plugins loaded in this loop.
            currentPlugin = Plugin.Load(pluginFile, true);
          }
          else
          {
            currentPlugin = Plugin.Load(pluginFile);
          }
          
          if (currentPlugin != null)
          {
            AddPlugin(currentPlugin, false);
          }
        }//end foreach (string pluginFile in pluginFiles)

        if (needPluginInforFiles)
        {
          // It must be put here because we save the plugins information in the AddPlugin() function
          UpdateFrequentTasks();

          // Create plugin information xml files.
          if (needPluginInforFiles)
          {
            // Old cache files are deleted before new ones are written. The success tag is written
            // last, so an interrupted write leaves no tag and the cache fails validation next
            // time.
            if (File.Exists(pluginsInfoFile))
            {
              File.Delete(pluginsInfoFile);
            }
            if (File.Exists(iconsInfoFile))
            {
              File.Delete(iconsInfoFile);
            }
            Plugin.SavePluginsInforIntoFiles();

            _PluginInfor = new PluginInformation();
            _PluginInfor.WriteInfoFilesSuccessTag();
          }
        }
      }// end if (Directory.Exists(PluginDirectory))

      if (OnPluginsSearched != null)
      {
        OnPluginsSearched();
      }
    }

    private void UpdateFrequentTasks()
    {
      FrequentTasksList frequentTaskList = new FrequentTasksList("DefaultFrequentTasks.xml");
      Task task;
      foreach (FrequentTask frequentTask in frequentTaskList.FrequentTasks)
      {
        // Entries with no key are skipped, and so is everything when no information dataset
        // exists.
        if (frequentTask == null || string.IsNullOrEmpty(frequentTask.Key) || Plugin.PluginsInforDataset == null)
        {
          continue;
        }

        task = TaskList[frequentTask.Key];
        if (task == null)
        {
          continue;
        }
        foreach(DataRow row in Plugin.PluginsInforDataset.TaskInfor.Rows)
        {
          if (row == null)
          {
            continue;
          }
          // Priorities are written to both the task and its cached row so the cache keeps them.
          // RunCount is set only on the task object, never in the row.
          if ((string)row["Key"] == frequentTask.Key)
          {
            if (frequentTask.FrequentTasksPrioritySet)
            {
              task.FrequentTasksPriority = frequentTask.FrequentTasksPriority;
              row["FrequentTasksPriority"] = (int)frequentTask.FrequentTasksPriority;
            }
            if (frequentTask.CategoryFeaturedTasksPrioritySet)
            {
              task.CategoryFeaturedTasksPriority = frequentTask.CategoryFeaturedTasksPriority;
              row["CategoryFeaturedTasksPriority"] = frequentTask.CategoryFeaturedTasksPriority;
            }
            if (frequentTask.RunCountSet)
            {
              task.RunCount = frequentTask.RunCount;
            }
            break;
          }
        }
      }// end foreach (FrequentTask frequentTask in frequentTaskList.FrequentTasks)
    }

    /// <summary>
    /// Gets or sets the plugin registry key path for plugin to write run time plugin info
    /// </summary>
    public string PluginRegistryKey
    {
      get { return (_PluginRegistryKey); }
      set { _PluginRegistryKey = value; }
    }

    /// <summary>
    /// Add plugin information from the plugin information files
    /// </summary>
    public void AddPluginFromInforFile()
    {
      Plugin plugin;
      PluginsInfor.PlugInInforDataTable pInforTable = _PluginInfor.GetPluginsInfor();
      PluginsInfor.TaskInforRow[] taskInforRows;
      PluginsInfor.ServiceInforRow[] serviceInforRows;
      string pluginKey = string.Empty;
      string taskKey = string.Empty;
      
      foreach (PluginsInfor.PlugInInforRow pInforRow in pInforTable.Rows)
			{
        // Plugins rebuilt from the cache are plain Plugin objects. Their tasks carry no loaded
        // assembly, except guide page tasks, which load theirs below.
        plugin = new Plugin();
        plugin.Build = pInforRow.Build;
        plugin.Copyright = pInforRow.CopyRight;
        plugin.DisplayName = pInforRow.DisplayName;
        plugin.Key = pInforRow.Key;
        plugin.Version = pInforRow.Version;
        pluginKey = pInforRow.Key;

        taskInforRows = _PluginInfor.GetTasksInfor(pluginKey);
        serviceInforRows = _PluginInfor.GetServicesInfor(pluginKey);

        foreach (PluginsInfor.TaskInforRow taskRow in taskInforRows)
        {
          taskKey = taskRow.Key;
          if (taskRow.TaskType == (int)PluginsInfor.TaskType.EmbeddedTask)
          {
            EmbeddedTask embeddedTask = new EmbeddedTask();
            PluginsInfor.ContentTaskInforRow contentTaskRow = _PluginInfor.GetContentTaskInfor(pluginKey, taskKey);
            PluginsInfor.EmbeddedTaskInforRow embeddedTaskRow = _PluginInfor.GetEmbeddedTaskInfor(pluginKey, taskKey);
            SetEmbeddedTaskProperties(ref embeddedTask, taskRow, contentTaskRow, embeddedTaskRow);
            plugin.TaskItems.Add(embeddedTask);
          }
          else if (taskRow.TaskType == (int)PluginsInfor.TaskType.OptionTask)
          {
            OptionTask optionTask = new OptionTask();
            PluginsInfor.ContentTaskInforRow contentTaskRow = _PluginInfor.GetContentTaskInfor(pluginKey, taskKey);
            PluginsInfor.OptionTaskInforRow optionTaskRow = _PluginInfor.GetOptionTaskInfo(pluginKey, taskKey);
            SetOptionTaskProperties(ref optionTask, taskRow, contentTaskRow, optionTaskRow);
            plugin.OptionItems.Add(optionTask);
          }
          else if (taskRow.TaskType == (int)PluginsInfor.TaskType.MenuTask)
          {
            MenuTask menuTask = new MenuTask();
            PluginsInfor.MenuTaskInforRow menuTaskRow = _PluginInfor.GetMenuTaskInfor(pluginKey, taskKey);
            SetMenuTaskProperties(ref menuTask, taskRow, menuTaskRow);
            plugin.TaskItems.Add(menuTask);
          }
          else if (taskRow.TaskType == (int)PluginsInfor.TaskType.GuidePageTask)
          {
            GuidePageTask guidePageTask = new GuidePageTask();
            PluginsInfor.ContentTaskInforRow contentTaskRow = _PluginInfor.GetContentTaskInfor(pluginKey, taskKey);
            PluginsInfor.GuidePageTaskInforRow guidePageTaskRow = _PluginInfor.GetGuidePageTaskInfor(pluginKey, taskKey);
            SetGuidePageTaskProperties(ref guidePageTask, taskRow, contentTaskRow, guidePageTaskRow);
            plugin.TaskItems.Add(guidePageTask);
          }
          else if (taskRow.TaskType == (int)PluginsInfor.TaskType.ContentTask)
          {
            ContentTask contentTask = new ContentTask();
            PluginsInfor.ContentTaskInforRow contentTaskRow = _PluginInfor.GetContentTaskInfor(pluginKey, taskKey);
            SetContentTaskProperties(ref contentTask, taskRow, contentTaskRow);
            plugin.TaskItems.Add(contentTask);
          }
          else if (taskRow.TaskType == (int)PluginsInfor.TaskType.LauncherTask)
          {
            LauncherTask launcherTask = new LauncherTask();
            PluginsInfor.LauncherTaskInforRow launcherTaskRow = _PluginInfor.GetLauncherTaskInfor(pluginKey, taskKey);
            SetLauncherTaskProperties(ref launcherTask, taskRow, launcherTaskRow);
            plugin.TaskItems.Add(launcherTask);
          }
        }// end foreach (DataRow taskRow in taskRows)

        foreach (PluginsInfor.ServiceInforRow serviceInforRow in serviceInforRows)
        {
          Service service = new Service();
          service.ClassAssemblyLocation = serviceInforRow.ClassAssemblyLocation;
          service.ClassName = serviceInforRow.ClassName;
          service.Key = serviceInforRow.Key;
          // StartupKind is stored as an integer and cast back; the stored value must match the
          // enum numbering.
          service.StartupKind = (StartupKind)serviceInforRow.StartupKind;
          plugin.ServiceItems.Add(service);
        }

        AddPlugin(plugin, true);
      }// end foreach (DataRow pInforRow in pInforTable.Rows)
    }

    private void AddFileAssociationsIntoTask(Task task, string pluginKey, string taskKey)
    {
      PluginsInfor.FileAssociationRow[] fileAssociationRows = _PluginInfor.GetFileAssociationsInfor(pluginKey, taskKey);
      if (fileAssociationRows != null)
      {
        FileAssociation fileAssociation = null;
        foreach (PluginsInfor.FileAssociationRow fileAssociationRow in fileAssociationRows)
        {
          // Priority is stored as an integer and cast to uint. The task key is taken from the
          // row's lookup key, and AddPlugin later overwrites it with the task's own key.
          fileAssociation = new FileAssociation(fileAssociationRow.Extension, taskKey, (uint)fileAssociationRow.Priority);
          task.FileAssociationList.Add(fileAssociation);
        }
      }
    }

    private void SetContentTaskProperties(ref ContentTask contentTask, PluginsInfor.TaskInforRow taskInforRow, PluginsInfor.ContentTaskInforRow contentTaskInforRow)
    {
      if (taskInforRow != null)
      {
        contentTask.CategoryKey = taskInforRow.CategoryKey;
        contentTask.CategoryFeaturedTasksPriority = taskInforRow.CategoryFeaturedTasksPriority;
        contentTask.Description = taskInforRow.Description;
        contentTask.DisplayName = taskInforRow.DisplayName;
        contentTask.FrequentTasksPriority = (uint)taskInforRow.FrequentTasksPriority;
        AddFileAssociationsIntoTask(contentTask, taskInforRow.PluginKey, taskInforRow.Key);
        IconsInfor.TaskIconsInforRow iconRow = _PluginInfor.GetTaskInconInfor(taskInforRow.PluginKey, taskInforRow.Key);
        if (iconRow != null)
        {
          MemoryStream stream = new MemoryStream(iconRow.Icon);
          ImageBrush bitMap = new ImageBrush();
          ImageSourceConverter converter = new ImageSourceConverter();
          bitMap.ImageSource = (ImageSource)converter.ConvertFrom(stream);
          contentTask.Icon = bitMap;
        }
        contentTask.Key = taskInforRow.Key;
        contentTask.MenuDisplayName = taskInforRow.MenuDisplayName;
        contentTask.NeedsAttention = taskInforRow.NeedsAttention;
        contentTask.Priority = (uint)taskInforRow.Priority;
        contentTask.ShowInFrequentTasksList = taskInforRow.ShowInFrequentTasksList;
        contentTask.ShowInMenus = taskInforRow.ShowInMenus;
        contentTask.State = (Task.TaskState)taskInforRow.State;
        contentTask.SubCategoryKey = taskInforRow.SubCategoryKey;
        contentTask.TrialFeatureName = taskInforRow.TrialFeatureName;
      }

      if (contentTaskInforRow != null)
      {
        contentTask.ClassAssemblyLocation = contentTaskInforRow.ClassAssemblyLocation;
        contentTask.ClassName = contentTaskInforRow.ClassName;
        // A Uri is built only for a non-empty string; an empty ContentUri leaves the task's
        // default in place.
        if (contentTaskInforRow.ContentUri != string.Empty)
        {
          contentTask.ContentUri = new System.Uri(contentTaskInforRow.ContentUri);  
        }
        contentTask.ProjectSaveEnabled = contentTaskInforRow.ProjectSaveEnabled;
      }
    }

    private void SetOptionTaskProperties(ref OptionTask optionTask, PluginsInfor.TaskInforRow taskInforRow, PluginsInfor.ContentTaskInforRow contentTaskInforRow, PluginsInfor.OptionTaskInforRow optionTaskInforRow)
    {
      if (taskInforRow != null)
      {
        optionTask.CategoryKey = taskInforRow.CategoryKey;
        optionTask.CategoryFeaturedTasksPriority = taskInforRow.CategoryFeaturedTasksPriority;
        optionTask.Description = taskInforRow.Description;
        optionTask.DisplayName = taskInforRow.DisplayName;
        optionTask.FrequentTasksPriority = (uint)taskInforRow.FrequentTasksPriority;
        AddFileAssociationsIntoTask(optionTask, taskInforRow.PluginKey, taskInforRow.Key);
        IconsInfor.TaskIconsInforRow iconRow = _PluginInfor.GetTaskInconInfor(taskInforRow.PluginKey, taskInforRow.Key);
        if (iconRow != null)
        {
          MemoryStream stream = new MemoryStream(iconRow.Icon);
          ImageBrush bitMap = new ImageBrush();
          ImageSourceConverter converter = new ImageSourceConverter();
          bitMap.ImageSource = (ImageSource)converter.ConvertFrom(stream);
          optionTask.Icon = bitMap;
        }
        optionTask.Key = taskInforRow.Key;
        optionTask.MenuDisplayName = taskInforRow.MenuDisplayName;
        optionTask.NeedsAttention = taskInforRow.NeedsAttention;
        optionTask.Priority = (uint)taskInforRow.Priority;
        optionTask.ShowInFrequentTasksList = taskInforRow.ShowInFrequentTasksList;
        optionTask.ShowInMenus = taskInforRow.ShowInMenus;
        optionTask.State = (Task.TaskState)taskInforRow.State;
        optionTask.SubCategoryKey = taskInforRow.SubCategoryKey;
        optionTask.TrialFeatureName = taskInforRow.TrialFeatureName;
      }

      if (contentTaskInforRow != null)
      {
        optionTask.ClassAssemblyLocation = contentTaskInforRow.ClassAssemblyLocation;
        optionTask.ClassName = contentTaskInforRow.ClassName;
        if (contentTaskInforRow.ContentUri != string.Empty)
        {
          optionTask.ContentUri = new System.Uri(contentTaskInforRow.ContentUri);  
        }
        optionTask.ProjectSaveEnabled = contentTaskInforRow.ProjectSaveEnabled;
      }

      if (optionTaskInforRow != null && !string.IsNullOrEmpty(optionTaskInforRow.TaskKeys))
      {
        // Task keys are stored as one string separated by ';'; for example, "a;b" adds the two
        // keys "a" and "b".
        string[] keys = optionTaskInforRow.TaskKeys.Split(';');
        foreach (string key in keys)
        {
          optionTask.TaskKeys.Add(key);
        }
      }
    }

    private void SetEmbeddedTaskProperties(ref EmbeddedTask embeddedTask, PluginsInfor.TaskInforRow taskInforRow, PluginsInfor.ContentTaskInforRow contentTaskInforRow, PluginsInfor.EmbeddedTaskInforRow embeddedTaskInforRow)
    {
      if (taskInforRow != null)
      {
        embeddedTask.CategoryKey = taskInforRow.CategoryKey;
        embeddedTask.CategoryFeaturedTasksPriority = taskInforRow.CategoryFeaturedTasksPriority;
        embeddedTask.Description = taskInforRow.Description;
        embeddedTask.DisplayName = taskInforRow.DisplayName;
        embeddedTask.FrequentTasksPriority = (uint)taskInforRow.FrequentTasksPriority;
        AddFileAssociationsIntoTask(embeddedTask, taskInforRow.PluginKey, taskInforRow.Key);
        IconsInfor.TaskIconsInforRow iconRow = _PluginInfor.GetTaskInconInfor(taskInforRow.PluginKey, taskInforRow.Key);
        if (iconRow != null)
        {
          MemoryStream stream = new MemoryStream(iconRow.Icon);
          ImageBrush bitMap = new ImageBrush();
          ImageSourceConverter converter = new ImageSourceConverter();
          bitMap.ImageSource = (ImageSource)converter.ConvertFrom(stream);
          embeddedTask.Icon = bitMap;
        }
        embeddedTask.Key = taskInforRow.Key;
        embeddedTask.MenuDisplayName = taskInforRow.MenuDisplayName;
        embeddedTask.NeedsAttention = taskInforRow.NeedsAttention;
        embeddedTask.Priority = (uint)taskInforRow.Priority;
        embeddedTask.ShowInFrequentTasksList = taskInforRow.ShowInFrequentTasksList;
        embeddedTask.ShowInMenus = taskInforRow.ShowInMenus;
        embeddedTask.State = (Task.TaskState)taskInforRow.State;
        embeddedTask.SubCategoryKey = taskInforRow.SubCategoryKey;
        embeddedTask.TrialFeatureName = taskInforRow.TrialFeatureName;
      }

      if (contentTaskInforRow != null)
      {
        embeddedTask.ClassAssemblyLocation = contentTaskInforRow.ClassAssemblyLocation;
        embeddedTask.ClassName = contentTaskInforRow.ClassName;
        if (contentTaskInforRow.ContentUri != string.Empty)
        {
          embeddedTask.ContentUri = new System.Uri(contentTaskInforRow.ContentUri);  
        }
        embeddedTask.ProjectSaveEnabled = contentTaskInforRow.ProjectSaveEnabled;
      }

      if (embeddedTaskInforRow != null)
      {
        embeddedTask.AddToActiveList = embeddedTaskInforRow.AddToActiveList;
        embeddedTask.BusyText = embeddedTaskInforRow.BusyText;
        embeddedTask.CreateKind = (CreateKind)embeddedTaskInforRow.CreateKind;
        embeddedTask.LongName = embeddedTaskInforRow.LongName;
      }
    }

    private void SetMenuTaskProperties(ref MenuTask menuTask, PluginsInfor.TaskInforRow taskInforRow, PluginsInfor.MenuTaskInforRow menuTaskInforRow)
    {
      if (taskInforRow != null)
      {
        menuTask.CategoryKey = taskInforRow.CategoryKey;
        menuTask.CategoryFeaturedTasksPriority = taskInforRow.CategoryFeaturedTasksPriority;
        menuTask.Description = taskInforRow.Description;
        menuTask.DisplayName = taskInforRow.DisplayName;
        menuTask.FrequentTasksPriority = (uint)taskInforRow.FrequentTasksPriority;
        AddFileAssociationsIntoTask(menuTask, taskInforRow.PluginKey, taskInforRow.Key);
        IconsInfor.TaskIconsInforRow iconRow = _PluginInfor.GetTaskInconInfor(taskInforRow.PluginKey, taskInforRow.Key);
        if (iconRow != null)
        {
          MemoryStream stream = new MemoryStream(iconRow.Icon);
          ImageBrush bitMap = new ImageBrush();
          ImageSourceConverter converter = new ImageSourceConverter();
          bitMap.ImageSource = (ImageSource)converter.ConvertFrom(stream);
          menuTask.Icon = bitMap;
        }
        menuTask.Key = taskInforRow.Key;
        menuTask.MenuDisplayName = taskInforRow.MenuDisplayName;
        menuTask.NeedsAttention = taskInforRow.NeedsAttention;
        menuTask.Priority = (uint)taskInforRow.Priority;
        menuTask.ShowInFrequentTasksList = taskInforRow.ShowInFrequentTasksList;
        menuTask.ShowInMenus = taskInforRow.ShowInMenus;
        menuTask.State = (Task.TaskState)taskInforRow.State;
        menuTask.SubCategoryKey = taskInforRow.SubCategoryKey;
        menuTask.TrialFeatureName = taskInforRow.TrialFeatureName;
      }

      if (menuTaskInforRow != null)
      {
        menuTask.DisplayOptions = (MenuTask.DisplayOption)menuTaskInforRow.DisplayOptions;
      }
    }

    private void SetGuidePageTaskProperties(ref GuidePageTask guidePageTask, PluginsInfor.TaskInforRow taskInforRow, PluginsInfor.ContentTaskInforRow contentTaskInforRow, PluginsInfor.GuidePageTaskInforRow guidePageTaskInforRow)
    {
      if (taskInforRow != null)
      {
        guidePageTask.CategoryKey = taskInforRow.CategoryKey;
        guidePageTask.CategoryFeaturedTasksPriority = taskInforRow.CategoryFeaturedTasksPriority;
        guidePageTask.Description = taskInforRow.Description;
        guidePageTask.DisplayName = taskInforRow.DisplayName;
        guidePageTask.FrequentTasksPriority = (uint)taskInforRow.FrequentTasksPriority;
        AddFileAssociationsIntoTask(guidePageTask, taskInforRow.PluginKey, taskInforRow.Key);
        IconsInfor.TaskIconsInforRow iconRow = _PluginInfor.GetTaskInconInfor(taskInforRow.PluginKey, taskInforRow.Key);
        if (iconRow != null)
        {
          MemoryStream stream = new MemoryStream(iconRow.Icon);
          ImageBrush bitMap = new ImageBrush();
          ImageSourceConverter converter = new ImageSourceConverter();
          bitMap.ImageSource = (ImageSource)converter.ConvertFrom(stream);
          guidePageTask.Icon = bitMap;
        }
        guidePageTask.Key = taskInforRow.Key;
        guidePageTask.MenuDisplayName = taskInforRow.MenuDisplayName;
        guidePageTask.NeedsAttention = taskInforRow.NeedsAttention;
        guidePageTask.Priority = (uint)taskInforRow.Priority;
        guidePageTask.ShowInFrequentTasksList = taskInforRow.ShowInFrequentTasksList;
        guidePageTask.ShowInMenus = taskInforRow.ShowInMenus;
        guidePageTask.State = (Task.TaskState)taskInforRow.State;
        guidePageTask.SubCategoryKey = taskInforRow.SubCategoryKey;
        guidePageTask.TrialFeatureName = taskInforRow.TrialFeatureName;
      }

      if (contentTaskInforRow != null)
      {
        if (!string.IsNullOrEmpty(contentTaskInforRow.ClassAssemblyLocation))
        {
          string fullPath = Path.Combine(PluginDirectory, contentTaskInforRow.ClassAssemblyLocation);
          if (!File.Exists(fullPath))
          {
            // If the assembly is not found in the plugin directory, its parent directory is tried.
            // This depends on PluginDirectory containing a backslash.
            fullPath = Path.Combine(Current.PluginDirectory.Substring(0, PluginDirectory.LastIndexOf('\\')), contentTaskInforRow.ClassAssemblyLocation);
          }
          if (File.Exists(fullPath))
          {
            try
            {
              // Only guide page tasks get their assembly loaded from the cache. A load failure is
              // logged and leaves ClassAssembly unset while the rest of the properties are still
              // filled.
              guidePageTask.ClassAssembly = System.Reflection.Assembly.LoadFile(fullPath);
            }
            catch (Exception e)
            {
              UTrace.TraceOut.Error("Failed to load plugin: \"{0}\" (Exception generated follows)", fullPath);
              UTrace.TraceOut.Error(e);
              if (e.InnerException != null)
              {
                UTrace.TraceOut.Error(e.InnerException);
              }
            }
          }
        }
        guidePageTask.ClassAssemblyLocation = contentTaskInforRow.ClassAssemblyLocation;
        guidePageTask.ClassName = contentTaskInforRow.ClassName;
        if (contentTaskInforRow.ContentUri != string.Empty)
        {
          guidePageTask.ContentUri = new System.Uri(contentTaskInforRow.ContentUri);  
        }
        guidePageTask.ProjectSaveEnabled = contentTaskInforRow.ProjectSaveEnabled;
      }

      if (guidePageTaskInforRow != null)
      {
        // Values from the guide page row replace the description, display name and icon set from
        // the generic task row above.
        guidePageTask.Description = guidePageTaskInforRow.Description;
        guidePageTask.DisplayName = guidePageTaskInforRow.DisplayName;
        IconsInfor.GuidePageTaskIconsInforRow iconRow = _PluginInfor.GetGuidePageTaskInconInfor(guidePageTaskInforRow.PluginKey, guidePageTaskInforRow.Key);
        if (iconRow != null)
        {
          MemoryStream stream = new MemoryStream(iconRow.Icon);
          ImageBrush bitMap = new ImageBrush();
          ImageSourceConverter converter = new ImageSourceConverter();
          bitMap.ImageSource = (ImageSource)converter.ConvertFrom(stream);
          guidePageTask.Icon = bitMap;
        }
        guidePageTask.HelpFile = guidePageTaskInforRow.HelpFile;
        guidePageTask.HelpTopic = guidePageTaskInforRow.HelpTopic;
      }
    }

    private void SetLauncherTaskProperties(ref LauncherTask launcherTask, PluginsInfor.TaskInforRow taskInforRow, PluginsInfor.LauncherTaskInforRow launcherTaskInforRow)
    {
      if (taskInforRow != null)
      {
        launcherTask.CategoryKey = taskInforRow.CategoryKey;
        launcherTask.CategoryFeaturedTasksPriority = taskInforRow.CategoryFeaturedTasksPriority;
        launcherTask.Description = taskInforRow.Description;
        launcherTask.DisplayName = taskInforRow.DisplayName;
        launcherTask.FrequentTasksPriority = (uint)taskInforRow.FrequentTasksPriority;
        AddFileAssociationsIntoTask(launcherTask, taskInforRow.PluginKey, taskInforRow.Key);
        IconsInfor.TaskIconsInforRow iconRow = _PluginInfor.GetTaskInconInfor(taskInforRow.PluginKey, taskInforRow.Key);
        if (iconRow != null)
        {
          MemoryStream stream = new MemoryStream(iconRow.Icon);
          ImageBrush bitMap = new ImageBrush();
          ImageSourceConverter converter = new ImageSourceConverter();
          bitMap.ImageSource = (ImageSource)converter.ConvertFrom(stream);
          launcherTask.Icon = bitMap;
        }
        launcherTask.Key = taskInforRow.Key;
        launcherTask.MenuDisplayName = taskInforRow.MenuDisplayName;
        launcherTask.NeedsAttention = taskInforRow.NeedsAttention;
        launcherTask.Priority = (uint)taskInforRow.Priority;
        launcherTask.ShowInMenus = taskInforRow.ShowInMenus;
        launcherTask.ShowInFrequentTasksList = taskInforRow.ShowInFrequentTasksList;
        launcherTask.State = (Task.TaskState)taskInforRow.State;
        launcherTask.SubCategoryKey = taskInforRow.SubCategoryKey;
        launcherTask.TrialFeatureName = taskInforRow.TrialFeatureName;
      }

      if (launcherTaskInforRow != null)
      {
        launcherTask.CommandLineArguments = launcherTaskInforRow.CommandLineArguments;
        launcherTask.LaunchPath = launcherTaskInforRow.LaunchPath;
      }
    }

    /// <summary>
    /// Add plugin to plugin list, extract and add associated ui to tasklist, add associated task to options
    ///   loadinit accordingly
    /// </summary>
    /// <param name="newPlugin"></param>
    public void AddPlugin(Plugin newPlugin)
    {
      AddPlugin(newPlugin, false);
    }

    private void AddPlugin(Plugin newPlugin, bool isFromInformationFile)
		{
      if (OnPluginLoading != null)
      {
        OnPluginLoading(newPlugin.DisplayName);
      }

			// A missing plugin key rejects the whole plugin. A missing display name is only
			// logged.
			bool shouldSkip = false;
			UTrace.TraceOut.Info("Processing: Plugin ({0}) Key: {1}", newPlugin.ToString(), newPlugin.Key);
			if (string.IsNullOrEmpty(newPlugin.Key))
			{
        UTrace.TraceOut.Error("\tError: Key is missing");
				shouldSkip = true;
      }
			if (string.IsNullOrEmpty(newPlugin.DisplayName))
			{
				UTrace.TraceOut.Error("\tWarning: DisplayName is missing");
			}
			
			if(!shouldSkip)
			{
        foreach (Task taskToLoad in newPlugin.TaskItems)
        {
          UTrace.TraceOut.Info("\tProcessing: {0} \"{1}\" for category \"{2}\" Key: {3}", taskToLoad.GetType().Name, taskToLoad.DisplayName, taskToLoad.CategoryKey, taskToLoad.Key);
          taskToLoad._PluginKey = newPlugin.Key;
          
          // Each check sets the flag without returning, so every problem with a task is logged
          // before it is skipped.
          bool skipAdd = false;
          if (string.IsNullOrEmpty(taskToLoad.Key))
          {
            UTrace.TraceOut.Error("\t\tError: Key is missing");
            skipAdd = true;
          }
          if (string.IsNullOrEmpty(taskToLoad.CategoryKey))
          {
            UTrace.TraceOut.Error("\t\tError: CategoryKey is missing");
            skipAdd = true;
          }
          if (taskToLoad.Category == null)
          {
            UTrace.TraceOut.Error("\t\tError: Category with key \"{0}\" not found", taskToLoad.CategoryKey);
            skipAdd = true;
          }
          //GuidePageTask doesn't need subcategory. So we need to check it.
          if (!(taskToLoad is GuidePageTask))
          {
            if (string.IsNullOrEmpty(taskToLoad.SubCategoryKey))
            {
              UTrace.TraceOut.Error("\t\tError: SubCategoryKey is missing");
              skipAdd = true;
            }
            if (taskToLoad.SubCategory == null)
            {
              UTrace.TraceOut.Error("\t\tError: SubCategory with key \"{0}\" not found in Category with key \"{1}\"", taskToLoad.SubCategoryKey, taskToLoad.CategoryKey);
              skipAdd = true;
            }
          }
          //MenuTask doesn't need icon. So we need to check it.
          if (!(taskToLoad is MenuTask) && (taskToLoad.Icon == null))
          {
            UTrace.TraceOut.Error("\t\tError: Icon is missing");
            skipAdd = true;
          }
          if (string.IsNullOrEmpty(taskToLoad.DisplayName))
          {
            UTrace.TraceOut.Error("\t\tError: DisplayName is missing");
            skipAdd = true;
          }
          //MenuTask doesn't need description.
          //Some GuidePageTasks don't need description.
          if (!(taskToLoad is MenuTask) && !(taskToLoad is GuidePageTask) && string.IsNullOrEmpty (taskToLoad.Description))
          {
            UTrace.TraceOut.Error("\t\tError: Description is missing");
            skipAdd = true;
          }

          // Tasks loaded from the plugin DLL fall back to the plugin's own assembly. Tasks rebuilt
          // from the cache keep whatever assembly they were given.
          if (!isFromInformationFile)
          {
            ContentTask contentTask = taskToLoad as ContentTask;
            if (contentTask != null && contentTask.ClassAssembly == null)
            {
              contentTask.ClassAssembly = newPlugin.GetType().Assembly;
            }          
          }

          if (taskToLoad is LauncherTask)
          {
            LauncherTask launcherTask = taskToLoad as LauncherTask;
            // A launcher is added only when its LaunchPath names an App Paths entry whose target
            // file exists.
            if (string.IsNullOrEmpty(launcherTask.LaunchPath) || !IsLauncherTaskInstalled(launcherTask))
            {
              UTrace.TraceOut.Error("\t\tError: Launch path is empty or launcher is not installed");
              skipAdd = true;
            }
          }

					// A duplicate key in the same category is rejected. A duplicate key in a
					// different category is only warned about and is still added.
					var existingTask = TaskList[taskToLoad.Key];
					if (existingTask != null)
					{
						if (existingTask.CategoryKey == taskToLoad.CategoryKey)
						{
							if (existingTask.SubCategoryKey == taskToLoad.SubCategoryKey)
							{
								UTrace.TraceOut.Error("\t\tError: Task \"{0}\" with same key \"{1}\" already added to category \"{2}\" - \"{3}\"", 
															existingTask.DisplayName, existingTask.Key, existingTask.Category, existingTask.SubCategory);
							}
							else
							{
								UTrace.TraceOut.Error("\t\tError: Task \"{0}\" with same key \"{1}\" already added to category \"{2}\" - \"{3}\"", 
															existingTask.DisplayName, existingTask.Key, existingTask.Category, existingTask.SubCategory);
							}
							
							skipAdd = true;
						}
						else
						{
							UTrace.TraceOut.Error("\t\tWarning: Found task \"{0}\" with same key \"{1}\" in category \"{2}\"", existingTask.DisplayName, existingTask.Key, existingTask.Category);
						}
					}

          if (skipAdd)
					{
						UTrace.TraceOut.Error("\tSkipped: {0} \"{1}\"", taskToLoad.GetType().Name, taskToLoad.DisplayName);
						continue;
					}

					// Loading event
					if (OnTaskLoading != null)
					{
						OnTaskLoading(taskToLoad.DisplayName);
					}

          TaskList.Add(taskToLoad);

          // Assign the GuidePageTask to its Category if its priority is higher.
          if (taskToLoad is GuidePageTask)
          {
            // A category keeps its highest-priority guide page task; on equal priority the one
            // loaded first stays.
            if (taskToLoad.Category.GuidePageTask == null ||
                (taskToLoad.Category.GuidePageTask != null && taskToLoad.Category.GuidePageTask.Priority < taskToLoad.Priority))
            {
              taskToLoad.Category.GuidePageTask = taskToLoad as GuidePageTask;
              UTrace.TraceOut.Info("\tAssigned Guide Page Task \"{0}\" with key \"{1}\" to Category \"{2}\"", taskToLoad.DisplayName, taskToLoad.Key, taskToLoad.Category);
            }
            else
            {
              UTrace.TraceOut.Info("\tInsufficient priority to re-assign Guide Page Task \"{0}\" with key \"{1}\" for Category \"{2}\"", taskToLoad.DisplayName, taskToLoad.Key, taskToLoad.Category);
            }
          }

					UTrace.TraceOut.Info("\tAdded: {0} \"{1}\" to category \"{2}\" - \"{3}\"", taskToLoad.GetType().Name, taskToLoad.DisplayName, taskToLoad.Category, taskToLoad.SubCategory);
					UTrace.TraceOut.Info("\t\tPriority: 0x{0:X} FrequentTasksPriority: 0x{1:X} ShowInMenus: {2} IsLauncher: {3}", taskToLoad.Priority, taskToLoad.FrequentTasksPriority, taskToLoad.ShowInMenus, taskToLoad.IsLauncher);

					foreach (var fileAssoc in taskToLoad.FileAssociationList)
					{
						// Each association's task key is overwritten with the task's key before
						// registration. A rejected association is logged, and the task itself
						// stays added.
						fileAssoc.TaskKey = taskToLoad.Key;
						if (_FileAssociations.Add(fileAssoc))
						{
							UTrace.TraceOut.Info("\t\tAdded file association: \"{0}\" to task \"{1}\"", fileAssoc.Extension, taskToLoad.DisplayName);
						}
						else
						{
							UTrace.TraceOut.Info("Failed to add file association: \"{0}\" to task \"{1}\"", fileAssoc.Extension, taskToLoad.DisplayName);
						}
					}  
        }// end foreach (Task taskToLoad in newPlugin.TaskItems)

        // Option tasks skip the validation applied to normal tasks and are always added.
        foreach (OptionTask taskToLoad in newPlugin.OptionItems)
        {
					UTrace.TraceOut.Info("\tProcessing: {0} \"{1}\" Key: {2}", taskToLoad.GetType().Name, taskToLoad.DisplayName, taskToLoad.Key);
          taskToLoad._PluginKey = newPlugin.Key;

          if (!isFromInformationFile && taskToLoad.ClassAssembly == null)
          {
            taskToLoad.ClassAssembly = newPlugin.GetType().Assembly;
          }
					
					// Loading event
					if (OnTaskLoading != null)
					{
						OnTaskLoading(taskToLoad.DisplayName);
					}
          OptionTaskList.Add(taskToLoad);
          UTrace.TraceOut.Info("\tAdded: {0} \"{1}\"", taskToLoad.GetType().Name, taskToLoad.DisplayName);
        }

        foreach (Service serviceToLoad in newPlugin.ServiceItems)
        {
					UTrace.TraceOut.Info("\tProcessing: {0} \"{1}\" Key: {2}", serviceToLoad.GetType().Name, serviceToLoad.ClassName, serviceToLoad.Key);
          if (!isFromInformationFile && serviceToLoad.ClassAssembly == null)
          {
            serviceToLoad.ClassAssembly = newPlugin.GetType().Assembly;
          }

					// Loading event
					if (OnTaskLoading != null)
					{
						OnTaskLoading(serviceToLoad.ToString());
					}
          ServiceList.Add(serviceToLoad);
          UTrace.TraceOut.Info("\tAdded: {0} \"{1}\"", serviceToLoad.GetType().Name, serviceToLoad.ClassName);
        }

        _PluginList.Add(newPlugin);

        IReadOnlySettingsProvider isp = newPlugin as IReadOnlySettingsProvider;
        if (isp != null)
        {
          IReadOnlySettings rs = isp.ReadOnlySettings;
          if (rs != null)
          {
            try
            {
              // A duplicate key throws here. The plugin, its tasks and its services are already
              // registered, but the return skips the final "Added" log line.
              _ReadOnlySettings.Add(newPlugin.Key, rs);
            }
            catch (Exception e)
            {
              UTrace.TraceOut.Error(e);
              // The plugin itself stays added even if its read-only settings could not be
              //  registered.  This is application wide list, so we have a bug of some type
              //  if we got here.
              return;
            }
          }
        }

				UTrace.TraceOut.Info("Added: Plugin ({0})", newPlugin.ToString());
			}
			else
			{
				UTrace.TraceOut.Error("Skipped: Plugin ({0})", newPlugin.ToString());
			}
		}

    /// <summary>
    /// Return plugin key based on the task key. It needs the plugin information files.
    /// </summary>
    public string GetPluginKey(string taskKey)
    {
      string pluginKey = string.Empty;
      // The information object is created on demand so this works before any search has run. An
      // unknown task key yields an empty string.
      if (_PluginInfor == null)
      {
        _PluginInfor = new PluginInformation();
      }

      PluginsInfor.TaskInforRow taskInfor = _PluginInfor.GetTaskInfor(taskKey);
      if (taskInfor != null)
      {
        pluginKey = taskInfor.PluginKey;
      }

      return pluginKey;
    }

    /// <summary>
    /// Reload the specified plugin
    /// </summary>
    public bool ReloadPlugin(string reloadedPluginKey)
    {
      bool isReload = false;
      if (_PluginInfor == null)
      {
        _PluginInfor = new PluginInformation();
      }

			PluginsInfor.PlugInInforRow pInforRow = _PluginInfor.GetPluginInfor(reloadedPluginKey);
			if (pInforRow != null)
			{
        // The DLL path comes from the cached plugin name, so reloading works only for plugins
        // listed in the information files.
        string dllPath = Path.Combine(Current.PluginDirectory, pInforRow.Name + ".dll");
        if (!string.IsNullOrEmpty(dllPath) && File.Exists(dllPath))
        {
          Plugin plugin = Plugin.Load(dllPath);
          if (plugin != null)
          {
            string key;
            foreach (Task task in plugin.TaskItems)
            {
              key = task.Key;
              foreach (Task oldTask in Current.TaskList)
              {
                if (string.Compare(oldTask.Key, key, false) == 0)
                {
                  //Remove old one
                  try
                  {
                    // Write tracking is turned off before the old task is removed. Breaking right
                    // after Remove keeps the enumeration from continuing over the modified list.
                    oldTask.EnableWriteTrackingInfo = false;
                    Current.TaskList.Remove(oldTask);
                  }
                  catch (Exception e)
                  {
                    UTrace.TraceOut.Error(e);
                  }
                  
                  // The result is true only when at least one loaded task replaced an existing
                  // one. The plugin is removed and re-added either way.
                  isReload = true;
                  break;
                }
              }
            }

            foreach (Plugin oldPlugin in Current.PluginList)
            {
              if (string.Compare(oldPlugin.Key, reloadedPluginKey, false) == 0)
              {
                // The old plugin's option tasks go with it, so AddPlugin does not list them twice.
                foreach (OptionTask oldOption in oldPlugin.OptionItems)
                {
                  Current.OptionTaskList.Remove(oldOption);
                }
                Current.PluginList.Remove(oldPlugin);
                UTrace.TraceOut.Info("Remove: Plugin ({0})", oldPlugin.ToString());
                break;
              }
            }

            //Add new one
            Current.AddPlugin(plugin);
          }
        }
			}
      return (isReload);
    }

		/// <summary>
		/// Loads the assembly for the given class assembly location (and registers it in the _ReadOnlySettings if it has read-only settings)
		/// </summary>
		/// <param name="classAssemblyLocation">The plugin relative location of the assembly</param>
    /// <param name="serviceKey">The key of service</param>
		/// <returns>a reference to the plugin assembly</returns>
    public Assembly LoadServicePluginAssembly(string classAssemblyLocation, string serviceKey)
    {
			Assembly result = null;
			if (!string.IsNullOrEmpty(classAssemblyLocation))
			{
				string fullPath = Path.Combine(Current.PluginDirectory, classAssemblyLocation);
				if (!File.Exists(fullPath))
				{
					// The same parent-directory fallback as for guide page tasks; it depends on
					// PluginDirectory containing a backslash.
					fullPath = Path.Combine(Current.PluginDirectory.Substring(0, Current.PluginDirectory.LastIndexOf('\\')), classAssemblyLocation);
				}
				if (File.Exists(fullPath))
				{
					try
					{
            Assembly[] loadedAssemblys = AppDomain.CurrentDomain.GetAssemblies();
            // An assembly already loaded from the same path is reused rather than loaded again.
            // The comparison is an exact string match, and a Location that throws for one assembly
            // is logged and skipped.
            foreach(Assembly asm in loadedAssemblys)
            {
              try
              {
                if (asm.Location == fullPath)
                {
                  result = asm;
                  break;
                }
              }
              catch (Exception e)
              {
                UTrace.TraceOut.Error(e.Message);   
              }
            }
            if (result == null)
            {
              result = Assembly.LoadFile(fullPath);
            }

						//Now, register the read-only settings of the service's plugin if it has them.
						string serviceClassAssemblyPath = string.Empty;
            if (_PluginInfor == null)
            {
              _PluginInfor = new PluginInformation();
            }
            PluginsInfor.ServiceInforRow serviceRow = _PluginInfor.GetServicesInfoByKey(serviceKey);
            if (serviceRow != null)
            {
              serviceClassAssemblyPath = serviceRow.PluginKey;
              foreach (Plugin plugin in Current.PluginList)
							{
                if (plugin.Key == serviceClassAssemblyPath)
								{
									// Read-only settings are registered at most once per plugin
									// key; existing entries are left untouched.
									if (Current.ReadOnlySettings.ContainsKey(serviceClassAssemblyPath))
									{
										break;
									}

                  PluginsInfor.PlugInInforRow pInforRow = _PluginInfor.GetPluginInfor(serviceClassAssemblyPath);
                  if (pInforRow == null || string.IsNullOrEmpty(pInforRow.Name))
                  {
                    break;
                  }

                  if (pInforRow.HasReadOnlySettings == false)
                  {
                    break;
                  }
                  string dllPath = Path.Combine(Current.PluginDirectory, pInforRow.Name + ".dll");
                  if (!File.Exists(dllPath))
                  {
                    break;
                  }

                  // The plugin DLL is loaded again only to obtain its read-only settings provider.
                  IReadOnlySettingsProvider isp = Plugin.Load(dllPath) as IReadOnlySettingsProvider;
                  if (isp == null)
                  {
                    break;
                  }

                  IReadOnlySettings rs = isp.ReadOnlySettings;
                  if (rs == null)
                  {
                    break;
                  }

                  Current.ReadOnlySettings.Add(serviceClassAssemblyPath, rs);
                  break;                
								}
							}
            }            
					}
					catch (Exception e)
					{
            // Any failure is logged and returns whatever assembly was found before the failure,
            // which may be null.
            string errMsg = string.Empty;
            if (e.InnerException != null)
            {
              errMsg = string.Format("Failed to load services assembly file: \"{0}\" (Exception generated follows): {1}{2}", fullPath, e.Message, e.InnerException.Message);
            }
            else
            {
              errMsg = string.Format("Failed to load services assembly file: \"{0}\" (Exception generated follows): {1}", fullPath, e.Message);
            }
            UTrace.TraceOut.Error(errMsg);
					}
				}
			}
      else
      {
				UTrace.TraceOut.Error("No class assembly defined");
      }
			return (result);
		}

    /// <summary>
    /// LockUI
    /// </summary>
    /// <param name="lockUI"></param>
    public void LockUI(bool lockUI)
    {
      if (OnLockUI != null)
      {
        OnLockUI(lockUI);
      }
    }

    /// <summary>
    /// ShowMessageBox()
    /// </summary>
    /// <param name="taskUI">Task UI Instance making the call</param>
    /// <param name="messageText">Text</param>
    /// <param name="buttonStyle">Button Style</param>
    /// <param name="imageStyle">Image Style</param>
    /// <remarks>Doesn't control promptShowAgain</remarks>
    public MessageBoxResult ShowMessageBox(TaskUI taskUI, string messageText, MessageBoxButton buttonStyle, MessageBoxImage imageStyle)
    {
      bool dontShowAgain = false;
      return (ShowMessageBox(taskUI, messageText, buttonStyle, imageStyle, -1, false, out dontShowAgain));
    }

    /// <summary>
    /// ShowMessageBox()
    /// </summary>
    /// <param name="taskUI">Task UI Instance making the call</param>
    /// <param name="messageText">Text</param>
    /// <param name="buttonStyle">Button Style</param>
    /// <param name="imageStyle">Image Style</param>
    public MessageBoxResult ShowMessageBox(TaskUI taskUI, string messageText, MessageBoxButton buttonStyle, MessageBoxImage imageStyle, out bool dontShowAgain)
    {
      return (ShowMessageBox(taskUI, messageText, buttonStyle, imageStyle, -1, true, out dontShowAgain));
    }

    /// <summary>
    /// ShowMessageBox()
    /// </summary>
    /// <param name="taskUI">Task UI Instance making the call</param>
    /// <param name="messageText">Text</param>
    /// <param name="buttonStyle">Button Style</param>
    /// <param name="imageStyle">Image Style</param>
    /// <param name="focusedButtonIdx">Default focused button after message box is constructed.</param>
    /// <remarks>Doesn't control promptShowAgain</remarks>
    public MessageBoxResult ShowMessageBox(TaskUI taskUI, string messageText, MessageBoxButton buttonStyle, MessageBoxImage imageStyle, int focusedButtonIdx)
    {
      bool dontShowAgain = false;
      return (ShowMessageBox(taskUI, messageText, buttonStyle, imageStyle, focusedButtonIdx, false, out dontShowAgain));
    }

    /// <summary>
    /// ShowMessageBox()
    /// </summary>
    /// <param name="taskUI">Task UI Instance making the call</param>
    /// <param name="messageText">Text</param>
    /// <param name="buttonStyle">Button Style</param>
    /// <param name="imageStyle">Image Style</param>
    /// <param name="promptShowAgain">Determine whether to show a checkbox that allows dontShowAgain</param>
    /// <param name="dontShowAgain">Return value that is valid after call returns; false if no handler exists.</param>
    private MessageBoxResult ShowMessageBox(TaskUI taskUI, string messageText, MessageBoxButton buttonStyle, MessageBoxImage imageStyle, int focusedButtonIdx, bool promptShowAgain, out bool dontShowAgain)
    {
      MessageBoxResult result = MessageBoxResult.None;
      dontShowAgain = false;

      if (OnShowMsgBox != null)
      {
        // Without a handler the result is None and dontShowAgain is false. A focusedButtonIdx of
        // -1 is passed when the caller set no focus.
        result = OnShowMsgBox(taskUI, messageText, buttonStyle, imageStyle, focusedButtonIdx, promptShowAgain, out dontShowAgain);
      }

      return (result);
    }

    /// <summary>
    /// Raise ShowOptionsDlg
    /// </summary>
    /// <param name="callingTask"></param>
    public void ShowOptionsDlg(Task callingTask)
    {
      // The calling task is cleared first and recorded only when a handler exists, so
      // CallingOptionDlgTask is null whenever no dialog was raised.
      _CallingOptionDlgTask = null;

      if (OnShowOptionsDlg != null)
      {
        _CallingOptionDlgTask = callingTask;
        OnShowOptionsDlg(callingTask);
      }
    }

		/// <summary>
		/// Gets the the plugin by task key
		/// </summary>
		/// <param name="taskKey">The task key to search for</param>
		/// <returns>the corresponding plugin or null if it could not be found</returns>
    public Plugin GetPluginByTaskKey(string taskKey)
    {
			Plugin result = null;
      string pluginKey = string.Empty;
      // An unknown task key gives an empty plugin key. Added plugins never have an empty key, so
      // the result is then null.
      pluginKey = GetPluginKey(taskKey);
      foreach (Plugin plugin in PluginList)
      {
				if (pluginKey == plugin.Key)
        {
					result = plugin;
					break;
				}
			}
			return result;
		}

    #region Private methods

    /// <summary>
    /// Checking if the launcher task is installed.
    /// </summary>
    /// <param name="launcherTask"></param>
    /// <returns></returns>
    private bool IsLauncherTaskInstalled(LauncherTask launcherTask)
    {
      UTrace.TraceOut.Info("--Beginning Check if launchertask {0} is installed", launcherTask.DisplayName);
      bool isInstalled = false;
      // The launch path is used as the App Paths subkey name, and the key's default value must
      // name an existing file.
      string keyName = string.Format(@"Software\Microsoft\Windows\CurrentVersion\App Paths\{0}", launcherTask.LaunchPath);
      RegistryKey regkey = Registry.LocalMachine.OpenSubKey(keyName);
      if (regkey != null)
      {
        string exePath = regkey.GetValue(string.Empty) as string;
        if (!string.IsNullOrEmpty(exePath))
        {
          UTrace.TraceOut.Info("{0} - Found launch path for \"{1}\": {2}", launcherTask.DisplayName, launcherTask.LaunchPath, exePath);
          isInstalled = File.Exists(exePath);
        }
        else
        {
          UTrace.TraceOut.Error("{0} - Launch path not found for \"{1}\"", launcherTask.DisplayName, launcherTask.LaunchPath);
        }
        regkey.Close();
      }
      else
      {
        UTrace.TraceOut.Error("{0} - Could not open reg key {1}", launcherTask.DisplayName, keyName);
      }
      UTrace.TraceOut.Info("--End Check if launchertask {0} is installed", launcherTask.DisplayName);
      return isInstalled;
    }

    /// <summary>
    /// Selects a embedded task item as the current item, showing its UI.
    /// </summary>
    /// <param name="embeddedItem">The embedded task item to select</param>
    /// <param name="parameter">Extra data for the Task to use</param>
    private TaskUI SelectEmbeddedTask(EmbeddedTask embeddedItem, Object parameter)
    {
      TaskUI returnEntry = null;

      // Only OnlyOnce tasks reuse an active UI; any other create kind builds a new UI on each
      // selection.
      if (embeddedItem.CreateKind == CreateKind.OnlyOnce)
      {
        // Ask if this embedded task is already in the ActiveTaskUIList
        // and if so, go ahead and select it instead of creating a new one
        returnEntry = _ActiveTaskUIList.Find(embeddedItem);
      }

      // If not, create it and add it to the ActiveTaskUIList
      if (returnEntry == null)
      {
        // Raise optional event to notify of new when about to create task UI
        if (OnEmbeddedTaskUIPreCreate != null)
        {
          OnEmbeddedTaskUIPreCreate(embeddedItem as EmbeddedTask);
        }
        
        try
        {
          // A creation failure is logged and treated as no UI; the post-create event is still
          // raised, with null.
          returnEntry = TaskUI.CreateUI(embeddedItem);
        }
        catch (Exception e)
        {
          UTrace.TraceOut.Error(e);
          returnEntry = null;
        }

        if (returnEntry != null)
        {
          returnEntry.PropertyChanged += new PropertyChangedEventHandler(TaskUIPropertyChangedHandler);

          _ActiveTaskUIList.Add(returnEntry);
        }

        // Raise optional event to notify of new UI after it is created
        if (OnEmbeddedTaskUIPostCreate != null)
        {
          OnEmbeddedTaskUIPostCreate(returnEntry);
        }
      }

      // If we didn't get a valid UISnapin, don't raise event
      // A valid UISnapin is just a good idea from a host standpoint
      // so it knows what it is running OR if it can talk some UI protocol
      // to the snapin it just retrieved, or could symbolically link
      // to the snapin for callbacks.  For now, we have the Loader Frame
      // talking directly to the snapin, its extant paradigm
      if (returnEntry != null)
      {
        // Raise TaskSelected event getter
        // and the event itself
        if (OnTaskSelected != null)
        {
          OnTaskSelected(returnEntry);
        }
      }

      return (returnEntry);
    }

    private TaskUI SelectOptionTask(OptionTask optionTask, Object parameter)
    {
      // Option UIs are created once and reused, and they are not hooked for property changes.
      TaskUI returnEntry = _ActiveOptionUIList.Find(optionTask);

      if (returnEntry == null)
      {
        returnEntry = TaskUI.CreateUI(optionTask);
        if (returnEntry != null)
        {
          _ActiveOptionUIList.Add(returnEntry);
        }
      }

      if (returnEntry != null)
      {
        if (OnOptionTaskSelected != null)
        {
          OnOptionTaskSelected(returnEntry);
        }
      }
      return (returnEntry);
    }

    /// <summary>
    /// SelectContentTask
    /// </summary>
    /// <param name="contentTask">A content Task object to execute</param>
    /// <param name="parameter">Extra data for Task to use.</param>
    /// <returns>The TaskUI constructed given the taskitem</returns>
    /// <remarks>
    /// This is different from SelectEmbeddedTask in that it doesn't handle
    ///   CreateKind choices and reuses an active UI for the task item if one exists.
    ///   We need this generalized-object select so that custom wrappers can
    ///   be created.
    /// </remarks>
    private TaskUI SelectContentTask(ContentTask contentTask, Object parameter)
    {
      TaskUI returnEntry = _ActiveTaskUIList.Find(contentTask);

      if (returnEntry == null)
      {
        returnEntry = TaskUI.CreateUI(contentTask);
        if (returnEntry != null)
        {
          returnEntry.PropertyChanged += new PropertyChangedEventHandler(TaskUIPropertyChangedHandler);

          _ActiveTaskUIList.Add(returnEntry);
        }
      }

      if (returnEntry != null)
      {
        if (OnTaskSelected != null)
        {
          OnTaskSelected(returnEntry);
        }
      }
      return (returnEntry);
    }

    private TaskUI SelectGuidePageTask(GuidePageTask guidePageTask, Object parameter)
    {
      TaskUI returnEntry = _GuidePageUIList.Find(guidePageTask);

      if (returnEntry == null)
      {
        returnEntry = TaskUI.CreateUI(guidePageTask);
        if (returnEntry != null)
        {
          returnEntry.PropertyChanged += new PropertyChangedEventHandler(TaskUIPropertyChangedHandler);

          _GuidePageUIList.Add(returnEntry);
        }
      }

      if (returnEntry != null)
      {
        if (OnGuidePageTaskSelected != null)
        {
          OnGuidePageTaskSelected(returnEntry);
        }
      }
      return (returnEntry);
    }

    private void SelectMenuTask(MenuTask menuTask, Object parameter)
    {
      if (menuTask != null)
      {
        // The menu task is initialised, executed and cleaned up in that order before listeners are
        // told. The event is raised even for a null task.
        menuTask.Initialize(parameter);
        menuTask.Execute();
        menuTask.Cleanup();
      }

      if (OnMenuTaskSelected != null)
      {
        OnMenuTaskSelected(menuTask);
      }
    }

    #endregion
  }
}
