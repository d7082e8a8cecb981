/*
 * Registers MyPlugin with the plugin framework through an assembly attribute naming its type, and
 * builds the plugin's XAML-declared content on construction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

[assembly: Valletra.PluginFramework.PluginClassType(typeof(Valletra.RCPlugin.RxLabelCreatorVideoLauncher.MyPlugin))]

namespace Valletra.RCPlugin.RxLabelCreatorVideoLauncher
{
	public partial class MyPlugin : Valletra.PluginFramework.Plugin
	{
		public MyPlugin()
		{
			// Loads the elements declared in the companion XAML markup, so they exist before
			// anything in this class uses them.
			InitializeComponent();
		}
	} // End of MyPlugin class
} // End of RxLabelCreatorVideoLauncher namespace
