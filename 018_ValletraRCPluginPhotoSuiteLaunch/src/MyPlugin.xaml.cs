/*
 * Names MyPlugin to the plugin framework through an assembly attribute; its constructor loads the
 * component defined in the XAML part.
 */
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.PhotoSuiteLauncher.MyPlugin))]

namespace Valletra.RCPlugin.PhotoSuiteLauncher {
    public partial class MyPlugin : Plugin {
        public MyPlugin() {
            InitializeComponent();
        }
    }
}
