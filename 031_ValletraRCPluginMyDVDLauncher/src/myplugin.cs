/*
 * Names MyPlugin as the assembly's plugin class through an assembly attribute and builds its WPF
 * content when an instance is constructed.
 */
using System.Windows;
using System.Windows.Controls;

[assembly: Valletra.PluginFramework.PluginClassType(typeof(Valletra.RCPlugin.MyDVDLauncher.MyPlugin))]

namespace Valletra.RCPlugin.MyDVDLauncher
{
    /// <summary>
    /// Interaction logic for MyPlugin.xaml
    /// </summary>
    public partial class MyPlugin : Valletra.PluginFramework.Plugin
    {
        public MyPlugin()
        {
            // Builds the markup-defined parts of this partial class; they stay unset until this
            // call returns.
            InitializeComponent();
        }
    }
}
