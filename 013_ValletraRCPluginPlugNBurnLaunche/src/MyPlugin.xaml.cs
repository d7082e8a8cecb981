/*
 * Marks MyPlugin as the assembly's plugin class through an assembly attribute, and builds its
 * XAML-defined content on construction.
 */
using System.Windows;
using System.Windows.Controls;
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.PlugNBurnLauncher.MyPlugin))]

namespace Valletra.RCPlugin.PlugNBurnLauncher
{
    public partial class MyPlugin : Valletra.PluginFramework.Plugin
    {
        public MyPlugin()
        {
            // Loads the paired XAML markup, so named controls stay null until this call runs.
            InitializeComponent();
        }
    }
}
