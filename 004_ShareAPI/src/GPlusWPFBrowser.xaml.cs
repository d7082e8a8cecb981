/*
 * Hosts a Windows Forms web browser in a WPF window that loads the given address and watches each
 * completed navigation. When the page title begins with the success marker, the window reports a
 * positive dialog result.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace ShareAPI
{
    public partial class GPlusWPFBrowser : Window
    {
        Dispatcher dispatcher;
        string _url;
        public GPlusWPFBrowser(string url)
        {
            // Captured before InitializeComponent so the queued navigation below runs on this
            // window's UI thread.
            dispatcher=Dispatcher.CurrentDispatcher;
            InitializeComponent();
            _url = url;
            // Queued rather than called directly, so navigation starts only after the constructor
            // returns and the dispatcher processes its queue.
            dispatcher.BeginInvoke(new Action(() => { webBrowser.Navigate(new Uri(_url)); }));
        }

        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, so any title without
            // the marker leaves the window open for the next navigation.
            string title = webBrowser.Document.Title;
            string success = "Success code=";
            if (title.StartsWith(success))
            {
                DialogResult = true;
            }
        }
    }
}
