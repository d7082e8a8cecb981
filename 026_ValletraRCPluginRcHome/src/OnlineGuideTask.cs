using System;
using System.Windows;
using System.Windows.Input;
using System.IO;
using PelvaNia.Framework;
using PelvaNia.Framework.Utils;
using Valletra.PluginFramework;
using Valletra.WPF.Windows.Controls;
using Valletra.RCPlugin.RcHome.Properties;
using Valletra.WPF.Utils;

namespace Valletra.RCPlugin.RcHome
{
    public partial class OnlineGuideTask : RcTaskUI
    {
        public OnlineGuideTask()
        {
            InitializeComponent();

            // Wire up OnEnableOnlineCategory delegate
            PluginMgr.Current.OnEnableOnlineCategory += Current_OnEnableOnlineContent;
            PluginMgr.Current.OnEnableAnimations += Current_OnEnableAnimations;

            // Add in web services panel
            _SetupWebServices();
        }

        #region event handlers, menus and navigation

        private void cmdBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is HelpArgs)
            {
                string helpFile = (this.TaskInfo as GuidePageTask).HelpFile;
                string helpTopic = (this.TaskInfo as GuidePageTask).HelpTopic;
                if (!string.IsNullOrEmpty(helpFile) || !string.IsNullOrEmpty(helpTopic))
                {
                    (e.Parameter as HelpArgs).Handled = Help.LaunchHelp(string.Format("{0}::/{1}", helpFile, helpTopic));
                }
            }
        }

        /// <summary>
        /// Collapses the whole page, not just the frame, when online content is off.
        /// </summary>
        private void Current_OnEnableOnlineContent(bool bEnabled)
        {
            // If online content is not enabled collapse, else show
            if (false == bEnabled)
            {
                Visibility = Visibility.Collapsed;
            }
            else
            {
                Visibility = Visibility.Visible;
            }

            // Toggle online content accordingly
            WebServices.EnableOnline = bEnabled;
        }

        private void Current_OnEnableAnimations(bool bEnabled)
        {
            WebServices.EnableAnimations = bEnabled;
        }

        #endregion

        #region helper utility methods

        /// <summary>
        /// The local file is used only if it exists; otherwise OfflineContent is empty. Online
        /// loading follows the online-category setting.
        /// </summary>
        private void _SetupWebServices()
        {
            // If this is the first time coming to the tabbed page, set the first OL click date but only once
            if (String.IsNullOrEmpty(Settings.Default.FirstOnlineTabClickDate))
            {
                // Set only while the setting is empty, which it is by default, so the first
                // visit's time is kept. DateTime.Now.ToString() uses the current culture's format.
                Settings.Default.FirstOnlineTabClickDate = (DateTime.Now).ToString();
            }

            // The stored date goes into the redirect query as written.
            WebServices.OnlineContent = ((RcPluginMgr)PluginMgr.Current).CreateRedirectURL(String.Format("WebServices&fc={0}", Settings.Default.FirstOnlineTabClickDate));

            // Set offline content
            string offlineContentPath = Functions.GetOfflineContentPath();

            // Note that we hardcode the filename and suffix here
            WebServices.OfflineContent = ((File.Exists(Path.Combine(offlineContentPath, "Online_WebServices.html"))) ? Path.Combine(offlineContentPath, "Online_WebServices.html") : string.Empty);

            // Enable online content based on PluginMgr setting
            WebServices.EnableOnline = PluginMgr.Current.EnableOnlineCategory;

            // Enable animations
            WebServices.EnableAnimations = PluginMgr.Current.EnableAnimations;
        }

        #endregion
    }
}
