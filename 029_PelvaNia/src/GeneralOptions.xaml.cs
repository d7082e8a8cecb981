/*
 * Builds the general preferences panel: the constructor loads the markup, binds six checkboxes
 * two-way to properties of Settings.Default, then shows or collapses controls from the online,
 * update and UEIP flags. Each binding updates its source on every click, so the settings change
 * before OK is pressed. The options window's Cancel path calls ReloadSettings on the application,
 * while its OK path leads to OnSave here. OnSave copies three checkbox states into
 * PluginMgr.Current, stores the online category flag in the current user's registry and asks the
 * main window to set up UEIP again.
 */
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows;

using PelvaNia.Framework;

using PelvaNia.Properties;

using Valletra.PluginFramework;

namespace PelvaNia
{
    /// <summary>
    /// Interaction logic for GeneralOptions.xaml
    /// </summary>
    public partial class GeneralOptions : RcTaskUI, ISettingsCallback
    {
        /// <summary>
        /// Constructor for General Options Task
        /// </summary>
        public GeneralOptions()
        {
            // Any exception during setup is traced and swallowed, so a failure leaves the panel
            // partly built instead of failing the options window that creates it.
            try
            {
                this.InitializeComponent();

                this._SetupBindings();

                this._SetupVisibility();
            }
            catch (System.Exception ex)
            { UTrace.TraceOut.Error(ex); }
        }

        /// <summary>
        /// Processes when the help command is executed.
        /// </summary>
        /// <param name="sender">object that raised the help command.</param>
        /// <param name="e">Routed command arguments</param>
        void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The options window's OnHelp passes a HelpArgs through the help command and opens its
            // own general page only when Handled stays false, so returning the launch result here
            // decides whether that fallback runs.
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Valletra.WPF.Utils.Help.LaunchHelp("RC_Online_Help.chm::/RC_main_preferences.html");
            }
        }

        private void EnableUEIPLearnMore_Click( object sender, RoutedEventArgs e )
        {
            // ShowDialog blocks until the dialog closes, so this handler returns only afterwards.
            UEIPLearnMore uei = new UEIPLearnMore();
            uei.ShowDialog();
        }

        /// <summary>
        /// Every visibility here is computed once, when the panel is built; this method does not
        /// run again when the flags or settings change later.
        /// </summary>
        void _SetupVisibility()
        {
            // online content will only be visible if CC is configured to show it.
            Visibility vistype = (!Valletra.PluginFramework.PluginMgr.Current.VLPDisableOnline) ? Visibility.Visible : Visibility.Collapsed;
            // The UEIP checkbox and its learn-more button depend on the same setting the checkbox
            // is bound to: when it is false at construction both are collapsed, and unchecking it
            // leaves them visible until the panel is built again.
            Visibility UEIPVis = ( Settings.Default.EnableUEIP ) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            _EnableTouchPoints.Visibility = vistype;

            _EnableUEIP.Visibility = UEIPVis;
            _EnableUEIPLearnMore.Visibility = UEIPVis;

            // Check for updates
            if (RxCertificates.UpdateManagerEnabled)
            {
                // Shown only when the update manager is enabled and online content is not
                // disabled; for example, enabled updates with online disabled still gives
                // Collapsed through vistype.
                _CheckForUpdatesOnLaunch.Visibility = vistype;
            }
            else
            {
                _CheckForUpdatesOnLaunch.Visibility = Visibility.Collapsed;
            }

            // Enable online content category
            if ( RxCertificates.ShowOnlineCategory )
            {
                // Same two-part test as the update checkbox, with ShowOnlineCategory in place of
                // the update-manager flag.
                _EnableOnlineCategory.Visibility = vistype;
            }
            else
            {
                _EnableOnlineCategory.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Hooks up all the bindings for the controls on this panel.
        /// </summary>
        void _SetupBindings()
        {
            this._SetupEnableAnimationsBinding();

            this._SetupEnableOnlineContentBinding();
            this._SetupEnableUEIPBinding();
            this._SetupEnableTouchPointsBinding();
            this._SetupPromptToSaveOnExitBinding();
            this._SetupCheckForUpdatesOnLaunchBinding();
        }

        void _SetupPromptToSaveOnExitBinding()
        {
            // WPF resolves the property name string at run time; a misspelled name produces a
            // binding error in trace output rather than a compile error, and the checkbox is then
            // not connected to the setting.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("PromptToSaveOnExit");
            binding.Source = Settings.Default;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this._PromptToSaveOnExit.SetBinding(CheckBox.IsCheckedProperty, binding);
        }

        void _SetupCheckForUpdatesOnLaunchBinding()
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("CheckForUpdatesOnLaunch");
            binding.Source = Settings.Default;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this._CheckForUpdatesOnLaunch.SetBinding(CheckBox.IsCheckedProperty, binding);
        }

        void _SetupEnableTouchPointsBinding()
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("EnableTouchPoints");
            binding.Source = Settings.Default;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this._EnableTouchPoints.SetBinding(CheckBox.IsCheckedProperty, binding);
        }

        void _SetupEnableOnlineContentBinding()
        {
            // EnableOnlineCategory is also read by TutorialsMenuTask.OnQueryDisplay, so this
            // checkbox decides whether that menu item is offered.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("EnableOnlineCategory");
            binding.Source = Settings.Default;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this._EnableOnlineCategory.SetBinding(CheckBox.IsCheckedProperty, binding);
        }

        void _SetupEnableAnimationsBinding()
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("EnableAnimations");
            binding.Source = Settings.Default;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this._EnableAnimations.SetBinding(CheckBox.IsCheckedProperty, binding);
        }

        void _SetupEnableUEIPBinding()
        {
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("EnableUEIP");
            binding.Source = Settings.Default;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            this._EnableUEIP.SetBinding(CheckBox.IsCheckedProperty, binding);
        }

        #region ISettingsCallback Members

        /// <summary>
        /// Called when Option Panels get the OK command.
        /// </summary>
        public void OnSave()
        {
            // set the GUI properties for the menus to use
            PluginMgr.Current.EnableAnimations      = this._EnableAnimations.IsChecked.Value;
            // Value throws InvalidOperationException when IsChecked is null, so these checkboxes
            // must stay two-state; the online category state is read twice, once for PluginMgr and
            // once for the registry.
            PluginMgr.Current.EnableOnlineCategory  = this._EnableOnlineCategory.IsChecked.Value;
            PluginMgr.Current.EnableTouchPoints     = this._EnableTouchPoints.IsChecked.Value;
            this._WriteEnableOnlineContentRegKey( this._EnableOnlineCategory.IsChecked.Value );
            ((MainWindow)System.Windows.Application.Current.MainWindow).SetupEnableUEIP( false );
        }

        /// <summary>
        /// Called when Option Panels get the restore defaults command.
        /// </summary>
        public void OnRestoreDefaults()
        {
        }

        void _WriteEnableOnlineContentRegKey(bool regValue)
        {
            // Registry errors such as denied access are traced and swallowed, so OnSave still goes
            // on to set up UEIP.
            try
            {
                // CreateSubKey opens the key under HKEY_CURRENT_USER or creates it along with any
                // missing parent keys, so the write also works on the first save.
                Microsoft.Win32.RegistryKey valletraCentralKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Valletra\\ValletraCentral70\\Preference");
                if (valletraCentralKey != null)
                {
                    // Passing the bool with DWord kind makes the registry conversion store 1 for
                    // true and 0 for false.
                    valletraCentralKey.SetValue("EnableOnlineCategory", regValue, Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
            catch (System.Exception ex)
            { UTrace.TraceOut.Error(ex); }
        }

        #endregion
    }
}
