/*
 * Shows the spanning and verify settings as two check boxes and saves them back, VerifyDiscs as
 * the number 1 or 0; restoring defaults resets every setting and shows them again.
 */
using PelvaNia.Framework;
using Valletra.PluginFramework;
using RcData.Properties;

namespace RcData
{
    /// <summary>
    /// The data disc task's option page: spanning and verifying.
    /// </summary>
    public partial class DataDiscOptions : RcTaskUI, ISettingsCallback
    {
        public DataDiscOptions()
        {
            InitializeComponent();
            ShowSettings();
        }

        private void ShowSettings()
        {
            EnableSpanning.IsChecked = Settings.Default.EnableSpanning;
            VerifyDiscs.IsChecked = (Settings.Default.VerifyDiscs != 0);
        }

        public void OnSave()
        {
            // IsChecked is nullable; comparing with true saves an unset box as off.
            Settings.Default.EnableSpanning = (EnableSpanning.IsChecked == true);
            Settings.Default.VerifyDiscs = (VerifyDiscs.IsChecked == true) ? 1u : 0u;
        }

        public void OnRestoreDefaults()
        {
            Settings.Default.Reset();
            ShowSettings();
        }
    }
}
