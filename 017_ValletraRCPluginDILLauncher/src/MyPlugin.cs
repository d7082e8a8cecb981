using System.Windows;
using System.Windows.Controls;
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.DILLauncher.MyPlugin))]

namespace Valletra.RCPlugin.DILLauncher
{
    /// <summary>The DILLauncher plugin.</summary>
    public partial class MyPlugin : Plugin
    {
        /// <summary>Initializes a new instance of the <see cref="MyPlugin" /> class.</summary>
        public MyPlugin()
        {
            // Loads the layout from MyPlugin.xaml; this partial class has no other content, so the
            // plugin is empty without it.
            InitializeComponent();
        }
    }

}
