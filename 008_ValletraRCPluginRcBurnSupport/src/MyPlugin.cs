using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>The RcBurnSupport plugin: it offers the disc-burning engine as a service.</summary>
    public partial class MyPlugin : Plugin
    {
        public MyPlugin()
        {
            InitializeComponent();
        }
    }
}
