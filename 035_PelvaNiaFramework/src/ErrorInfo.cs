/*
 * Holds what an error screen shows: the message and its advanced details, which button set to
 * offer, whether an explain action is offered with its code, and a retry label. The constructor
 * calls Reset, so a new instance and a reset one start from the same defaults. Each setter raises
 * PropertyChanged with the property name, and Reset goes through the setters, so resetting a bound
 * instance also refreshes its view.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace PelvaNia.Framework
{
    /// <summary>
    /// The four static routed commands are shared by all instances; the view executes them on
    /// CommandTarget.
    /// </summary>
    public class ErrorInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Called by the host to cancel the progress
        /// </summary>
		public static RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(ProgressInfo));

        /// <summary>
        /// Called by the host to retry the operation
        /// </summary>
        public static RoutedCommand RetryCommand = new RoutedCommand("RetryCommand", typeof(ProgressInfo));

        /// <summary>
        /// Called by the host to call the explain command which display a custom error message. 
        /// </summary>
        public static RoutedCommand ExplainCommand = new RoutedCommand("ExplainCommand", typeof(ProgressInfo));

        /// <summary>
        /// Called by the host to when complete - error is acceptable
        /// </summary>
        public static RoutedCommand OkCommand = new RoutedCommand("OkCommand", typeof(ProgressInfo));    

        #region Properties

        /// <summary>
        /// Reset runs here so the strings start empty instead of null and ErrorButtons starts at
        /// CancelOnly.
        /// </summary>
        public ErrorInfo()
        {
            Reset();
        }

        /// <summary>
        /// Lets one instance be reused for a later error. CommandTarget is not touched, so the
        /// instance stays attached to the same element.
        /// </summary>
        public void Reset()
        {
            Text = "";
            AdvancedText = "";
            ErrorButtons = ErrorButtons.CancelOnly;
            ShowAdvanced = false;
            ShowExplain = false;
            ExplainCode = 0;
            RetryText = "";
        }

        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { _Text = value; NotifyPropertyChanged("Text"); }
        }

        private string _AdvancedText;
        public string AdvancedText
        {
            get { return _AdvancedText; }
            set { _AdvancedText = value; NotifyPropertyChanged("AdvancedText"); }
        }

        /// <summary>
        /// Chooses which button set the view shows; the defaults from Reset offer only cancel.
        /// </summary>
        private ErrorButtons _ErrorButtons;
        public ErrorButtons ErrorButtons
        {
            get { return _ErrorButtons; }
            set { _ErrorButtons = value; NotifyPropertyChanged("ErrorButtons"); }
        }

        private bool _ShowAdvanced;
        public bool ShowAdvanced
        {
            get { return _ShowAdvanced; }
            set { _ShowAdvanced = value; NotifyPropertyChanged("ShowAdvanced"); }
        }

        private bool _ShowExplain;
        public bool ShowExplain
        {
            get { return _ShowExplain; }
            set { _ShowExplain = value; NotifyPropertyChanged("ShowExplain"); }
        }

        /// <summary>
        /// A number passed along with the explain action; Reset sets it to 0 and ShowExplain to
        /// false together.
        /// </summary>
        private int _ExplainCode;
        public int ExplainCode
        {
            get { return _ExplainCode; }
            set { _ExplainCode = value; NotifyPropertyChanged("ExplainCode"); }
        }

        private string _RetryText;
        public string RetryText
        {
            get { return _RetryText; }
            set { _RetryText = value; NotifyPropertyChanged("RetryText"); }
        }

        private UIElement _CommandTarget;
        public UIElement CommandTarget
        {
            get { return _CommandTarget; }
            set { _CommandTarget = value; NotifyPropertyChanged("CommandTarget"); }
        }
        #endregion

        #region INotifyPropertyChanged events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; the argument must be the exact property name.
        /// </summary>
        private void NotifyPropertyChanged(string strName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strName));
            }
        }

        #endregion


    }
}
