using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;

using Valletra.PluginFramework;
using Valletra.WPF.Windows;

namespace PelvaNia
{
    /// <summary>
    /// Interaction logic for MainOptions.xaml
    /// </summary>
    public partial class MainOptions : Window
    {
        /// <summary>
        /// Stays false unless OK is pressed, so closing through the title bar or Escape counts as
        /// Cancel and reloads settings.
        /// </summary>
        bool _SaveSettings = false;
        Task _CallingTask;
        CollectionViewSource _activeTasksView;

        public MainOptions(Task callingTask)
        {
            this.InitializeComponent();

            // Only a guide page caller retitles the dialog as Preferences; every other caller
            // keeps the title from the markup.
            if (callingTask is GuidePageTask)
            {
                this.Title = Properties.Resources.RcsPreferencesDlgTitle;
            }

            // The filter is applied before the first selection, so offline panels can never be
            // chosen as the initial task.
            this.FilterOptionTasks();

            this._activeTasksView =
                TryFindResource("RcrActiveOptionTasksViewSource") as CollectionViewSource;
            // This subscription is removed again in OnClosed; without that the plugin manager
            // would keep the closed window alive and keep calling into it.
            PluginMgr.Current.OnOptionTaskSelected +=
                new PluginMgr.OptionTaskSelectedDelegate(Current_OnOptionTaskSelected);

            this._CallingTask = callingTask;

            this.Loaded += new RoutedEventHandler(MainOptions_Loaded);
            this.KeyDown += new KeyEventHandler(MainOptions_KeyDown);
        }

        void MainOptions_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F1:
                    this.OnHelp();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the current option task ui.
        /// </summary>
        public TaskUI GetCurrentTask()
        {
            TaskUI currentTask = null;
            // Returns null when the view resource is missing or nothing is selected yet.
            if (this._activeTasksView != null && this._activeTasksView.View.CurrentItem != null)
            {
                currentTask = this._activeTasksView.View.CurrentItem as TaskUI;
            }
            return currentTask;
        }

        /// <summary>
        /// Invoked when the main options help is executed.
        /// </summary>
        public void OnHelp()
        {
            Framework.HelpArgs args = new Framework.HelpArgs();
            TaskUI currentTask = this.GetCurrentTask();
            if (currentTask != null)
            {
                // The selected panel gets first chance to open its own help page; the general
                // options page is the fallback when nobody marks the arguments as handled.
                Framework.PluginCommands.HelpCommand.Execute( args, currentTask );
            }
            if (!args.Handled)
            {
                Valletra.WPF.Utils.Help.LaunchHelp("RC_Online_Help.chm::/RC_main_options.html");
            }
        }

        void FilterOptionTasks()
        {
            CollectionViewSource _TasksView =
                TryFindResource("RcrOptionTasksGroupViewSource") as CollectionViewSource;
            // This removes disallowed option panels from the main option panel
            // It does not prevent the Plugin from registering the panel.
            _TasksView.View.Filter = delegate(object item)
            {
                Task tItem = item as Task;
                bool retVal = false;

                // Only panels whose task is offline are hidden; every other state stays listed.
                if (tItem.State != Task.TaskState.Offline)
                {
                    retVal = true;
                }
                return retVal;
            };
        }

        void MainOptions_Loaded(object sender, RoutedEventArgs e)
        {
            this.SelectInitialOption();
        }

        void SelectInitialOption()
        {
            // Get the Option Tasks list and find the first available 
            CollectionViewSource _TasksView =
                TryFindResource("RcrOptionTasksGroupViewSource") as CollectionViewSource;
            CollectionViewSource _activeTasksView =
                TryFindResource("RcrActiveOptionTasksViewSource") as CollectionViewSource;

            // Select Current Task
            OptionTask oTask = null;

            // Only switch to default if there's no current item
            if (_activeTasksView.View.CurrentItem == null)
            {
                // Find the task that we are going to switch to
                foreach (CollectionViewGroup cvg in _TasksView.View.Groups)
                {
                    // Doesn't matter if there's one item or more
                    if (cvg.ItemCount > 0)
                    {
                        // The first item of the first non-empty group becomes the default; if
                        // every group is empty oTask stays null.
                        oTask = cvg.Items[0] as OptionTask;
                        break;
                    }
                }
            }

            // If we launched this window from an OptionTask UI, switch to that task. This allows
            // us to select content specific options in Prefs from alerts, etc.

            // CallingTask may not be an OptionTask, but we can still use it to search by key.
            if (this._CallingTask != null)
            {
                string key = this._CallingTask.Key;

                // Iterate through the Tasks to find the one that corresponds to our key.
                foreach (OptionTask o in _TasksView.View)
                {
                    // A match on the calling task's key overrides the default chosen above, which
                    // lets other parts of the program open this dialog on a specific panel.
                    if (o.TaskKeys.Contains(key))
                    {
                        oTask = o;
                        break;
                    }
                }
            }

            // Switch to the task.  This will either be the first available one,
            // or the task that corresponds to the calling task.
            PluginMgr.Current.SelectTask(oTask);
        }

        void cmdBindingOptionTaskSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Find the matching Task
            OptionTask oTask = PluginMgr.Current.OptionTaskList[(string)e.Parameter] as OptionTask;

            // Ask Plugin Manager to select this task UI.
            if (oTask != null)
                PluginMgr.Current.SelectTask(oTask);
        }

        private void _OptionRestoreBtn_Click(object sender, RoutedEventArgs e)
        {
            // Ask the Plugin Manager to restore defaults
            // General Options is nestled as a child of RoxCentral which it cannot completely restore
            if (_CallingTask != null && _CallingTask.Key == "BADF3284-E91C-4557-B751-94723EDE959B")
            {
                // Ask to restore defaults
                ApplicationBase app = System.Windows.Application.Current as ApplicationBase;
                if (app != null)
                    app.RestoreDefaultSettings();
            }
            else
            {
                PluginMgr.Current.RestoreDefaultSettings();
            }
        }

        private void _OptionOkBtn_Click(object sender, RoutedEventArgs e)
        {
            this._SaveSettings = true;
            this.Close();
        }

        private void _OptionCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this._SaveSettings = false;
            this.Close();
        }

        #region PluginManager event subscribers

        void Current_OnOptionTaskSelected(TaskUI taskUISelected)
        {
            // Find the OptionTask UI
            CollectionViewSource _activeTasksView =
                TryFindResource("RcrActiveOptionTasksViewSource") as CollectionViewSource;

            // Move the Current Task to the Selected Task
            _activeTasksView.View.MoveCurrentTo(taskUISelected);
        }

        #endregion

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            ApplicationBase app = System.Windows.Application.Current as ApplicationBase;
            if (app != null)
            {
                // OK saves every option panel; otherwise the stored settings are reloaded,
                // discarding the edits the two-way bindings already made.
                if (this._SaveSettings == true)
                {
                    // Ask the application to save data on all Option Tasks
                    app.SaveSettings();
                }
                else
                {
                    // Unload option task UI
                    app.ReloadSettings();
                }
            }

            // Unload currently active options
            PluginMgr.Current.ActiveOptionTaskUIList.Clear();

            PluginMgr.Current.OnOptionTaskSelected -=
                new PluginMgr.OptionTaskSelectedDelegate(Current_OnOptionTaskSelected);
        }
    }
}
