/*
 * Names MyPlugin as the assembly's plugin class and builds its XAML-defined controls on
 * construction.
 */
using System.Windows.Controls;

[assembly: Valletra.PluginFramework.PluginClassType(typeof(Valletra.RCPlugin.PhotoProjectsLauncher.MyPlugin))]

namespace Valletra.RCPlugin.PhotoProjectsLauncher
{
    /// <summary>
    /// My plugin
    /// </summary>
    public partial class MyPlugin
    {
        public MyPlugin()
        {
            // Named XAML elements stay null until this call loads the markup.
            this.InitializeComponent();
        }
    }
}
