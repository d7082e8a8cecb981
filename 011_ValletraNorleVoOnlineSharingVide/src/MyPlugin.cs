/*
 * Shows or hides one of this plugin's task items according to whether the online category is
 * enabled. The constructor subscribes to the enable-change event, then applies the hidden state
 * once at startup if the category is already off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.NorleVo.OnlineSharingVideo.MyPlugin))]

namespace Valletra.NorleVo.OnlineSharingVideo
{
    /// <summary>
    /// Interaction logic for MyPlugin.xaml
    /// </summary>
    public partial class MyPlugin : Valletra.PluginFramework.Plugin
    {
        public MyPlugin()
        {
            InitializeComponent();

            // Later changes to the online setting reach the task through this handler.
            PluginMgr.Current.OnEnableOnlineCategory += new PluginMgr.EnableOnlineCategoryDelegate(Current_OnEnableOnlineCategory);

            Framework.UTrace.TraceOut.Info("===!!!In MyPlugin(): PluginMgr.Current.EnableOnlineCategory = {0}", PluginMgr.Current.EnableOnlineCategory);
            // Only the disabled case is applied here. When the category is enabled, the task keeps
            // the state it was loaded with.
            if (!PluginMgr.Current.EnableOnlineCategory)
            {
                Current_OnEnableOnlineCategory(false);
            }
        }

        private void Current_OnEnableOnlineCategory(bool bEnabled)
        {
            Framework.UTrace.TraceOut.Info("===!!!Current_OnEnableOnlineCategory() called, bEnabled = {0}", bEnabled);
            foreach (Task task in this.TaskItems)
            {
                // The key match ignores case. Only the first matching task changes, because the
                // loop breaks after it.
                if (string.Compare(task.Key, "395B2CF4-1600-4a76-8FEF-AEEEC9D6AB71", true) == 0)
                {
                    Framework.UTrace.TraceOut.Info("===!!!before setting, task.State = {0}", task.State);
                    // True maps to Normal and false to Hidden. If no task has the key, nothing
                    // changes.
                    if (bEnabled)
                        task.State = Task.TaskState.Normal;
                    else
                        task.State = Task.TaskState.Hidden;
                    Framework.UTrace.TraceOut.Info("===!!!after setting, task.State = {0}", task.State);
                    break;
                }
            }
        }
    }
}
