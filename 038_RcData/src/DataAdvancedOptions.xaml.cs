/*
 * Maps two stored settings to list indexes: ShowSettings selects them, OnSave writes the selected
 * indexes back, and OnRestoreDefaults resets every setting before showing them again.
 */
using PelvaNia.Framework;
using Valletra.PluginFramework;
using RcData.Properties;

namespace RcData
{
    /// <summary>
    /// The data disc task's advanced option page: the record type and the file system.
    /// </summary>
    public partial class DataAdvancedOptions : RcTaskUI, ISettingsCallback
    {
        public DataAdvancedOptions()
        {
            InitializeComponent();
            ShowSettings();
        }

        private void ShowSettings()
        {
            // Each list's item order must match the values DataDiscJob.Configure reads, since the
            // index is the stored value.
            RecordType.SelectedIndex = (int)Settings.Default.RecordType;
            FileSystem.SelectedIndex = (int)Settings.Default.FileSystem;
        }

        public void OnSave()
        {
            Settings.Default.RecordType = (uint)RecordType.SelectedIndex;
            Settings.Default.FileSystem = (uint)FileSystem.SelectedIndex;
        }

        public void OnRestoreDefaults()
        {
            Settings.Default.Reset();
            ShowSettings();
        }
    }
}
