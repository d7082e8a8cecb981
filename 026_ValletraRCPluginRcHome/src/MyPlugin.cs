/*
 * Registers MyPlugin as the assembly's plugin class through an assembly attribute, and exposes the
 * RcHome settings singleton through ISettingsProvider.
 */
using System.Windows;
using PelvaNia.Framework;
using Valletra.PluginFramework;
using Valletra.RCPlugin.RcHome.Properties;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.RcHome.MyPlugin))]

namespace Valletra.RCPlugin.RcHome
{
    public partial class MyPlugin : Plugin, ISettingsProvider
    {
        public System.Configuration.ApplicationSettingsBase Settings
        {
            // This is the same shared instance the guide task pages read and save.
            get { return RcHome.Properties.Settings.Default; }
        }

        public MyPlugin()
        {
            InitializeComponent();
        }
    }
}
