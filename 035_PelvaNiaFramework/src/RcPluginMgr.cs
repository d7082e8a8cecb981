/*
 * Extends the plugin manager with two events for the host: one that turns a parameter into a
 * redirect URL, and one raised when any task UI's TaskUIState changes.
 */
using System.Windows;
using System.ComponentModel;
using System.Xml.Serialization;
using Valletra.PluginFramework;

namespace PelvaNia.Framework
{
    public class RcPluginMgr : PluginMgr
    {
        // *** Classes/Enums/Structs/Delegates ***
        public delegate string CreateRedirectURLDelegate(string redirectParam);
        public delegate void TaskUIStateChangedDelegate(RcTaskUI taskUI, TaskUIState taskUIState);

        // *** Events ***
        public event CreateRedirectURLDelegate OnCreateRedirectURL;
        public event TaskUIStateChangedDelegate OnTaskUIStateChanged;

        // *** Methods ***
        public string CreateRedirectURL(string redirectParam)
        {
            // With no subscriber the result is string.Empty; with several, the last delegate's
            // return value is used.
            string result = string.Empty;
            if (OnCreateRedirectURL != null)
                result = OnCreateRedirectURL(redirectParam);
            return result;
        }


        // Overridden to handle our own TaskUIStateChanged event
        protected override void TaskUIPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Send off to our base class
            base.TaskUIPropertyChangedHandler(sender, e);
            
            // The base handler runs first; the event then fires only for TaskUIState changes.
            RcTaskUI taskUI = sender as RcTaskUI;
            if (e.PropertyName == "TaskUIState" && OnTaskUIStateChanged != null)
            {
                OnTaskUIStateChanged(taskUI, taskUI.TaskUIState);
            }
        }
    }
}
