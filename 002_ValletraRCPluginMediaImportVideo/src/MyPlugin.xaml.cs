/*
 * The assembly attribute names MyPlugin, a Plugin subclass whose constructor loads the content
 * declared in MyPlugin.xaml.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.MediaImportVideoLauncher.MyPlugin))]

namespace Valletra.RCPlugin.MediaImportVideoLauncher
{
    /// <summary>
    /// Interaction logic for MyPlugin.xaml
    /// </summary>
    public partial class MyPlugin : Plugin
    {
        public MyPlugin()
        {
            // Loads the XAML markup; named elements are unset until this runs.
            InitializeComponent();
        }

    }
}
