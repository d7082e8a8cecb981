using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// The RcBurnSupport plugin: it offers the disc-burning engine as a service and its burn
    /// settings as read-only settings.
    /// </summary>
    public partial class MyPlugin : Plugin, IReadOnlySettingsProvider
    {
        private BurnSettings _BurnSettings = new BurnSettings();

        public MyPlugin()
        {
            InitializeComponent();
        }

        public IReadOnlySettings ReadOnlySettings
        {
            get { return _BurnSettings; }
        }
    }
}
