/*
 * Holds what a completion screen shows: which of the host's finishing commands are visible, a
 * message text, and the element the commands run on. The six routed commands are static, so every
 * CompleteInfo shares one instance of each, and the host binds its handlers to them. Each property
 * setter stores the value and then raises PropertyChanged with the property's exact name, so bound
 * views refresh. Setters do not compare old and new values, so assigning the same value raises the
 * event again.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace PelvaNia.Framework
{
    /// <summary>
    /// A bindable model with no logic of its own: the view reads the Show flags to decide which
    /// buttons appear, and executes the static commands against CommandTarget.
    /// </summary>
    public class CompleteInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Called to notify host that the plugin is done
        /// </summary>
        public static RoutedCommand DoneCommand = new RoutedCommand("DoneCommand", typeof(CompleteInfo));

        /// <summary>
        /// Called to notify host to make another
        /// </summary>
        public static RoutedCommand MakeAnotherCommand = new RoutedCommand("MakeAnotherCommand", typeof(CompleteInfo));

        /// <summary>
        /// Called to notify host to show disc labeler
        /// </summary>
        public static RoutedCommand DiscLabelerCommand = new RoutedCommand("DiscLabelerCommand", typeof(CompleteInfo));

        /// <summary>
        /// Called to notify host to do a save
        /// </summary>
        public static RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(CompleteInfo));

        /// <summary>
        /// Called to notify host to continue 
        /// </summary>
        public static RoutedCommand ContinueCommand = new RoutedCommand("ContinueCommand", typeof(CompleteInfo));

        /// <summary>
        /// Called to notify host they should cancel
        /// </summary>
        public static RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(CompleteInfo));

        #region Properties

        /// <summary>
        /// Every Show flag starts false, so a new instance shows no buttons until the owner turns
        /// some on.
        /// </summary>
        private bool _ShowDone;
        public bool ShowDone
        {
            get { return _ShowDone; }
            set { _ShowDone = value; NotifyPropertyChanged("ShowDone"); }
        }

        private bool _ShowMakeAnother;
        public bool ShowMakeAnother
        {
            get { return _ShowMakeAnother; }
            set { _ShowMakeAnother = value; NotifyPropertyChanged("ShowMakeAnother"); }
        }

        private bool _ShowDiscLabeler;
        public bool ShowDiscLabeler
        {
            get { return _ShowDiscLabeler; }
            set { _ShowDiscLabeler = value; NotifyPropertyChanged("ShowDiscLabeler"); }
        }

        private bool _ShowSave;
        public bool ShowSave
        {
            get { return _ShowSave; }
            set { _ShowSave = value; NotifyPropertyChanged("ShowSave"); }
        }

        private bool _ShowContinue;
        public bool ShowContinue
        {
            get { return _ShowContinue; }
            set { _ShowContinue = value; NotifyPropertyChanged("ShowContinue"); }
        }

        private bool _ShowCancel;
        public bool ShowCancel
        {
            get { return _ShowCancel; }
            set { _ShowCancel = value; NotifyPropertyChanged("ShowCancel"); }
        }

        /// <summary>
        /// Text starts as an empty string rather than null, so a binding shows nothing instead of
        /// falling back to its null handling.
        /// </summary>
        private string _Text = string.Empty;
		public string Text
		{
        	get
        	{
        		return _Text;
        	}
            set
            {
                _Text = value;
                NotifyPropertyChanged("Text");
            }
		}

        /// <summary>
        /// The element the view passes as the target when it executes a command, so the command is
        /// routed from that element upward.
        /// </summary>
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
        /// Does nothing when no handler is attached; the string must match a property name exactly
        /// or bindings on that property will not refresh.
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
