/*
 * Names MyPlugin as the assembly's plugin class through an assembly-level attribute and builds its
 * XAML-declared interface on construction.
 */
using System.Windows;
using System.Windows.Controls;

using System.Xml.Serialization;
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.BasicBurnLauncher.MyPlugin))]

namespace Valletra.RCPlugin.BasicBurnLauncher
{
    /// <summary>
    /// Interaction logic for MyPlugin.xaml
    /// </summary>
    public partial class MyPlugin : Plugin
    {
        public MyPlugin()
        {
            // Loads the XAML markup; controls named there are only available after this call
            // returns.
            InitializeComponent();
        }
    }
}
