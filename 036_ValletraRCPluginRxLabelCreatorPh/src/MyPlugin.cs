/*
 * Names MyPlugin as the assembly's plugin class through the PluginClassType attribute; the
 * constructor's only work is setting up the component.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using Valletra.PluginFramework;
using System.Windows.Media.Animation;
using System.Resources;


[assembly: PluginClassType(typeof(Valletra.RCPlugin.RxLabelCreatorPhotoLauncher.MyPlugin))]

namespace Valletra.RCPlugin.RxLabelCreatorPhotoLauncher
{
    /// <summary>
    /// Plugin
    /// </summary>
    public partial class MyPlugin : Plugin
    {
        /// <summary>
        /// Class constructor
        /// </summary>

        public MyPlugin()
        {
            // This part of the partial class declares InitializeComponent nowhere, so its
            // behaviour lives in another part.
            InitializeComponent();
        }
    }
}
