/*
 * Declares MyPlugin as the assembly's plugin class through an assembly attribute, and builds its
 * XAML-defined content when constructed.
 */
using Valletra.PluginFramework;
using System.Windows.Controls;
using System.Windows;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.SlideShowLauncher.MyPlugin))]

namespace Valletra.RCPlugin.SlideShowLauncher
{
    /// <summary>
    /// Interaction logic for MyPlugin.xaml
    /// </summary>
    public partial class MyPlugin : Plugin
    {
        public MyPlugin()
        {
            // Loads the companion XAML markup; without this call, the plugin's declared elements
            // are never created.
            InitializeComponent();
        }
    }
}
