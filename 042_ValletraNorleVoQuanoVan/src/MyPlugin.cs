/*
 * Points an assembly-level framework attribute at MyPlugin, whose constructor builds its
 * XAML-defined interface.
 */
using System.Windows;
using System.Windows.Controls;
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.NorleVo.QuanoVan.MyPlugin))]

namespace Valletra.NorleVo.QuanoVan
{
	/// <summary>
	/// Interaction logic for MyPlugin.xaml
	/// </summary>
	public partial class MyPlugin : Plugin
	{
		public MyPlugin()
		{
			// Loads the matching XAML markup; named controls stay unset until this runs.
			this.InitializeComponent();
		}
	}
}
