/*
 * Shows or hides one task of this plugin according to the plugin manager's online-category flag.
 * The constructor subscribes the handler to the manager's enable event and, when the flag is
 * already false, calls the handler directly so the task starts hidden without waiting for an
 * event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.OnlineSharingPhoto.MyPlugin))]

namespace Valletra.RCPlugin.OnlineSharingPhoto
{
    //NOTE: MyPlugin derives from Valletra.PluginFramework.Plugin
    public partial class MyPlugin : Plugin
    {
        public MyPlugin()
        {
            InitializeComponent();

            PluginMgr.Current.OnEnableOnlineCategory += new PluginMgr.EnableOnlineCategoryDelegate(Current_OnEnableOnlineCategory);
            Framework.UTrace.TraceOut.Info("===!!!In MyPlugin(): PluginMgr.Current.EnableOnlineCategory = {0}", PluginMgr.Current.EnableOnlineCategory);

            // Only the disabled case is applied here, so when enabled the task keeps the state it
            // was initialized with.
            if (!PluginMgr.Current.EnableOnlineCategory)
            {
                Current_OnEnableOnlineCategory(false);
            }
        }
        void Current_OnEnableOnlineCategory(bool bEnabled)
        {
            Framework.UTrace.TraceOut.Info("===!!!Current_OnEnableOnlineCategory() called, bEnabled = {0}", bEnabled);

            // The key match ignores case, and only the first matching task changes; if none
            // matches, nothing happens.
            foreach (Task task in TaskItems)
            {
                if (String.Compare(task.Key, "8426AC82-4E0B-4363-A09F-BFC714D88B0F", true) == 0)
                {
                    Framework.UTrace.TraceOut.Info("===!!!before setting, task.State = {0}", task.State);

                    // Enabling sets Normal, not the task's earlier state.
                    task.State = bEnabled ? Task.TaskState.Normal : Task.TaskState.Hidden;

                    Framework.UTrace.TraceOut.Info("===!!!after setting, task.State = {0}", task.State);
                    break;
                }
            }
        }
    }
}
