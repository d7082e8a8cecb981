/*
 * Names MyPlugin as the assembly's plugin class through an attribute; the class itself only loads
 * its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.PanoramaAssistantLauncher.MyPlugin))]

namespace Valletra.RCPlugin.PanoramaAssistantLauncher
{
    public partial class MyPlugin : Plugin
    {
        public MyPlugin()
        {
            // Builds the controls declared in the matching XAML markup; without this call the
            // plugin's content is never created.
            InitializeComponent();
        }


    }
}
