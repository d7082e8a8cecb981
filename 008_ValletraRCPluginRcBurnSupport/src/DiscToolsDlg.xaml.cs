using System.ComponentModel;
using System.Windows;
using RCEngineLib;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>What the disc tools dialog does to the disc.</summary>
    public enum ToolTaskType
    {
        /// <summary>Quick erase (short format) of a rewritable disc.</summary>
        SHORT_FORMAT,
        /// <summary>Short format of a DVD-RW that is to take a DVD-R DL project.</summary>
        SHORT_FORMAT_DVDRWDL,
    }

    /// <summary>How the disc tools dialog ended.</summary>
    public enum DiscToolsDlgResult { NOERROR, UserCancelled, IncompatibleMedia, EraseFailed }

    /// <summary>
    /// Erases (short-formats) the disc in a drive, showing the progress; the dialog closes itself
    /// when the engine's erase task ends and tells how in DiscToolsDlgResult. The engine's erase
    /// task leaves a blank disc for either ToolTaskType.
    /// </summary>
    public partial class DiscToolsDlg : Window
    {
        DrivePx _Drive;
        EraseDiscTaskPx _EraseTask;
        bool _Running;
        DiscToolsDlgResult _DiscToolsDlgResult = DiscToolsDlgResult.UserCancelled;

        public DiscToolsDlg(TaskUI taskUI, DrivePx drive, ToolTaskType toolTaskType)
        {
            InitializeComponent();
            Owner = (taskUI != null) ? Window.GetWindow(taskUI) : Application.Current.MainWindow;
            _Drive = drive;
            _Status.Text = string.Format(Properties.Resources.BurnSupport_EraseProgress, drive.Description);
        }

        public DiscToolsDlgResult DiscToolsDlgResult
        {
            get { return _DiscToolsDlgResult; }
        }

        private void DiscToolsDlg_Loaded(object sender, RoutedEventArgs e)
        {
            _EraseTask = new EraseDiscTaskPxClass();
            _EraseTask.drive = _Drive;
            _EraseTask.OnProgress += new TaskProgressEventHandler(_EraseTask_OnProgress);
            _EraseTask.OnComplete += new TaskEventHandler(_EraseTask_OnComplete);
            _EraseTask.OnCancelled += new TaskEventHandler(_EraseTask_OnCancelled);
            _EraseTask.OnError += new TaskErrorEventHandler(_EraseTask_OnError);
            _EraseTask.OnEnd += new TaskEventHandler(_EraseTask_OnEnd);

            ProjectResultType result = _EraseTask.Start(StartDiscTaskType.StartStartDiscTask);
            if (result == ProjectResultType.OK)
            {
                _Running = true;
                return;
            }
            // The task did not start: a disc that cannot be erased, or a busy or missing drive.
            _DiscToolsDlgResult = (result == ProjectResultType.Invalid) ? DiscToolsDlgResult.IncompatibleMedia : DiscToolsDlgResult.EraseFailed;
            Close();
        }

        void _EraseTask_OnProgress(TaskProgressPx progress)
        {
            _Progress.Value = progress.Percent;
        }

        void _EraseTask_OnComplete()
        {
            _DiscToolsDlgResult = DiscToolsDlgResult.NOERROR;
        }

        void _EraseTask_OnCancelled()
        {
            _DiscToolsDlgResult = DiscToolsDlgResult.UserCancelled;
        }

        void _EraseTask_OnError(TaskErrorPx error)
        {
            _DiscToolsDlgResult = DiscToolsDlgResult.EraseFailed;
        }

        void _EraseTask_OnEnd()
        {
            _Running = false;
            Close();
        }

        private void _CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (_Running)
            {
                _EraseTask.cancel();
                _CancelButton.IsEnabled = false;
            }
            else
            {
                Close();
            }
        }

        /// <summary>While the erase runs the window stays open; closing it asks the task to stop.</summary>
        private void DiscToolsDlg_Closing(object sender, CancelEventArgs e)
        {
            if (_Running)
            {
                _EraseTask.cancel();
                e.Cancel = true;
            }
        }
    }
}
