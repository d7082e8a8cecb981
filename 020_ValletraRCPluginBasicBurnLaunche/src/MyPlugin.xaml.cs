using System.Windows;
using System.Windows.Controls;

using System.Xml.Serialization;
using Valletra.Metrics;
using Valletra.Infrastructure.PluginRequest;
using Valletra.Infrastructure.OutputHandler;
using Valletra.Infrastructure.NodeHandler;
using Valletra.Infrastructure.ModulePath;
using Valletra.Infrastructure.Services;
using Valletra.Infrastructure.FileHandler;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.BasicBurnLauncher
{
    /// <summary>
    /// Interaction logic for MyPlugin.xaml
    /// </summary>
    public partial class MyPlugin : Plugin
    {
        /// <summary>
        /// The constructor only loads the layout and adds no further setup.
        /// </summary>
        public MyPlugin()
        {
            // Builds the element tree declared in MyPlugin.xaml; without this call the plug-in has
            // no content and shows an empty page.
            InitializeComponent();
        }
    }
}
