/*
 * Tags the assembly with MyPlugin's type as its plugin class, and the class's own code is just a
 * constructor that runs InitializeComponent.
 */
[assembly: Valletra.PluginFramework.PluginClassType(typeof(Valletra.RCPlugin.RxLabelCreatorDataLauncher.MyPlugin))]

namespace Valletra.RCPlugin.RxLabelCreatorDataLauncher
{
    /// <summary>
    /// MyPlugin
    /// </summary>
    public partial class MyPlugin : Valletra.PluginFramework.Plugin
    {		
		/// <summary>
        /// Constructor
        /// </summary>
        public MyPlugin()
        {
            // All construction work happens in this call, since the constructor does nothing else.
            InitializeComponent();
        }
    }
}
