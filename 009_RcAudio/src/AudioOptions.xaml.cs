/*
 * Options page for the audio plugin that binds one warning checkbox to the plugin settings. It
 * answers the settings host's save, restore-defaults and help requests. The checkbox value reaches
 * the settings only when OnSave pushes the binding, after which the settings are saved.
 */
#region Using Directives

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

using PelvaNia;
using PelvaNia.Framework;

using Valletra.WPF.Utils;

using Category = Valletra.PluginFramework.Category;
using ISettingsCallback = Valletra.PluginFramework.ISettingsCallback;
using PluginMgr = Valletra.PluginFramework.PluginMgr;

#endregion

namespace RcAudio
{
    /// <summary>
    /// The audio options UI
    /// </summary>
    public partial class AudioOptions : RcTaskUI, ISettingsCallback
    {
        public AudioOptions()
        {
            InitializeComponent();

            // Explicit updates keep checkbox changes out of the settings until OnSave calls
            // UpdateSource.
            Binding DiscsNotAppendableBinding = new Binding("WarnDiscsNotAppendable");
            DiscsNotAppendableBinding.Source = Properties.Settings.Default;
            DiscsNotAppendableBinding.Mode = BindingMode.TwoWay;
            DiscsNotAppendableBinding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            WarnDiscsNotAppendableCheckBox.SetBinding(CheckBox.IsCheckedProperty, DiscsNotAppendableBinding);
        }

        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only HelpArgs parameters are handled, and Handled takes the result of opening the
            // help page.
            if ((e.Parameter != null) && (e.Parameter is HelpArgs))
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchHelp(@"Audio.chm::/rc_audio_options.html");
            }
        }

        #region ISettingsCallback Members

        public void OnSave()
        {
            WarnDiscsNotAppendableCheckBox.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            Properties.Settings.Default.Save();
        }

        public void OnRestoreDefaults()
        {
            // Passes the plugin's settings to the plugin manager to restore their defaults.
            PluginMgr.Current.RestoreDefaultSettings(Properties.Settings.Default);
        }

        #endregion
    }
}
