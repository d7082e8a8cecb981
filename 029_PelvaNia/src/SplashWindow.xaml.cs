using System;
using System.Windows;

using Valletra.PluginFramework;
using Valletra.WPF.Windows;
using PelvaNia.Framework;

namespace PelvaNia
{
    /// <summary>
    /// The splash shown while App loads the plugins. It names each plugin and task as the plugin
    /// manager reports loading it.
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            InitializeComponent();
            _ProductName.Text = RxCertificates.ProductName;

            PluginMgr.Current.OnPluginLoading += new PluginMgr.PluginLoadingDelegate(Current_OnPluginLoading);
            PluginMgr.Current.OnTaskLoading += new PluginMgr.TaskLoadingDelegate(Current_OnTaskLoading);
            PluginMgr.Current.OnPluginsSearched += new PluginMgr.PluginsSearchedDelegate(Current_OnPluginsSearched);
        }

        void Current_OnPluginLoading(string pluginLoaded)
        {
            ShowLoading(pluginLoaded);
        }

        void Current_OnTaskLoading(string taskLoaded)
        {
            ShowLoading(taskLoaded);
        }

        void Current_OnPluginsSearched()
        {
            ShowLoading(string.Empty);
        }

        /// <summary>
        /// Loading runs on the UI thread, so the queued rendering is let through after each name.
        /// </summary>
        private void ShowLoading(string name)
        {
            _LoadingText.Text = name;
            ((ApplicationBase)Application.Current).DoEvents();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            PluginMgr.Current.OnPluginLoading -= new PluginMgr.PluginLoadingDelegate(Current_OnPluginLoading);
            PluginMgr.Current.OnTaskLoading -= new PluginMgr.TaskLoadingDelegate(Current_OnTaskLoading);
            PluginMgr.Current.OnPluginsSearched -= new PluginMgr.PluginsSearchedDelegate(Current_OnPluginsSearched);
        }
    }
}
