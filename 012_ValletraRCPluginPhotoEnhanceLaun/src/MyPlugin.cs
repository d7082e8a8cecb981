/*
 * Registers MyPlugin as the assembly's plugin class through a framework attribute; the plugin's
 * content comes from its paired XAML markup.
 */
[assembly: Valletra.PluginFramework.PluginClassType(typeof(Valletra.RCPlugin.PhotoEnhanceLauncher.MyPlugin))]

namespace Valletra.RCPlugin.PhotoEnhanceLauncher
{
    using Valletra.PluginFramework;
    using System.Windows;

    /// <summary>
    /// Interaction logic for MyPlugin.xaml
    /// </summary>
    public partial class MyPlugin : Plugin
    {
        public MyPlugin()
        {
            // Builds the elements declared in MyPlugin.xaml, so named elements stay null until
            // this runs.
            this.InitializeComponent();
        }
    }
}
