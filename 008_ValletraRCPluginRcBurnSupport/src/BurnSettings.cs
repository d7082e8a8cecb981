using RCEngineLib;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>Sets up a recording task with the burn settings the user chose.</summary>
    public interface IBurnSettingsConfigHelper
    {
        void ConfigTaskWithSettings(RecordDiscTaskPx task);
    }

    /// <summary>
    /// The plugin's read-only settings (PluginMgr.ReadOnlySettings under the plugin's key), which
    /// also set up the burn tasks' recordings.
    /// </summary>
    public class BurnSettings : IReadOnlySettings, IBurnSettingsConfigHelper
    {
        public object this[string property]
        {
            get { return global::RcBurnSupport.Properties.Settings.Default[property]; }
        }

        public void ConfigTaskWithSettings(RecordDiscTaskPx task)
        {
            task.Overburn = global::RcBurnSupport.Properties.Settings.Default.EnableOverburn;
        }
    }
}
