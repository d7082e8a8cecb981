/*
 * Defines menu tasks whose Execute overrides call into MainWindow, call the registration and
 * update helpers, or open a web address through the shell. Several constructors mark their task
 * Offline from RxCertificates flags read once, at construction. The OnQueryDisplay overrides
 * instead compute their result each time they are called. Launch failures from Process.Start are
 * traced and swallowed.
 */
using System;

using System.Windows;

using Valletra.PluginFramework;

namespace PelvaNia
{
    class AboutMenuTask : MenuTask
    {
        /// <summary>
        /// Executes the about command.
        /// </summary>
        public override void Execute()
        {
            ((MainWindow)System.Windows.Application.Current.MainWindow).OnAbout();
        }
    }

    class FeedbackMenuTask : MenuTask
    {
        public FeedbackMenuTask()
        {
            if ( PelvaNia.Framework.RxCertificates.ForceOffline )
            {
                this.State = Task.TaskState.Offline;
            }
        }
        /// <summary>
        /// Executes the on line feedback command.
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Process.Start hands the address to the shell's default handler; errors such as a
                // missing handler are traced instead of reaching the menu.
                System.Diagnostics.Process.Start( Utils.Functions.CreateRedirectURL( "Feedback" ) );
            }
            catch ( Exception ex )
            { UTrace.TraceOut.Error( ex ); }
        }
    }

    class GracenoteMenuTask : MenuTask
    {
        public GracenoteMenuTask()
        {
            // Either flag alone is enough to make this task Offline: forced offline mode, or the
            // link not being shown.
            if ( PelvaNia.Framework.RxCertificates.ForceOffline || !PelvaNia.Framework.RxCertificates.ShowGracenoteLink )
            {
                this.State = Task.TaskState.Offline;
            }
        }
        /// <summary>
        /// Executes the on line gracenote command.
        /// </summary>
        public override void Execute()
        {
            try
            {
                System.Diagnostics.Process.Start( "http://www.gracenote.com" );
            }
            catch ( Exception ex )
            { UTrace.TraceOut.Error( ex ); }
        }
    }

    class HelpMenuTask : MenuTask
    {
        /// <summary>
        /// Executes the help command.
        /// </summary>
        public override void Execute()
        {
            ((MainWindow)Application.Current.MainWindow).OnHelp();
        }
    }

    class OptionsMenuTask : MenuTask
    {
        /// <summary>
        /// Executes the options command.
        /// </summary>
        public override void Execute()
        {
            Task TaskToLaunch;

            // Find the Main Options prefs experience
            TaskToLaunch = PluginMgr.Current.TaskList["BADF3284-E91C-4557-B751-94723EDE959B"];
            if (TaskToLaunch != null)
            {
                // Launch the Experience
                PluginMgr.Current.ShowOptionsDlg(TaskToLaunch);
            }
        }
    }

    class RegisterMenuTask : MenuTask
    {
        public RegisterMenuTask()
        {
            this.DisplayOptions = MenuTask.DisplayOption.ShowSeparator;
            // Offline if registration is disabled, registration is already done, or the program is
            // forced offline; for example, enabled, unregistered and online leaves the state
            // unchanged.
            if (!PelvaNia.Framework.RxCertificates.RegisteationEnabled || PelvaNia.Framework.RxCertificates.Registered || PelvaNia.Framework.RxCertificates.ForceOffline)
            {
                this.State = Task.TaskState.Offline;
            }
        }

        /// <summary>
        /// Tests the visibility of this menu item.
        /// </summary>
        /// <returns>True if the menu is visable.</returns>
        public override bool OnQueryDisplay()
        {
            // Read again on each call, unlike the constructor's check, so this returns false once
            // Registered becomes true, even if it was false when the task was constructed.
            if (!PelvaNia.Framework.RxCertificates.Registered)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Executes the on line registration command.
        /// </summary>
        public override void Execute()
        {
            PelvaNia.Framework.RxCertificates.Register(true);
        }
    }

    class TechSupportMenuTask : MenuTask
    {
        public TechSupportMenuTask()
        {
            if (PelvaNia.Framework.RxCertificates.ForceOffline)
            {
                this.State = Task.TaskState.Offline;
            }
        }
            
        /// <summary>
        /// Executes the online technical support command.
        /// </summary>
        public override void Execute()
        {
            try
            {
                System.Diagnostics.Process.Start(Utils.Functions.CreateRedirectURL("Support"));
            }
            catch (System.Exception ex)
            { UTrace.TraceOut.Error(ex); }
        }
    }

    class TutorialsMenuTask : MenuTask
    {
        public TutorialsMenuTask()
        {
            this.DisplayOptions = MenuTask.DisplayOption.ShowSeparator;
        }
        public override void Execute()
        {
            ((MainWindow)System.Windows.Application.Current.MainWindow).Navigate("Online");
        }
        public override bool OnQueryDisplay()
        {
            // Reads the setting that GeneralOptions binds two-way to its online category checkbox,
            // so toggling that checkbox changes this result at once, before OK.
            return PelvaNia.Properties.Settings.Default.EnableOnlineCategory;
        }
    }

    class UpdatesMenuTask : MenuTask
    {
        public UpdatesMenuTask()
        {
            // Mirrors the GeneralOptions rule: without the update manager this task is Offline,
            // just as the check-on-launch checkbox is collapsed there.
            if (!PelvaNia.Framework.RxCertificates.UpdateManagerEnabled || PelvaNia.Framework.RxCertificates.ForceOffline)
            {
                this.State = Task.TaskState.Offline;
            }
        }
        /// <summary>
        /// Executes the check for updates command.
        /// </summary>
        public override void Execute()
        {
            PelvaNia.Framework.RxCertificates.CheckForUpdates(false);
        }
    }
}
