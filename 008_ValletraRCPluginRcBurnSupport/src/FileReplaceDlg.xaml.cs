using System;
using System.Windows;

namespace Valletra.RCPlugin.RcBurnSupport
{
    public enum FileReplaceDlgResult { frdResultYes, frdResultNo, frdResultCancel, frdResultError }

    /// <summary>
    /// Asks what to do when files to be written already exist: replace them (Yes), keep them and
    /// write under new names (No), or stop (Cancel).
    /// </summary>
    public partial class FileReplaceDlg : Window
    {
        FileReplaceDlgResult _Result = FileReplaceDlgResult.frdResultCancel;

        FileReplaceDlg(string message)
        {
            InitializeComponent();
            _Message.Text = message;
        }

        /// <summary>Shows the question over the main window; frdResultError if it cannot be shown.</summary>
        public static FileReplaceDlgResult Show(string message)
        {
            try
            {
                FileReplaceDlg dlg = new FileReplaceDlg(message);
                dlg.Owner = Application.Current.MainWindow;
                dlg.ShowDialog();
                return dlg._Result;
            }
            catch (Exception ex)
            {
                UTrace.TraceOut.Error(ex);
                return FileReplaceDlgResult.frdResultError;
            }
        }

        private void _Yes_Click(object sender, RoutedEventArgs e)
        {
            _Result = FileReplaceDlgResult.frdResultYes;
            Close();
        }

        private void _No_Click(object sender, RoutedEventArgs e)
        {
            _Result = FileReplaceDlgResult.frdResultNo;
            Close();
        }
    }
}
