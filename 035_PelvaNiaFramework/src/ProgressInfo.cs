/*
 * Holds what a progress screen shows: message texts, percentage, remaining seconds, drive text,
 * and current and target speeds with their ratio. Setters raise PropertyChanged for their own
 * property and for any computed property that reads the field. Percent also refreshes PercentText,
 * and each speed setter also refreshes SpeedRatio and its own text, so bound labels stay
 * consistent without separate notifications. The static CancelCommand is shared by all instances
 * and executed on CommandTarget.
 */
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;

namespace PelvaNia.Framework
{
    public class ProgressInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Called by the host to cancel the progress
        /// </summary>
		public static RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(ProgressInfo));

        #region Properties

        public ProgressInfo()
        {

        }

        private string _Text;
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

        private string _AdditionalText;
        public string AdditionalText
        {
            get { return _AdditionalText; }
            set { _AdditionalText = value; NotifyPropertyChanged("AdditionalText"); }
        }

        /// <summary>
        /// Cancel is enabled until the owner turns it off.
        /// </summary>
        private bool _IsCancelEnabled = true;
        public bool IsCancelEnabled
        {
            get { return _IsCancelEnabled; }
            set { _IsCancelEnabled = value; NotifyPropertyChanged("IsCancelEnabled"); }
        }

        private int _SecondsLeft;
        public int SecondsLeft
        {
            get { return _SecondsLeft; }
            set { _SecondsLeft = value; NotifyPropertyChanged("SecondsLeft"); }
        }

        /// <summary>
        /// Stored as given, with no clamping; 42 shows as "42%".
        /// </summary>
        private int _Percent;
		public int Percent
		{
            get { return _Percent; }
            set { _Percent = value; NotifyPropertyChanged("Percent"); NotifyPropertyChanged("PercentText"); }
		}

        public string PercentText
        {
            get { return string.Format("{0}%", _Percent); }
        }

        /// <summary>
        /// Defaults to Visibility.Visible, the enum's zero value, so the speed values show unless
        /// they are hidden.
        /// </summary>
        private Visibility _SpeedValuesVisibility;
        public Visibility SpeedValuesVisibility
        {
            get { return _SpeedValuesVisibility; }
            set { _SpeedValuesVisibility = value; NotifyPropertyChanged("SpeedValuesVisibility"); }
        }

        private double _CurrentSpeed;
        public double CurrentSpeed
        {
            get { return _CurrentSpeed; }
            set { _CurrentSpeed = value; NotifyPropertyChanged("SpeedRatio"); NotifyPropertyChanged("CurrentSpeed"); NotifyPropertyChanged("CurrentSpeedText"); }
        }


        private double _TargetSpeed;
        public double TargetSpeed
        {
            get { return _TargetSpeed; }
            set { _TargetSpeed = value; NotifyPropertyChanged("SpeedRatio"); NotifyPropertyChanged("TargetSpeed"); NotifyPropertyChanged("TargetSpeedText"); }
        }

        public string CurrentSpeedText
        {
            get 
            {
                // A speed of 0 shows as no text rather than "0.00x".
                if (_CurrentSpeed == 0)
                {
                    return string.Empty;
                }
                // Treats the value as hundredths: 250 gives "2.50x" and 1234 gives "12.34x". Both
                // parts are truncated to whole numbers, so 250.7 still gives "2.50x".
                return string.Format("{0:D}.{1:D2}x", (int)(_CurrentSpeed / 100), (int)(_CurrentSpeed % 100)); 
            }
        }

        public string TargetSpeedText
        {
            get 
            {
                if (_TargetSpeed == 0)
                {
                    return string.Empty;
                }
                return string.Format("{0:D}.{1:D2}x", (int)(_TargetSpeed / 100),(int)(_TargetSpeed % 100)); }
        }

        private string _DriveText;
        public string DriveText
        {
            get { return _DriveText; }
            set { _DriveText = value; NotifyPropertyChanged("DriveText"); }
        }

        /// <summary>
        /// Returns 0 when no positive target is set, which avoids dividing by zero; otherwise
        /// current 150 and target 300 give 0.5.
        /// </summary>
        public double SpeedRatio
        {
            get  
            {
                if (TargetSpeed <= 0)
                {
                    return 0;
                }

                return (CurrentSpeed / TargetSpeed); 
            }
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
        /// Does nothing when no handler is attached; the string must match the property name
        /// exactly.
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
