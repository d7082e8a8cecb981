using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using System.Resources;
using System.Text;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using System.Security.Permissions;
using System.Security.Cryptography;

using Valletra.PluginFramework;
using Valletra.WPF.Utils;
using Valletra.WPF.Windows;
using Valletra.WPF.Windows.Interop;
using PelvaNia.Framework;
using PelvaNia.Framework.Utils;
using PelvaNia.Properties;
using PelvaNia.Utils;

namespace PelvaNia
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    #region Content Variables
    private const String _projectSavePathFolder = "Valletra Projects";
    private Int64 _LockCount = 0;
    private UInt32 _QueryCancelAutoPlayMsgID = 0;

    private CollectionViewSource _activeTasksView = null;
    private CollectionViewSource _GuidePageTasksView = null;
    private Boolean _isClosing = false;
    private Boolean _retryClose = false;
    private Int32 _waitingMsgBoxCount = 0;

    private Storyboard _bumpTransition = null;
    private TaskUI _bumpTransitionTaskUI = null;

    private UsabilityWriter _usabilityWriter = null;

    private IInputElement _previouslyFocused = null;
    private Boolean _mouseOverNWMenu = false;
    private Boolean _focusFileMenu = false;
    #endregion Content Variables

    #region Constructor
    public MainWindow()
    {
      try
      {
        // Install our custom window procedure for URL redirection generation
        ((RcPluginMgr)PluginMgr.Current).OnCreateRedirectURL += new RcPluginMgr.CreateRedirectURLDelegate(MainWindow_OnCreateRedirectURL);

        // cache our VLP results and update plugins that VLP not online
        PluginMgr.Current.VLPDisableOnline = RxCertificates.ForceOffline;

        // if either of the necessary VLP certs says we're not allowed to show online, or we're not online turn it off
        if (RxCertificates.ShowOnlineCategory == false
          || PluginMgr.Current.VLPDisableOnline)
        {
          Settings.Default.EnableOnlineCategory = false;
        }
        else
          LoadOnlineCategorySettingFromRegistry();

        Title = RxCertificates.ProductName;

        // set default window position
        SetWindowStartupLocation();

        InitializeComponent();

        // Runs after InitializeComponent, so the sizes here override any set in the markup.
        ResizeMainWindow();

        Valletra.PluginFramework.PluginMgr.Current.EnableAnimations = PelvaNia.Properties.Settings.Default.EnableAnimations;
        Valletra.PluginFramework.PluginMgr.Current.EnableOnlineCategory = PelvaNia.Properties.Settings.Default.EnableOnlineCategory;
        Valletra.PluginFramework.PluginMgr.Current.EnableTouchPoints = PelvaNia.Properties.Settings.Default.EnableTouchPoints;

        _bumpTransition = this.TryFindResource("_taskTransition") as Storyboard;
        if (_bumpTransition != null)
        {
          _bumpTransition.Completed += new EventHandler(_bumpTransition_Completed);
        }

        // Install our event handlers
        Valletra.PluginFramework.PluginMgr.Current.OnEnableAnimations += new Valletra.PluginFramework.PluginMgr.EnableAnimationsDelegate(Current_OnEnableAnimations);
        Valletra.PluginFramework.PluginMgr.Current.OnEnableOnlineCategory += new Valletra.PluginFramework.PluginMgr.EnableOnlineCategoryDelegate(Current_OnEnableOnlineCategory);
        Valletra.PluginFramework.PluginMgr.Current.OnTaskSelected += new Valletra.PluginFramework.PluginMgr.TaskSelectedDelegate(Current_OnTaskSelected);
        Valletra.PluginFramework.PluginMgr.Current.OnEmbeddedTaskUIPreCreate += new Valletra.PluginFramework.PluginMgr.EmbeddedTaskUIPreCreateDelegate(Current_OnEmbeddedTaskUIPreCreate);
        Valletra.PluginFramework.PluginMgr.Current.OnEmbeddedTaskUIPostCreate += new Valletra.PluginFramework.PluginMgr.EmbeddedTaskUIPostCreateDelegate(Current_OnEmbeddedTaskUIPostCreate);
        Valletra.PluginFramework.PluginMgr.Current.OnGuidePageTaskSelected += new Valletra.PluginFramework.PluginMgr.GuidePageTaskSelectedDelegate(Current_OnGuidePageTaskSelected);
        Valletra.PluginFramework.PluginMgr.Current.OnLauncherTaskSelected += new Valletra.PluginFramework.PluginMgr.LauncherTaskSelectedDelegate(Current_OnLauncherTaskSelected);
        Valletra.PluginFramework.PluginMgr.Current.OnTaskAreaCursorChange += new Valletra.PluginFramework.PluginMgr.TaskAreaCursorChangeDelegate(Current_OnTaskAreaCursorChange);
        Valletra.PluginFramework.PluginMgr.Current.OnLockUI += new Valletra.PluginFramework.PluginMgr.LockUIDelegate(Current_OnLockUI);
        Valletra.PluginFramework.PluginMgr.Current.OnShowMsgBox += new Valletra.PluginFramework.PluginMgr.ShowMsgBoxDelegate(Current_OnShowMsgBox);
        Valletra.PluginFramework.PluginMgr.Current.OnShowOptionsDlg += new Valletra.PluginFramework.PluginMgr.ShowOptionsDlgDelegate(Current_OnShowOptionsDlg);

        //
        // Add event handlers for this window (they fire before any child window)
        //
        this.PreviewKeyDown += new KeyEventHandler(MainWindow_PreviewKeyDown);
        this.KeyDown += new KeyEventHandler(MainWindow_KeyDown);
        this.PreviewKeyUp += new KeyEventHandler(MainWindow_PreviewKeyUp);
        this.KeyUp += new KeyEventHandler(MainWindow_KeyUp);
        this.SizeChanged += new SizeChangedEventHandler(MainWindow_SizeChanged);
        this._NWMenu.MouseEnter += new MouseEventHandler(_NWMenu_MouseEnter);
        this._NWMenu.MouseLeave += new MouseEventHandler(_NWMenu_MouseLeave);
        this._NWMenu.PreviewMouseDown += new MouseButtonEventHandler(_NWMenu_PreviewMouseDown);
        this.PreviewMouseDown += new MouseButtonEventHandler(MainWindow_PreviewMouseDown);

        _activeTasksView = (this.TryFindResource("RcrActiveTasksViewSource") as CollectionViewSource);
        _GuidePageTasksView = (this.TryFindResource("RcGuidePageTasksViewSource") as CollectionViewSource);

        // Register our custom Windows Message to support the QueryCancelAutoPlay for installer scenarios
        if (_QueryCancelAutoPlayMsgID == 0)
        {
          _QueryCancelAutoPlayMsgID = Win32.RegisterWindowMessage("QueryCancelAutoPlay");
        }

        this.SourceInitialized += new EventHandler(MainWindow_SourceInitialized);

        // hook up new style category selection to persisted settings
        Binding b = new Binding("StartupKey");
        b.Source = Settings.Default;
        b.Mode = BindingMode.OneWay;
        b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
        _CategoryList.SetBinding(CategoryList.DefaultCategoryKeyProperty, b);

        // validate that our online setting/value is consistent
        if (Valletra.PluginFramework.PluginMgr.Current.EnableOnlineCategory)
          Valletra.PluginFramework.PluginMgr.Current.CategoryList["Online"].DisplayLocation = DisplayLocation.Category;
        else
          Valletra.PluginFramework.PluginMgr.Current.CategoryList["Online"].DisplayLocation = DisplayLocation.Hidden;

        SetupEnableUEIP(true);
      }
      catch (Exception ex)
      {
        UTrace.TraceOut.Error(ex);
      }
    }
    #endregion Constructor

    void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      PelvaNia.Framework.Utils.Functions.MainWindowSizeChanged(ActualHeight, ActualWidth);
      // Assumes the task area's DataContext is a CollectionViewSource over TaskUIs. Only guide
      // pages are told about the new size.
      TaskUIs taskUIs = (TaskUIs)((CollectionViewSource)this._PluginArea.DataContext).Source;
      foreach (TaskUI taskUI in taskUIs)
      {
        if (taskUI is RcGuidePageTaskUI)
        {
          ((RcGuidePageTaskUI)taskUI).OnMainWindowSizeChanged(this.ActualHeight, this.ActualWidth);
        }
      }
    }

    /// <summary>
    /// Shrinks the window only on primary screens smaller than 1024x768. Each fraction is truncated
    /// to an int. Example: a 600-pixel-high screen gives (int)(600 * 0.720703125) = 432, and an
    /// 800-pixel-wide screen gives (int)(800 * 0.8) = 640. The minimum size is set too, so the user
    /// cannot shrink the window below that.
    /// </summary>
    private void ResizeMainWindow()
    {
      double heightScale = 0.720703125;
      double widthScale = 0.8; //80% of width
      
      //the dimention values are doubles that get truncated on conversion to ints

      //gets dimentions of primary display beacause the application will open in the main display
      System.Drawing.Rectangle screenRectangle = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

      //height of the primary display
      int screenHeight = screenRectangle.Height;

      //width of the primary display
      int screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;

      //if the display size is smaller than the default height, change the max height
      if (screenHeight < 768)
      {
        int max_height = (int)(screenHeight * heightScale);

        this.MinHeight = max_height;
        this.Height = max_height;
      }

      //if the display size is smaller than the default width, change the max width
      if (screenWidth < 1024)
      {
        int max_width = (int)(screenWidth * widthScale);

        this.MinWidth = max_width;
        this.Width = max_width;
      }



    }

    void UpdateAppTitle()
    {
      Title = RxCertificates.ProductName;
      TaskUI taskUI = GetCurrentTask();
      // The title shows the project file name only for tasks that can save projects and are not
      // blocked from saving. Example: "Product - trip.rox".
      if ((taskUI != null) &&
          (taskUI.TaskInfo != null) && 
          taskUI.TaskInfo.ProjectSaveEnabled &&
          !taskUI.UnableToSaveProject)
      {
        string projectFile = taskUI.ProjectFileName;
        if (!string.IsNullOrEmpty(projectFile))
        {
          Title = string.Format("{0} - {1}", Title, Path.GetFileName(projectFile));
        }
      }
    }

    private void SetWindowStartupLocation()
    {
      // use stored settings to determine window placement
      bool bHavePlacement = false;

      if (Settings.Default.WindowStartupSet)
      {
        Top = Settings.Default.WindowStartupTop;
        Left = Settings.Default.WindowStartupLeft;

        // set window position to coordinates
        WindowStartupLocation = WindowStartupLocation.Manual;
        bHavePlacement = true;
      }

      // initial window placement, if [WindowStartupLocation] was not set
      if (!bHavePlacement)
      {
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
      }
    }

    /// <summary>
    /// query the HKLM registry for whether to enable Online
    /// we don't want the user to edit this reg key, so its read-only and only used to set the initial default
    /// </summary>
    /// <returns>the registry value if the regkey is found, otherwise defaultValue</returns>
    internal static bool GetDefaultOnlineCategorySettingFromRegistry(bool defaultValue)
    {
      bool retval = defaultValue;
      try
      {
        RegistryKey Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Valletra\\ValletraCentral70\\Preference");
        UTrace.TraceOut.Info("checking HKLM EnableOnlineCategory value.");
        if (null != Key)
        {
          object obj = Key.GetValue("EnableOnlineCategory");
          if (obj != null && obj is Int32)
          {
            retval = (((Int32)obj) == 1) ? true : false;
            UTrace.TraceOut.Info(String.Format("Found HKLM EnableOnlineCategory value of {0}", retval));
          }
        }
      }
      catch (System.Exception ex)
      {
        UTrace.TraceOut.Error(ex);
      }
      return retval;
    }

    /// <summary>
    /// A value in the HKCU Preference key overrides the HKLM default. HKLM is read only when HKCU
    /// has no value at all. A non-Int32 HKCU value still blocks the HKLM lookup and leaves the
    /// current setting as it is. Any Int32 other than 1 means off.
    /// </summary>
    public static void LoadOnlineCategorySettingFromRegistry()
    {
      bool userOverride = Settings.Default.EnableOnlineCategory;
      try
      {
        // first check to see if we have a user setting stored in the Preferences key of HKCU
        // we create this RegKey to override the HKLM default value and persist
        object obj = null;
        RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Valletra\\ValletraCentral70\\Preference");
        if (null != Key)
        {
          obj = Key.GetValue("EnableOnlineCategory");
          if (obj != null && obj is Int32)
          {
            userOverride = (((Int32)obj) == 1) ? true : false;
            UTrace.TraceOut.Info(String.Format("Found HKCU EnableOnlineCategory value of {0}", userOverride));
          }
        }
        if(obj == null) // we dont have an override, so use the default
          userOverride = MainWindow.GetDefaultOnlineCategorySettingFromRegistry(userOverride);
      }
      catch (System.Exception ex)
      {
        UTrace.TraceOut.Error(ex);
      }
      // Settings are written only when the registry changes the value, so an unchanged setting
      // causes no save.
      if (userOverride != Settings.Default.EnableOnlineCategory)
      {
        UTrace.TraceOut.Info(String.Format("Overriding EnableOnlineCategory value with registry value of {0}", userOverride));
        Settings.Default.EnableOnlineCategory = userOverride;
        Settings.Default.Save();
      }
    }

    /// <summary>
    /// Setup a custom redirection for the incoming redirect parameter
    /// </summary>
    private string MainWindow_OnCreateRedirectURL(string redirectParam)
    {
      return PelvaNia.Utils.Functions.CreateRedirectURL(redirectParam);
    }

    /// <summary>
    /// Turning UEIP off deletes the usability file and drops the writer. Turning it on creates the
    /// writer once. An upload happens only when the caller asks for the check and the writer
    /// reports one is due.
    /// </summary>
    public void SetupEnableUEIP(Boolean checkUploadRequired)
    {
      if (Settings.Default.EnableUEIP)
      {
        if (null == _usabilityWriter)
        {
          UTrace.TraceOut.Info("UEIP Now Enabled");
          // create an _usabilityWriter just to list of one task selections
          _usabilityWriter = new UsabilityWriter();
        }
        
        // do a check in the this constructor to see if the file hasn't been uploaded disregarding
        // the throttle
        if (checkUploadRequired && null != _usabilityWriter && _usabilityWriter.IsUploadRequired())
        {
          _usabilityWriter.UploadFile();
        }
      }
      else if (_usabilityWriter != null)
      {
        UTrace.TraceOut.Info("UEIP Now Disabled");
        _usabilityWriter.RemoveFile();
        _usabilityWriter = null;
      }
    }

    #region Methods
    /// <summary>
    /// Only the first file decides what happens, yet every file is handed to the task. Nothing
    /// happens when the first file is missing or has no extension. The extension is lower-cased, so
    /// the match ignores case.
    /// </summary>
    public void HandleFiles(String[] files)
    {
      //
      // Launch the task this file is associated with
      //

      if (files.GetLength(0) > 0)
      {
        if (File.Exists(files[0]))
        {
          //
          // Check extension, look for project files first
          //
          String ext = Path.GetExtension(files[0]).ToLower();
          if (!String.IsNullOrEmpty(ext))
          {
            if ((ext == ".rox") || (ext == ".valletra"))
            {
              OpenProjectFile(files[0]);
            }
            else
            {
              // First use File Association to find the task associated with the file extension
              string taskKey = string.Empty;
              FileAssociation fa = PluginMgr.Current.FileAssociations.GetItem(ext);
              if ((fa != null) && !string.IsNullOrEmpty(fa.TaskKey))
              {
                taskKey = fa.TaskKey;
              }

              // Can we start that task?  Was an extension in a file association?
              Task task = PluginMgr.Current.TaskList[taskKey];
              if (task != null)
              {
                TaskUI taskUI = PluginMgr.Current.SelectTask(task);
                if (taskUI != null)
                {
                  // Handle the dropped files
                  taskUI.HandleFiles(files);
                }
              }
              else
              {
                // Otherwise navigate to the homepage
                _CategoryList.SelectCategory(PluginMgr.Current.CategoryList["Home"]);
              }
            }
          }
        }
      }
    }

    private void _NWMenu_MouseLeave(Object sender, MouseEventArgs e)
    {
      _mouseOverNWMenu = false;
    }

    private void _NWMenu_MouseEnter(Object sender, MouseEventArgs e)
    {
      _mouseOverNWMenu = true;
    }

    private void _NWMenu_PreviewMouseDown(Object sender, MouseButtonEventArgs e)
    {
      _focusFileMenu = true;
    }

    private void MainWindow_PreviewMouseDown(Object sender, MouseButtonEventArgs e)
    {
      // Clicks outside the menu record the focused element so it can be restored later. Clicks on
      // the menu do not overwrite it.
      if (_mouseOverNWMenu == false)
      {
        _previouslyFocused = Keyboard.FocusedElement;
      }
      _focusFileMenu = false;
    }

    private void MainWindow_PreviewKeyUp(Object sender, KeyEventArgs e)
    {
      UTrace.TraceOut.Info("--Entering MainWindow_PreviewKeyUp({0})", e.Key.ToString());

      // Is it handled? If it hasn't been use it
      if (e.Handled == false)
      {
        TaskUI taskUI = GetCurrentTask();
        if (taskUI != null)
        {
          //The current task is sent the key press event
          taskUI.RaiseEvent(e);
        }
      }
      UTrace.TraceOut.Info("--Leaving MainWindow_PreviewKeyUp({0})", e.Key.ToString());
    }

    private void MainWindow_KeyUp(Object sender, KeyEventArgs e)
    {
      UTrace.TraceOut.Info("--Entering MainWindow_KeyUp({0})", e.Key.ToString());

      // Is it handled? If it hasn't been use it
      if (e.Handled == false)
      {
        TaskUI taskUI = GetCurrentTask();
        if (taskUI != null)
        {
          //The current task is sent the key press event
          taskUI.RaiseEvent(e);
        }
      }
      UTrace.TraceOut.Info("--Leaving MainWindow_KeyUp({0})", e.Key.ToString());
    }

    private void MainWindow_PreviewKeyDown(Object sender, KeyEventArgs e)
    {
      UTrace.TraceOut.Info("--Entering MainWindow_PreviewKeyDown({0})", e.Key.ToString());

      switch (e.Key)
      {
        case Key.Escape:
          if (_NWMenu.IsSubmenuOpen == false &&
              _NWMenu.FileMenu.IsFocused == false &&
              _NWMenu.IsMenuItemFocused == false)
          {
            _previouslyFocused = Keyboard.FocusedElement;
            _focusFileMenu = false;
          }
          else if (_previouslyFocused != null && _NWMenu.IsSubmenuOpen == false)
          {
            _focusFileMenu = false; 
            _previouslyFocused.Focus();
            _previouslyFocused = null;
            e.Handled = true;
          }
          break;
        case Key.System:
          switch (e.SystemKey)
          {
            case Key.LeftAlt:
            case Key.RightAlt:
              // Focus not over menu and not currently focusing file menu, so start focus on file menu.
              if (_mouseOverNWMenu == false && (_previouslyFocused == null || _focusFileMenu == false))
              {
                _focusFileMenu = true;
                _previouslyFocused = Keyboard.FocusedElement;
              }
              else if (_mouseOverNWMenu == true && _NWMenu.IsSubmenuOpen == false && _NWMenu.FileMenu.IsFocused == false)
              {
                _focusFileMenu = true;
                _NWMenu.FileMenu.Focus();
                e.Handled = true;
              }
              else if (_previouslyFocused != null)
              {
                _focusFileMenu = false;
                _previouslyFocused.Focus();
                _previouslyFocused = null;
                e.Handled = true;
              }
              break;
          }
          break;
      }

      // Is it handled? If it hasn't been use it
      if (e.Handled == false)
      {
        TaskUI taskUI = GetCurrentTask();
        if (taskUI != null)
        {
          //The current task is sent the key press event
          taskUI.RaiseEvent(e);
        }
      }

      UTrace.TraceOut.Info("--Leaving MainWindow_PreviewKeyDown({0})", e.Key.ToString());
    }

    private void MainWindow_KeyDown(Object sender, KeyEventArgs e)
    {
      UTrace.TraceOut.Info("--Entering MainWindow_KeyDown({0})", e.Key.ToString());

      // Is it handled? If it hasn't been use it
      e.Handled = false;

      switch (e.Key)
      {
        case Key.Tab:
        case Key.Left:
        case Key.Up:
        case Key.Right:
        case Key.Down:
          if (_NWMenu.IsSubmenuOpen == false &&
              _NWMenu.FileMenu.IsFocused == false)
          {
            _previouslyFocused = Keyboard.FocusedElement;
            _focusFileMenu = false;
          }
          break;
        case Key.F1:
          OnHelp();
          e.Handled = true;
          break;
        case Key.N:
          // The shortcuts need exactly Ctrl. With Ctrl+Shift they are not handled here and go to
          // the task.
          if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
          {
            OnNewProject();
            e.Handled = true;
          }
          break;
        case Key.O:
          if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
          {
            OnOpenProject();
            e.Handled = true;
          }
          break;
        case Key.S:
          if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
          {
            OnSaveProject();
            e.Handled = true;
          }
          break;
      }

      // Is it handled? If it hasn't been use it
      if (e.Handled == false)
      {
        TaskUI taskUI = GetCurrentTask();
        if (taskUI != null)
        {
          //The current task is sent the key press event
          taskUI.RaiseEvent(e);
        }
      }
      UTrace.TraceOut.Info("--Leaving MainWindow_KeyDown({0})", e.Key.ToString());
    }

    /// <summary>
    /// Runs when a plugin asks for a message box, possibly before the window is shown. The box is
    /// held back until the asking task is the one on screen, so it never appears over another task.
    /// Each call is counted in _waitingMsgBoxCount so that closing the window can wait for it.
    /// </summary>
    private MessageBoxResult Current_OnShowMsgBox(TaskUI taskUI, String messageText, MessageBoxButton buttonStyle, MessageBoxImage imageStyle, Int32 focusedButtonIdx, Boolean promptShowAgain, out Boolean dontShowAgain)
    {
      _waitingMsgBoxCount++;
      Boolean continueLoop = false;

      // null test prevents startup crash when a plugin may display a MessageBox in the constructor
      // while this main window is still being constructed (before being shown)
      if ((taskUI == null) || (_activeTasksView == null))
      {
        continueLoop = true;
      }

      if ((taskUI != null) && (GetCurrentTask() != taskUI))
      {
        taskUI.NeedsAttention = true;
      }

      // Pumps messages every 10 ms instead of blocking, so the user can still switch to the task
      // marked NeedsAttention. The loop ends when that task becomes current or the window starts
      // closing.
      while (!continueLoop && !_isClosing)
      {
        if (GetCurrentTask() == taskUI)
        {
          continueLoop = true;
          break;
        }
        Thread.Sleep(10);
        ((ApplicationBase)System.Windows.Application.Current).DoEvents();
      }

      if (taskUI != null)
      {
        taskUI.NeedsAttention = false;
      }

      MessageBoxResult result = MessageBoxResult.None;
      // Once closing has begun no box is shown and the result stays None. dontShowAgain is an out
      // parameter, so every branch must assign it.
      if (!_isClosing)
      {
        if (promptShowAgain)
        {
          result = MessageBoxWindow.Show(RxCertificates.ProductName, messageText, buttonStyle, imageStyle, out dontShowAgain);
        }
        else
        {
          dontShowAgain = false;
          if (MessageBoxWindow.ButtonIdx.Invalid == (MessageBoxWindow.ButtonIdx)focusedButtonIdx)
          {
            result = MessageBoxWindow.Show(RxCertificates.ProductName, messageText, buttonStyle, imageStyle);
          }
          else
          {
            result = MessageBoxWindow.Show(RxCertificates.ProductName, messageText, buttonStyle, imageStyle, (MessageBoxWindow.ButtonIdx)focusedButtonIdx);
          }
        }
      }
      else
      {
        dontShowAgain = false;
      }

      _waitingMsgBoxCount--;
      // The last pending box to finish carries out a close that OnClosing put off while boxes were
      // waiting.
      if (_waitingMsgBoxCount == 0 && _retryClose == true)
      {
        Close();
      }


      return result;
    }

    void MainWindow_SourceInitialized(object sender, EventArgs e)
    {
      WindowInteropHelper helper = new WindowInteropHelper(this);
      HwndSource source = HwndSource.FromHwnd(helper.Handle);
      source.AddHook(WndProc);
    }

    /// <summary>
    /// Answers the registered QueryCancelAutoPlay message with a nonzero result. This tells the
    /// shell to cancel AutoPlay while this window is in the foreground. All other messages pass
    /// through unhandled.
    /// </summary>
    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      Int32 retVal = 0;
      handled = false;

      if (msg == _QueryCancelAutoPlayMsgID)
      {
        handled = true;
        retVal = 1;
      }

      return (IntPtr)retVal;
    }
    /// <summary>
    /// Locks nest. Each lock disables the window, and only the unlock that brings _LockCount back
    /// to 0 enables it again, so every unlock must match an earlier lock. Example: two locks and
    /// one unlock leave the count at 1 and the window disabled.
    /// </summary>
    private void Current_OnLockUI(Boolean lockUI)
    {
      //
      // WPF threading is interesting, see The WPF Threading Model article
      // http://msdn2.microsoft.com/en-us/library/ms741870.aspx
      //
      // The summary is that 99.999999999% of our plugin UI will be created
      // and operated on on the Main UI thread, which is the one we will be 
      // using here.
      //
      // However, this work is often executed by threads spawned by the task.
      // So when a task actually requests a lock, they do it on the thread they
      // are running on, which is NOT the main UI thread.
      //
      // Microsoft has considered this scenario in their design and supports a
      // Dispatcher model to handle it.  This is handled by the RcPluginMgr or
      // in the WPF case for us the CategoryList (which hides the RcPluginMgr class
      // from us).  Because of this we do not have to worry.
      //

      if (lockUI)
      {
        Interlocked.Increment(ref _LockCount);
        _MainWindow.IsEnabled = false;
      }
      else
      {
        if (Interlocked.Decrement(ref _LockCount) == 0)
        {
          _MainWindow.IsEnabled = true;
        }
      }
    }
    #endregion Methods

    public bool Navigate(String key)
    {
      bool retVal = false;

      if (!string.IsNullOrEmpty(key))
      {
        Category category = PluginMgr.Current.CategoryList[key];
        if (category != null && _CategoryList != null)
        {
          _CategoryList.SelectCategory(category);
          retVal = true;
        }
        else
        {
          Task task = PluginMgr.Current.TaskList[key];
          if (task != null)
          {
            PluginMgr.Current.SelectTask(task);
            retVal = true;
          }
          else
          {
            UTrace.TraceOut.Error("GUID not valid. Cannot Navigate to {0}", key);
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Closing passes through these stages in order. A busy task blocks the exit. Then each
    /// modified project is prompted for. Then the close is put off if message boxes are still
    /// pending. The window position is saved only when nothing has cancelled.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);

      if (!e.Cancel && _activeTasksView != null && !_activeTasksView.View.IsEmpty)
      {
        StringBuilder busyTasksSb = new StringBuilder();
        Boolean addComma = false;

        // check for any busy tasks and prevent the exit
        foreach (TaskUI taskUI in _activeTasksView.View)
        {
          if (taskUI.Busy)
          {
            if (addComma)
            {
              busyTasksSb.Append(", ");
            }

            addComma = true;

            busyTasksSb.AppendFormat("\"{0}\"", taskUI.TaskInfo.DisplayName);
          }
        }

        if (addComma)
        {
          MessageBoxWindow.Show(RxCertificates.ProductName, String.Format(Properties.Resources.ResourceManager.GetString("RcsTasksBusy"), busyTasksSb.ToString()), MessageBoxButton.OK, MessageBoxImage.Stop);
          e.Cancel = true;
        }
      }

      // A retried close (_retryClose) skips the save prompts, because they were already answered
      // on the first attempt.
      if (!e.Cancel && Settings.Default.PromptToSaveOnExit && !_retryClose && _activeTasksView != null && !_activeTasksView.View.IsEmpty)
      {
        foreach (TaskUI taskUI in _activeTasksView.View)
        {
          if (taskUI.TaskInfo.ProjectSaveEnabled && taskUI.ProjectModified)
          {
            if (!taskUI.UnableToSaveProject)
            {
              // check if we are canceling and need to prompt to save project
              e.Cancel = !PromptAndSaveProject(taskUI);
            }
            else
            {
              TaskUI currentTaskUI = GetCurrentTask();
              if (currentTaskUI != null && currentTaskUI.TaskInfo.Key != taskUI.TaskInfo.Key)
              {
                // A task that cannot save its project is brought to the front before its prompt,
                // so the user can see what the prompt is about.
                PluginMgr.Current.SelectTask(taskUI.TaskInfo as Task);
              }
              e.Cancel = !PromptAndContinueProject(taskUI);
            }
          }

          if (e.Cancel)
          {
            break;
          }
        }
      }

      if (!e.Cancel)
      {
        _isClosing = true;

        // if closing if a msgbox is showing, reject until the msgbox is 
        //  resolved and then retry the close
        if (_waitingMsgBoxCount > 0)
        {
          _retryClose = true;
          e.Cancel = true;
        }
      }

      if (!e.Cancel)
      {
        // we are exiting, remember window location
        Settings.Default.WindowStartupTop = this.RestoreBounds.Top;
        Settings.Default.WindowStartupLeft = this.RestoreBounds.Left;
        Settings.Default.WindowStartupSet = true;
        Settings.Default.Save();
      }
    }

    #region NW Menu options.
    public void OnNewProject()
    {
      TaskUI taskUI = GetCurrentTask();
      if (taskUI != null)
      {
        if (!taskUI.Busy)
        {
          PluginCommands.FileNewCommand.Execute(null, taskUI);

          UpdateAppTitle();
        }
        else
        {
          MessageBoxWindow.Show(RxCertificates.ProductName, String.Format(Properties.Resources.ResourceManager.GetString("RcsCannotOpenProject"), taskUI.TaskInfo.DisplayName), MessageBoxButton.OK, MessageBoxImage.Information);
        }
      }
    }

    public void OnSaveProject()
    {
      TaskUI taskUI = GetCurrentTask();
      if (taskUI != null && taskUI.ProjectModified && !taskUI.UnableToSaveProject)
      {
        PluginCommands.FileSaveCommand.Execute(null, taskUI);

        UpdateAppTitle();
      }
    }

    public void OnSaveProjectAs()
    {
      TaskUI taskUI = GetCurrentTask();
      if (taskUI != null && !taskUI.UnableToSaveProject)
      {
        PluginCommands.FileSaveAsCommand.Execute(null, taskUI);

        UpdateAppTitle();
      }
    }

    /// <summary>
    /// Keeps at most five entries, newest first, with no duplicates. Example: reopening the third
    /// entry moves it to the top. A sixth distinct path drops the oldest.
    /// </summary>
    public void AddRecentProject(String projectPath)
    {
      if (Settings.Default.RecentProjects == null)
      {
        Settings.Default.RecentProjects = new System.Collections.Specialized.StringCollection();
      }

      // if an entry being recorded already exists in the list, remove it before adding it frtonm the top.
      if (Settings.Default.RecentProjects.Contains(projectPath))
      {
        Settings.Default.RecentProjects.Remove(projectPath);
      }

      // remove the oldest entry if it is a fifth entry.
      while (Settings.Default.RecentProjects.Count > 4)
      {
        Settings.Default.RecentProjects.RemoveAt(Settings.Default.RecentProjects.Count-1);
      }

      // add the last recorded entry at position 0.
      Settings.Default.RecentProjects.Insert(0, projectPath);
      Settings.Default.Save();
    }

    public void OnOpenProject()
    {
      System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();

      openDlg.ValidateNames = true;
      openDlg.Multiselect = false;
      openDlg.RestoreDirectory = true;
      openDlg.CheckFileExists = true;
      openDlg.FilterIndex = 0;
      // The dialog starts in the last project folder, or the default one when none is saved.
      openDlg.InitialDirectory = ProjectSavePath;
      openDlg.Filter = Properties.Resources.RcsProjectLoadFilter;
      
      if (openDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        OpenProjectFile(openDlg.FileName);
      }
    }
    #endregion NW Menu options.

    #region File-open | MRU methods.
    /// <summary>
    /// .valletra files are read as legacy projects and .rox files as current ones. A project whose
    /// task is missing or disabled gets a load error. A busy task refuses the open, and a modified
    /// project is prompted for first.
    /// </summary>
    public void OpenProjectFile(String projectFileName)
    {
      //
      // Launch the task this file is associated with and open it.
      //

      String projectFileExtension = Path.GetExtension(projectFileName).ToLower();
      if ((projectFileExtension == ".rox") || (projectFileExtension == ".valletra"))
      {
        ProjectFileInfo projectFileInfo = null;
        LegacyProjectFileInfo legacyProjectFileInfo = null;
        Task projectTask = null;

        if (projectFileExtension == ".valletra")
        {
          legacyProjectFileInfo = new LegacyProjectFileInfo(projectFileName);
          if (legacyProjectFileInfo.Valid)
          {
            projectTask = PluginMgr.Current.TaskList[legacyProjectFileInfo.NewTaskGuid];
          }
        }
        else
        {
          projectFileInfo = RcProjectFile.ProjectLoadFile(projectFileName);
          if (projectFileInfo.Valid)
          {
            projectTask = PluginMgr.Current.TaskList[projectFileInfo.TaskKey];
          }
        }

        if (projectTask != null && projectTask.State != Task.TaskState.Disabled)
        {
          TaskUI taskUI = PluginMgr.Current.SelectTask(projectTask);

          Boolean selectionCanceled = false;

          // open saved project file in task UI
          if (taskUI != null)
          {
            if (taskUI.Busy)
            {
              MessageBoxWindow.Show(RxCertificates.ProductName, String.Format(Properties.Resources.ResourceManager.GetString("RcsCannotOpenProject"), taskUI.TaskInfo.DisplayName), MessageBoxButton.OK, MessageBoxImage.Stop);
              selectionCanceled = true;
            }
            else if (taskUI.ProjectModified)
            {
              // check if we are canceling and need to prompt to save project
              selectionCanceled = !PromptAndSaveProject(taskUI);
            }
          }
          else
          {
            MessageBoxWindow.Show(RxCertificates.ProductName, String.Format(Properties.Resources.ResourceManager.GetString("RcsProjectLoadError"), projectFileName), MessageBoxButton.OK, MessageBoxImage.Stop);
            selectionCanceled = true;
          }

          if (!selectionCanceled)
          {
            //
            // We can open this project.  Update settings
            //
            ProjectSavePath = Path.GetDirectoryName(projectFileName);

            AddRecentProject(projectFileName);

            if (projectFileInfo != null)
            {
              PluginCommands.FileOpenCommand.Execute(projectFileInfo, taskUI);
            }
            else
            {
              PluginCommands.FileOpenLegacyCommand.Execute(legacyProjectFileInfo, taskUI);
            }

            UpdateAppTitle();
          }
        }
        else
        {
          MessageBoxWindow.Show(RxCertificates.ProductName, String.Format(Properties.Resources.ResourceManager.GetString("RcsProjectLoadError"), projectFileName), MessageBoxButton.OK, MessageBoxImage.Stop);
        }
      }
      else
      {
        MessageBoxWindow.Show(RxCertificates.ProductName, String.Format(Properties.Resources.ResourceManager.GetString("RcsProjectLoadError"), projectFileName), MessageBoxButton.OK, MessageBoxImage.Stop);
      }
    }

    /// <summary>
    /// Returns true when the caller may go on. No goes on without saving. Yes saves first, and
    /// cancelling the save dialog counts the same as Cancel.
    /// </summary>
    private Boolean PromptAndSaveProject(TaskUI taskUI)
    {
      MessageBoxResult mbResult = MessageBoxWindow.Show(RxCertificates.ProductName, String.Format(Properties.Resources.ResourceManager.GetString("RcsPromptForProjectSave"), taskUI.TaskInfo.DisplayName), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

      Boolean selectionCanceled = false;

      // if Yes, save doc, if Cancel, remain
      switch (mbResult)
      {
        case MessageBoxResult.Yes:
          {
            FileArgs fileArgs = new FileArgs();
            PluginCommands.FileSaveCommand.Execute(fileArgs, taskUI);
            if (fileArgs.Cancelled)
            {
              selectionCanceled = true;   // save dialog was canceled so leave the open dialog
            }
          }
          break;
        case MessageBoxResult.Cancel:
          selectionCanceled = true; // don't close
          break;
        default:
          break;
      }

      return !selectionCanceled;
    }

    /// <summary>
    /// Returns true only when the user answers No. Both Yes and Cancel keep the window open.
    /// </summary>
    private Boolean PromptAndContinueProject(TaskUI taskUI)
    {
      Boolean cancelClose = false;
      StringBuilder sb = new StringBuilder(Properties.Resources.RcsStagedFiles);
      sb.Append(" ");
      sb.Append(Properties.Resources.RcsStagedExitPrompt);
      MessageBoxResult mbResult = MessageBoxWindow.Show(RxCertificates.ProductName, sb.ToString(), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

      switch (mbResult)
      {
        case MessageBoxResult.Yes:
        case MessageBoxResult.Cancel:
          cancelClose = true;
          break;
        case MessageBoxResult.No:
        default:
          break;
      }

      return !cancelClose;
    }
    #endregion File-open | MRU methods.
    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
      // Closing the main window ends the application even if other windows are still open.
      System.Windows.Application.Current.Shutdown();
    }        

    #region Help option.
    /// <summary>
    /// The current task gets the first chance at help. General help opens only when the task leaves
    /// HelpArgs unhandled.
    /// </summary>
    public void OnHelp()
    {
      PelvaNia.Framework.HelpArgs helpArgs = new PelvaNia.Framework.HelpArgs();

      TaskUI taskUI = GetCurrentTask();
      if (taskUI != null)
      {
        PelvaNia.Framework.PluginCommands.HelpCommand.Execute(helpArgs, taskUI);
      }

      if (!helpArgs.Handled)
      {
        Valletra.WPF.Utils.Help.LaunchHelp();
      }
    }
    #endregion Help option.

    #region Tutorials option.
    /// <summary>
    /// Same order as help: the task first, then the general tutorial.
    /// </summary>
    public void OnTutorials()
    {
      PelvaNia.Framework.HelpArgs helpArgs = new PelvaNia.Framework.HelpArgs();

      TaskUI taskUI = GetCurrentTask();
      if (taskUI != null)
      {
        PelvaNia.Framework.PluginCommands.TutorialCommand.Execute(helpArgs, taskUI);
      }

      if (!helpArgs.Handled)
      {
        Valletra.WPF.Utils.Help.LaunchTutorial();
      }
    }
    #endregion Tutorials option.

    #region Options option.
    private void Current_OnShowOptionsDlg(Task callingTask)
    {
      //create dialog
      MainOptions options = new MainOptions(callingTask); 
      options.Owner = this;

      options.ShowDialog();
    }
    #endregion Options option.

    #region About option.
    public void OnAbout()
    {
      AboutWindow aboutDlg = new AboutWindow();

      aboutDlg.Owner = this;
      aboutDlg.ShowDialog();
    }
    #endregion About option.

    #region Accessor Methods
    public TaskUI GetCurrentTask()
    {
      TaskUI retVal = null;
      // Returns null when the view has no current item. The cast assumes each item in the view is
      // a TaskUI.
      if (_PluginArea.DataContext is CollectionViewSource)
      {
        retVal = (TaskUI)(_PluginArea.DataContext as CollectionViewSource).View.CurrentItem;
      }
      return retVal;
    }
    #endregion Accessor Methods

    #region Accessors

    /// <summary>
    /// The getter falls back to "Valletra Projects" under the user's Personal folder without saving
    /// that fallback. If creating the folder fails, the error is only traced and the path is still
    /// returned.
    /// </summary>
    public string ProjectSavePath
    {
      get
      {
        string projectSavePath = Settings.Default.ProjectSavePath;

        if (string.IsNullOrEmpty(projectSavePath))
        {
          projectSavePath = Environment.GetFolderPath(
              Environment.SpecialFolder.Personal);

          projectSavePath += System.IO.Path.DirectorySeparatorChar;
          projectSavePath += MainWindow._projectSavePathFolder;

          if (!Directory.Exists(projectSavePath))
          {
            try
            {
              Directory.CreateDirectory(projectSavePath);
            }
            catch (System.Exception ex)
            {
              UTrace.TraceOut.Error(ex);
            }
          }
        }

        return projectSavePath;
      }
      set
      {
        Settings.Default.ProjectSavePath = value;
        Settings.Default.Save();
      }
    }
    #endregion Accessors

    #region Event Handlers
    private void Current_OnEnableAnimations(Boolean bEnabled)
    {
      _DefaultGuideBtn.EnableAnimations = bEnabled;
    }
    /// <summary>
    /// Hiding the Online category also resets a startup key that points at it back to "Home", so
    /// the next run does not start on a hidden category.
    /// </summary>
    private void Current_OnEnableOnlineCategory(Boolean bEnabled)
    {
      Category CategoryInfo = Valletra.PluginFramework.PluginMgr.Current.CategoryList["Online"];

      if (CategoryInfo != null)
      {
        CategoryInfo.DisplayLocation = bEnabled ? Valletra.PluginFramework.DisplayLocation.Category : Valletra.PluginFramework.DisplayLocation.Hidden;
        
        // Only when Online is being hidden and it is the current startup category.
        if (!bEnabled && CategoryInfo.Key == Settings.Default.StartupKey)
        { // we can't sent the default category or it will be the startup category next time we run
          Settings.Default.StartupKey = "Home";
        }
      }
    }

    private void Current_OnEmbeddedTaskUIPreCreate(EmbeddedTask task)
    {
      if (Settings.Default.EnableAnimations)
      {
        (this.BusySpinner.FindResource("StartLaunchTaskAnimation") as Storyboard).Begin(this);
      }
    }
    /// <summary>
    /// Tasks that can save projects are watched for UnableToSaveProject changes, because that flag
    /// decides whether the title shows the file name.
    /// </summary>
    private void Current_OnEmbeddedTaskUIPostCreate(TaskUI taskUI)
    {
      if (!(taskUI is RcGuidePageTaskUI) && Settings.Default.EnableAnimations)
      {
        (BusySpinner.FindResource("StopLaunchTaskAnimation") as Storyboard).Begin(this);
      }
      if (taskUI != null && taskUI.TaskInfo.ProjectSaveEnabled)
      {
        taskUI.PropertyChanged += new PropertyChangedEventHandler(taskUI_PropertyChanged);
      }
    }
    void taskUI_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "UnableToSaveProject")
      {
        UpdateAppTitle();
      }
    }
    /// <summary>
    /// Only the task on screen may change the task-area cursor, so background tasks cannot.
    /// </summary>
    private void Current_OnTaskAreaCursorChange(TaskUI task)
    {
      if (task != null && task == GetCurrentTask())
      {
        TaskAreaGrid.Cursor = task.Cursor;
      }
    }
    #endregion Event Handlers

    #region Event Handlers / Consumers
    /// <summary>
    /// This event prepares the current active pod for opening/being shown.
    /// </summary>
    private void Current_OnTaskSelected(TaskUI taskUISelected)
    {
      SelectTask(taskUISelected, _activeTasksView);

      if (null != _usabilityWriter)
      {
        _usabilityWriter.WriteEntry(DateTime.Now, taskUISelected.TaskInfo.Key);
      }
    }

    /// <summary>
    /// This event prepares the current home page for opening/being shown.
    /// </summary>
    private void Current_OnGuidePageTaskSelected(TaskUI taskUISelected)
    {
      SelectTask(taskUISelected, _GuidePageTasksView);

      if (taskUISelected is RcGuidePageTaskUI)
      {
        ((RcGuidePageTaskUI)taskUISelected).OnMainWindowSizeChanged(this.ActualHeight, this.ActualWidth);
      }

      // Guide pages are recorded for usability only in the Online category. Ordinary task
      // selections are always recorded.
      if ((taskUISelected.TaskInfo.CategoryKey == "Online") && (null != _usabilityWriter))
      {
        _usabilityWriter.WriteEntry(DateTime.Now, taskUISelected.TaskInfo.Key);
      }
    }

    /// <summary>
    /// The task area shows whichever view source is its DataContext, and the current item of that
    /// view is what GetCurrentTask returns. So MoveCurrentTo must follow the DataContext swap.
    /// </summary>
    private void SelectTask(TaskUI taskUISelected, CollectionViewSource viewSource) 
    {
      if (viewSource != null && viewSource.View != null
        && taskUISelected != null && taskUISelected.TaskInfo != null)
      {
        _PluginArea.DataContext = viewSource;
        viewSource.View.MoveCurrentTo(taskUISelected);

        _TitleBarText.Text = taskUISelected.TaskInfo.DisplayName;

        if (taskUISelected.TaskInfo.Category != null)
        {
          this.WatermarkIcon = taskUISelected.TaskInfo.Category.WatermarkIcon;
        }

        if (taskUISelected.TaskInfo is GuidePageTask)
        {
          _DefaultGuideBtn.Visibility = Visibility.Visible;

          // wait to update until the pushpin is loaded in case we are constructing it for the first time.
          if (_DefaultGuideBtn.IsLoaded)
          {
            _DefaultGuideBtn.IsChecked = (taskUISelected.TaskInfo.CategoryKey == Settings.Default.StartupKey);
          }
          else
          {
            _DefaultGuideBtn.Loaded += new RoutedEventHandler(_DefaultGuideBtn_Loaded);
          }
        }
        else
        {
          _DefaultGuideBtn.Visibility = Visibility.Collapsed;
        }

        // Show that the category this task is in is now active!
        _CategoryList.HighlightCategory(taskUISelected.TaskInfo.Category);

        // Reset our menu focus flag
        _focusFileMenu = false;

        // trying to set as a dynamic resource directly in xaml creates
        // a memory leak by holding on to the MainWindow, so easier to handle
        // here in code while losing some experession binding capabilities.
        if (_bumpTransition != null && PluginMgr.Current.EnableAnimations &&
          RenderCapability.Tier > 0)
        {
          _bumpTransitionTaskUI = taskUISelected;
          _bumpTransition.Begin(this, true);
        }
        else
        {
          PluginCommands.ActivateCommand.Execute(null, taskUISelected);
        }

        UpdateAppTitle();
      }
    }

    private void _bumpTransition_Completed(object sender, EventArgs e)
    {
      // Falls back to the current task when no transition target was recorded.
      PluginCommands.ActivateCommand.Execute(null, _bumpTransitionTaskUI != null ? _bumpTransitionTaskUI as TaskUI : GetCurrentTask());
    }

    private void _DefaultGuideBtn_Loaded(object sender, RoutedEventArgs e)
    {
      _DefaultGuideBtn.EnableAnimations = Valletra.PluginFramework.PluginMgr.Current.EnableAnimations;
      TaskUI taskUI = GetCurrentTask();

      if (taskUI != null && taskUI.TaskInfo is GuidePageTask)
      {
        _DefaultGuideBtn.IsChecked = (taskUI.TaskInfo.CategoryKey == Settings.Default.StartupKey);
      }
      // A new delegate for the same instance method compares equal, so this removes the handler
      // added in SelectTask and it runs only once.
      _DefaultGuideBtn.Loaded -= new RoutedEventHandler(_DefaultGuideBtn_Loaded);
    }

    /// <summary>
    /// Resolves LaunchPath through HKLM App Paths. The key's default value is the executable. Its
    /// "Path" value may list several folders separated by ';', and only the first is used as the
    /// working directory. Failing that, the executable's own folder is used. Nothing is started
    /// when no executable is found.
    /// </summary>
    private void Current_OnLauncherTaskSelected(LauncherTask taskSelected)
    {
      // Launch the specified task in another application
      if (!String.IsNullOrEmpty(taskSelected.LaunchPath))
      {
        Process launchProc = new Process();
        ProcessStartInfo taskInfo = new ProcessStartInfo();

        UTrace.TraceOut.Info("{0} - Attempting to launch...", taskSelected.DisplayName);

        //check the registry, HKLM/SOFTWARE/Microsoft/Windows/CurrentVersion/App Paths/ key, 
        //then check the default value of the key which will be the path to the app
        //to get the application path.  This will allow us to compare against the Install Path info below.
        string registryKeyStr = string.Format(@"{0}\{1}", @"Software\Microsoft\Windows\CurrentVersion\App Paths", taskSelected.LaunchPath);
        RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryKeyStr);
        if (key != null)
        {
          string fileExePath = key.GetValue(string.Empty) as string;
          if (!string.IsNullOrEmpty(fileExePath))
          {
            taskInfo.FileName = fileExePath;
            UTrace.TraceOut.Info("{0} - Found launch path for \"{1}\": {2}", taskSelected.DisplayName, taskSelected.LaunchPath, taskInfo.FileName);
          }
          else
          {
            UTrace.TraceOut.Error("{0} - Launch path not found for \"{1}\"", taskSelected.DisplayName, taskSelected.LaunchPath);
          }

          if (!string.IsNullOrEmpty(taskInfo.FileName))
          {
            string installPath = key.GetValue("Path") as string;
            if (!string.IsNullOrEmpty(installPath))
            {
              string[] tokens = installPath.Split(';');
              if (tokens.GetLength(0) > 0)
              {
                installPath = tokens[0];
              }

              if (!string.IsNullOrEmpty(installPath))
              {
                taskInfo.WorkingDirectory = Path.GetFullPath(installPath);
                UTrace.TraceOut.Info("{0} - Found working directory for \"{1}\": {2}", taskSelected.DisplayName, taskSelected.LaunchPath, taskInfo.WorkingDirectory);
              }
            }
            if (string.IsNullOrEmpty(taskInfo.WorkingDirectory))
            {
              UTrace.TraceOut.Info("{0} - Trying to get Working Directory from launch path...", taskSelected.DisplayName);
              string path = Path.GetDirectoryName(taskInfo.FileName);
              if (!string.IsNullOrEmpty(path))
              {
                taskInfo.WorkingDirectory = path;
                UTrace.TraceOut.Info("{0} - Found working directory for \"{1}\": {2}", taskSelected.DisplayName, taskSelected.LaunchPath, taskInfo.WorkingDirectory);
              }
            }

            if (string.IsNullOrEmpty(taskInfo.WorkingDirectory))
            {
              UTrace.TraceOut.Info("{0} - Working directory not found for \"{1}\"", taskSelected.DisplayName, taskSelected.LaunchPath);
            }
          }

          key.Close();
        }
        else
        {
          UTrace.TraceOut.Error("{0} - Could not open reg key {1}", taskSelected.DisplayName, registryKeyStr);
        }

        taskInfo.Arguments = taskSelected.CommandLineArguments;
        UTrace.TraceOut.Info("{0} - Starting \"{1}\" with args \"{2}\"...", taskSelected.DisplayName, taskInfo.FileName, taskInfo.Arguments);
        launchProc.StartInfo = taskInfo;

        if (!string.IsNullOrEmpty(taskInfo.FileName))
        {
          launchProc.Start();
          if (Settings.Default.EnableAnimations)
          {
            (BusySpinner.FindResource("LauncherAnimation") as Storyboard).Begin(this);
          }

          if (null != _usabilityWriter)
          {            
            _usabilityWriter.WriteEntry(DateTime.Now, taskSelected.Key);
          }
        }
        else
        {
          UTrace.TraceOut.Error("{0} - Skipping launch, Launch Path is empty", taskSelected.DisplayName);
        }

        UTrace.TraceOut.Info("{0} - Started", taskSelected.DisplayName);
        return;
      }
      else
      {
        UTrace.TraceOut.Error("{0} - Launch path for task is empty.", taskSelected.DisplayName);
      }
    }
    #endregion Event Handlers / Consumers

    /// <summary>
    /// Pinning a guide page makes its category the startup category. The binding set up in the
    /// constructor passes this on to the category list.
    /// </summary>
    private void DefaultGuideBtn_Click(object sender, RoutedEventArgs e)
    {
      TaskUI taskUI = GetCurrentTask();
      if (taskUI != null && taskUI.TaskInfo is GuidePageTask)
      {
        Settings.Default.StartupKey = taskUI.TaskInfo.CategoryKey;
      }
    }

    public object WatermarkIcon
    {
      get 
      { 
        return (object)GetValue(WatermarkIconProperty); 
      }
      set 
      { 
        SetValue(WatermarkIconProperty, value); 
      }
    }

    public bool StandaloneMode 
    {
      get 
      {
        return (bool)GetValue(StandaloneModeProperty);
      }
      set 
      {
        SetValue(StandaloneModeProperty, value);
      }
    }

    public bool StandaloneModeShowMenu
    {
      get 
      {
        return (bool)GetValue(StandaloneModeShowMenuProperty);
      }
      set 
      {
        SetValue(StandaloneModeShowMenuProperty, value);
      }
    }

    #region Dependency Properties

    public static readonly DependencyProperty WatermarkIconProperty =
        DependencyProperty.Register(
            "WatermarkIcon",
            typeof(object),
            typeof(MainWindow));

    public static readonly DependencyProperty StandaloneModeProperty =
        DependencyProperty.Register(
            "StandaloneMode",
            typeof(bool),
            typeof(MainWindow),
            new UIPropertyMetadata(false, OnStandaloneModeChanged)
        );
    /// <summary>
    /// Only the switch to true rearranges the layout. Setting it back to false does not restore the
    /// collapsed controls.
    /// </summary>
    private static void OnStandaloneModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      MainWindow mainWindow = d as MainWindow;
      if (mainWindow != null && (bool)mainWindow.StandaloneMode)
      {
        // standalone mode, change visibility of controls within the main window
        mainWindow._NWMenuContainer.Visibility = mainWindow.StandaloneModeShowMenu ? Visibility.Visible : Visibility.Collapsed;
        mainWindow._CategoryList.Visibility = Visibility.Collapsed;
        mainWindow.activityGrid.Visibility = Visibility.Collapsed;
        mainWindow._TaskTitleBar.Visibility = Visibility.Collapsed;
        mainWindow.TaskAreaContainer.Margin = new Thickness(0);
      }
    }

    public static readonly DependencyProperty StandaloneModeShowMenuProperty =
        DependencyProperty.Register(
            "StandaloneModeShowMenu",
            typeof(bool),
            typeof(MainWindow),
            new UIPropertyMetadata(false, OnStandaloneModeShowMenuChanged)
        );
    /// <summary>
    /// The menu flag takes effect only while StandaloneMode is true. If it is set first, the
    /// StandaloneMode callback reads it later.
    /// </summary>
    private static void OnStandaloneModeShowMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      MainWindow mainWindow = d as MainWindow;
      if (mainWindow != null && (bool)mainWindow.StandaloneMode)
      {
        mainWindow._NWMenuContainer.Visibility = mainWindow.StandaloneModeShowMenu ? Visibility.Visible : Visibility.Collapsed;
      }
    }
    #endregion
  }
}
