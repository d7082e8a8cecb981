/*
 * Builds the jukebox disc options dialog by placing three option pages in its General, QuickFind
 * and BurnAdvanced content areas, each with the same margin. The quick-find page is created only
 * when MyPlugin.ShowQuickFind is true. Otherwise that tab is collapsed and its field stays null.
 * OnSave forwards to each page in order: audio, quick-find, advanced. It checks the same flag
 * before touching the quick-find page. Errors during construction are logged and not rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using PelvaNia.Framework;
using Valletra.PluginFramework;

using Valletra.WPF.Windows.Controls;
using Valletra.WPF.Utils;
using Valletra.RCPlugin.RcBurnSupport;

namespace RcAudio
{
    /// <summary>
    /// Interaction logic for JukeboxDiscOptions.xaml
    /// </summary>
    public partial class JukeboxDiscOptions : RcTaskUI, ISettingsCallback
    {
        //General 
        AudioOptions _AudioOptions = null;
        QuickFindOptions _QuickFindOptions = null;
        Valletra.RCPlugin.RcBurnSupport.AdvancedOptions _BurnAdvancedOptions = null;

        public JukeboxDiscOptions()
        {
            try
            {
                InitializeComponent();

                //
                //General
                _AudioOptions = new AudioOptions();
                _AudioOptions.Margin = new Thickness(10, 10, 10, 0);
                General.Content = (UIElement)_AudioOptions;

                if (MyPlugin.ShowQuickFind == false)
                {
                    QuickFind.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // presentation for "Quick Find" page in the "Burn Options" Dialog
                    _QuickFindOptions = new QuickFindOptions();
                    _QuickFindOptions.Margin = new Thickness(10, 10, 10, 0);
                    QuickFind.Content = (UIElement)_QuickFindOptions;
                }

                // presentation for "Advanced" page 
                _BurnAdvancedOptions = new Valletra.RCPlugin.RcBurnSupport.AdvancedOptions();
                _BurnAdvancedOptions.Margin = new Thickness(10, 10, 10, 0);
                BurnAdvanced.Content = (UIElement)_BurnAdvancedOptions;

            }

            catch (Exception e)
            {
                UTrace.TraceOut.Error(e);
            }
        }
        #region Control Event Handlers
        /// <summary>
        /// Acts only when the command parameter is a HelpArgs, and marks it handled with whatever
        /// LaunchHelp returns for this dialog's help topic.
        /// </summary>
        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Handle Launch Help here.
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchHelp("Jukebox_disc.chm::/rc_jukebox_options.html");
            }
        }
        #endregion 

        public void OnSave()
        {
            _AudioOptions.OnSave();

            // _QuickFindOptions is null when the flag was false at construction, so this check
            // must match the one in the constructor.
            if (MyPlugin.ShowQuickFind == true)
            {
                _QuickFindOptions.OnSave();
            }

            _BurnAdvancedOptions.OnSave();
        }

        public void OnRestoreDefaults()
        {
            // Resets the shared RcAudio settings object, which the quick-find page also binds to.
            // Only the advanced burn page gets its own restore call here.
            PluginMgr.Current.RestoreDefaultSettings(RcAudio.Properties.Settings.Default);
            _BurnAdvancedOptions.OnRestoreDefaults();

        }
    }

}
