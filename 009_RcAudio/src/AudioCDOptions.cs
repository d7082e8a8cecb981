/*
 * Builds the audio CD options page. Two checkboxes and a slider are bound straight to
 * Settings.Default, while the general, quick-find and advanced burn pages are hosted as child
 * controls created in the constructor. Edits stay in the controls until OnSave pushes the
 * bindings, asks each child page to save, and only then writes Settings.Default to storage. The
 * quick-find page is created only when MyPlugin.ShowQuickFind is true, and the same flag gates its
 * save.
 */
using PelvaNia.Framework;
using Valletra.PluginFramework;
using System.Windows;
using System.Windows.Controls;
using Valletra.WPF.Utils;
using Valletra.WPF.Windows;
using Valletra.RCPlugin.RcBurnSupport;
using RcAudio.Properties;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace RcAudio
{
    public partial class AudioCDOptions : RcTaskUI, ISettingsCallback
    {
        /// <summary>
        /// The child pages are kept so OnSave and OnRestoreDefaults can reach them.
        /// _QuickFindOptions stays null when quick find is hidden.
        /// </summary>
        private AdvancedOptions _BurnAdvancedOptions;
        private AudioOptions _AudioOptions;
        private QuickFindOptions _QuickFindOptions;

        public AudioCDOptions()
        {
            InitializeComponent();
 
            InitialAudioEQ();

            _AudioOptions = new AudioOptions();
            _AudioOptions.Margin = new Thickness(10, 10, 10, 0);
            General.Content = _AudioOptions;

            if (!MyPlugin.ShowQuickFind)
            {
                QuickFind.Visibility = Visibility.Collapsed;
            }
            else
            {
                _QuickFindOptions = new QuickFindOptions();
                _QuickFindOptions.Margin = new Thickness(10, 10, 10, 0);
                QuickFind.Content = _QuickFindOptions;
            }

            _BurnAdvancedOptions = new AdvancedOptions();
            _BurnAdvancedOptions.Margin = new Thickness(10, 10, 10, 0);
            BurnAdvanced.Content = _BurnAdvancedOptions;
        }

        /// <summary>
        /// With the Explicit update trigger, toggling a box or moving the slider does not change
        /// Settings.Default. The values reach it only when OnSave calls UpdateSource, so closing
        /// without saving discards them.
        /// </summary>
        private void InitialAudioEQ()
        {
            Binding newBinding = new Binding("ReduceBackgroundNoise");
            newBinding.Source = Settings.Default;
            newBinding.Mode = BindingMode.TwoWay;
            newBinding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            PreEmphasisCheckBox.SetBinding(CheckBox.IsCheckedProperty, newBinding);

            newBinding = new Binding("NormalizeTracks");
            newBinding.Source = Settings.Default;
            newBinding.Mode = BindingMode.TwoWay;
            newBinding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            NormalizeCheckBox.SetBinding(CheckBox.IsCheckedProperty, newBinding);

            newBinding = new Binding("NormalizeTracksPercentage");
            newBinding.Source = Settings.Default;
            newBinding.Mode = BindingMode.TwoWay;
            newBinding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            NormalizeSlider.SetBinding(Slider.ValueProperty, newBinding);
        }

        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Handled reports whether the help topic opened, as returned by Help.LaunchHelp.
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                (e.Parameter as HelpArgs).Handled = Help.LaunchHelp("Audio_CD.chm::/rc_audio_options.html");
            }
        }

        public void OnSave()
        {
            // The bindings are pushed before Settings.Default.Save below. Reversing the order
            // would write the old values.
            PreEmphasisCheckBox.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            NormalizeCheckBox.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            NormalizeSlider.GetBindingExpression(Slider.ValueProperty).UpdateSource();

            _AudioOptions.OnSave();

            if (MyPlugin.ShowQuickFind)
            {
                _QuickFindOptions.OnSave();
            }

            _BurnAdvancedOptions.OnSave();

            Settings.Default.Save();
        }

        public void OnRestoreDefaults()
        {
            // Resets Settings.Default through the plugin manager and then resets the advanced
            // page. The general and quick-find pages are not called here.
            PluginMgr.Current.RestoreDefaultSettings(RcAudio.Properties.Settings.Default);
            _BurnAdvancedOptions.OnRestoreDefaults();
        }

    }
}
