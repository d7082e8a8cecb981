/*
 * Runs a modal file-list prompt whose buttons and fallback answer follow FileListDlgButtons. The
 * constructor labels both buttons, hides the second for OK, and presets _Result to what a close
 * without the first button returns. Show reads _Result once ShowDialog returns, and the first
 * button's click overwrites it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// Each short name aliases the long member before it; OkCancel has only its long name.
    /// </summary>
    public enum FileListDlgButtons
    {
        FileListDlgButtonsOk, OK = FileListDlgButtonsOk,
        FileListDlgButtonsOkCancel,
        FileListDlgButtonsYesNo, YesNo = FileListDlgButtonsYesNo,
    }

    public enum FileListDlgResult
    {
        FileListDlgResultOk, OK = FileListDlgResultOk,
        FileListDlgResultCancel,
        FileListDlgResultYes, Yes = FileListDlgResultYes,
        FileListDlgResultNo,
    }

    /// <summary>
    /// Shows a message over a list of files (each with its error text) and asks OK, OK/Cancel or
    /// Yes/No. Closing the window counts as Cancel or No.
    /// </summary>
    public partial class FileListDlg : Window
    {
        FileListDlgButtons _Buttons;
        FileListDlgResult _Result;

        FileListDlg(string message, FileListItems files, FileListDlgButtons buttons, string title, bool showErrors)
        {
            InitializeComponent();
            // A null or empty title falls back to the resource title.
            Title = string.IsNullOrEmpty(title) ? Properties.Resources.BurnSupport_FileListDlgTitle : title;
            _Message.Text = message;
            _Files.ItemsSource = files;
            // The list's View must be a GridView for this cast.
            if (!showErrors)
            {
                ((GridView)_Files.View).Columns.Remove(_ErrorColumn);
            }
            _Buttons = buttons;
            _Button1.Content = (buttons == FileListDlgButtons.YesNo) ? "Yes" : "OK";
            _Button2.Content = (buttons == FileListDlgButtons.YesNo) ? "No" : Properties.Resources.BurnSupport_CancelBtn;
            _Button2.Visibility = (buttons == FileListDlgButtons.OK) ? Visibility.Collapsed : Visibility.Visible;
            // Example: YesNo closed without Yes gives FileListDlgResultNo, OkCancel gives Cancel,
            // and OK gives OK even when the window is just closed.
            _Result = (buttons == FileListDlgButtons.YesNo) ? FileListDlgResult.FileListDlgResultNo
                : (buttons == FileListDlgButtons.OK) ? FileListDlgResult.OK : FileListDlgResult.FileListDlgResultCancel;
        }

        /// <summary>Shows the dialog over the main window and returns the button pressed.</summary>
        public static FileListDlgResult Show(string message, FileListItems files, FileListDlgButtons buttons, string title, bool showErrors)
        {
            FileListDlg dlg = new FileListDlg(message, files, buttons, title, showErrors);
            dlg.Owner = Application.Current.MainWindow;
            dlg.ShowDialog();
            return dlg._Result;
        }

        private void _Button1_Click(object sender, RoutedEventArgs e)
        {
            // The first button is the affirmative one: Yes for YesNo, otherwise OK.
            _Result = (_Buttons == FileListDlgButtons.YesNo) ? FileListDlgResult.Yes : FileListDlgResult.OK;
            Close();
        }
    }
}
