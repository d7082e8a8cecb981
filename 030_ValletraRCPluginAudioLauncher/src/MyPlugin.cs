/*
 * Declares the plugin type that the assembly-level PluginClassType attribute names, and builds its
 * markup-defined content on construction.
 */
using Valletra.PluginFramework;
using System.Windows;
using Microsoft.Win32;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.AudioLauncher.MyPlugin))]

namespace Valletra.RCPlugin.AudioLauncher
{
    ///<summary>
    /// Interaction logic for MyPlugin.xaml
    ///</summary>

    public partial class MyPlugin : Plugin
    {

        public MyPlugin()
            : base()
        {
            // Without this call, the markup-declared elements and their named fields stay unset.
            InitializeComponent();
        }
    }
}
