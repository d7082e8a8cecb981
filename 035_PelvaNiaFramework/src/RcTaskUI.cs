/*
 * Extends TaskUI with the three screen models a task uses (progress, error and completion) and a
 * TaskUIState dependency property. Each model is created on first read with this control as its
 * CommandTarget, so commands raised from the host's panels are routed through this control.
 * TaskUIState and NeedsAttention both write the owning Task's NeedsAttention: an error state
 * forces it to true, and any other state passes on the control's own flag. The control also
 * releases, through PathLocker, every path locked under its task's key.
 */
using Valletra.PluginFramework;
using System.Windows;

namespace PelvaNia.Framework
{
    public class RcTaskUI : TaskUI
    {
        private ProgressInfo _ProgressData;
        private ErrorInfo _ErrorData;
        private CompleteInfo _CompleteData;

        public static DependencyProperty TaskUIStateProperty;

        static RcTaskUI()
        {
            // Registered with a default of Normal, so a new control reads as Normal until it is
            // set.
            TaskUIStateProperty = DependencyProperty.Register("TaskUIState", typeof(TaskUIState), typeof(RcTaskUI), new PropertyMetadata(TaskUIState.Normal));
        }
        /// <summary>
        /// Created on first read and never replaced, so bindings to it stay valid for the control's
        /// life. The host's panel executes its commands on CommandTarget, this screen.
        /// </summary>
        public ProgressInfo ProgressData
        {
            get
            {
                if (_ProgressData == null)
                {
                    _ProgressData = new ProgressInfo();
                    _ProgressData.CommandTarget = this;
                }
                return _ProgressData;
            }
        }
        /// <summary>
        /// Same lazy creation as ProgressData, with the same lifetime and command target.
        /// </summary>
        public CompleteInfo CompleteData
        {
            get
            {
                if (_CompleteData == null)
                {
                    _CompleteData = new CompleteInfo();
                    _CompleteData.CommandTarget = this;
                }
                return _CompleteData;
            }
        }

        public ErrorInfo ErrorData
        {
            get
            {
                if (_ErrorData == null)
                {
                    _ErrorData = new ErrorInfo();
                    _ErrorData.CommandTarget = this;
                }
                return _ErrorData;
            }
        }

        /// <summary>
        /// Releases every PathLocker entry held under this task's key; does nothing while TaskInfo
        /// is null.
        /// </summary>
        public void UnlockPaths()
        {
            if (TaskInfo != null)
            {
                PathLocker.UnlockPaths(((Task)TaskInfo).Key);
            }
        }

        /// <summary>
        /// Builds a plugin manager holding only the given plugin, starts its task and option
        /// services in that order, and stores it in application resources under PluginMgrKey,
        /// replacing any manager already there.
        /// </summary>
        protected void IntializePluginMgrForDesigner(Plugin newPluginToAdd)
        {
            RcPluginMgr mgr = new RcPluginMgr();
            mgr.AddPlugin(newPluginToAdd);

            // need to init app resources, like option values and other tasks to show office integration.
            mgr.StartupServices(StartupKind.Tasks);
            mgr.StartupServices(StartupKind.Options);

            Application.Current.Resources[PluginMgr.PluginMgrKey] = mgr;
        }

        #region TaskUIState

		public TaskUIState TaskUIState
		{
			get { return (TaskUIState)GetValue(TaskUIStateProperty); }
			// Moving to ErrorAtStart or ErrorDuringProgress marks the Task as needing attention.
			// Any other state restores the control's own NeedsAttention to it. Bindings and
			// animations call SetValue directly and skip this wrapper, so they skip this sync as
			// well.
			set { if (TaskInfo != null)
                    {
                        if (value == TaskUIState.ErrorAtStart ||
                            value == TaskUIState.ErrorDuringProgress)
                        {
                            ((Task)TaskInfo).NeedsAttention = true;
                        }
                        else
                        {
                            ((Task)TaskInfo).NeedsAttention = NeedsAttention; 
                        }
                    }
                SetValue(TaskUIStateProperty, value); NotifyPropertyChanged("TaskUIState"); }
		}
		#endregion

        #region NeedsAttention

        public override bool NeedsAttention
        {
            get { return _NeedsAttention; }
            // While the state is an error, the Task stays flagged whatever value is given. The
            // value is still stored here, so a later state change through TaskUIState passes it
            // on.
            set 
            {
                if (TaskInfo != null)
                {
                    if (TaskUIState == TaskUIState.ErrorAtStart ||
                        TaskUIState == TaskUIState.ErrorDuringProgress)
                    {
                        ((Task)TaskInfo).NeedsAttention = true;
                    }
                    else
                    {
                        ((Task)TaskInfo).NeedsAttention = value;
                    }
                }
                _NeedsAttention = value;
                NotifyPropertyChanged("NeedsAttention");
            }
        }
        #endregion
 
    }
}
