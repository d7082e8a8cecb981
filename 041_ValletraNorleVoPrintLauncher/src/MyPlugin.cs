/*
 * Names MyPlugin as the plugin class in an assembly attribute; its constructor runs
 * InitializeComponent.
 */
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.NorleVo.PrintLauncher.MyPlugin))]

namespace Valletra.NorleVo.PrintLauncher
{
    public partial class MyPlugin : Plugin
    {
        public MyPlugin()
        {
            InitializeComponent();
        }
    }
}
