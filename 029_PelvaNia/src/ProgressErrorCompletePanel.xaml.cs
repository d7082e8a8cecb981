/*
 * Drives a WPF user control that switches between progress, completion, error, error-at-start and
 * cancelled panels. Setting the TaskUIState dependency property runs OnTaskUIStateChanged, which
 * raises one routed event per state. The constructor subscribes the control to its own events, and
 * each handler collapses the panels, shows one, starts or stops the spinning-disc storyboard and
 * fades the control in or out. The plugin manager's animation setting and the render tier also
 * start or stop the spinner, but only while progress is shown. The value converters at the end
 * format bound percent, seconds and error-button values.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Media;
using System.Globalization;
using PelvaNia.Framework;
using PelvaNia.Properties;
using Valletra.PluginFramework;
using Valletra.WPF.Windows;
using Valletra.WPF.Windows.Interop;
using UTrace;

namespace PelvaNia {
    public partial class ProgressErrorCompletePanel : UserControl {
        /// <summary>
        /// Errors during setup are only logged, so any storyboard field can stay null; StartSpin,
        /// StopSpin and ShowControl each check for null before use.
        /// </summary>
        public ProgressErrorCompletePanel() {
            try {
                InitializeComponent();

                // The control listens to its own routed events, so state changes reach these
                // handlers through OnTaskUIStateChanged raising them on this instance.
                NormalShown += new RoutedEventHandler(ProgressErrorCompletePanel_NormalShown);
                ProgressShown += new RoutedEventHandler(ProgressErrorCompletePanel_ProgressShown);
                CompleteShown += new RoutedEventHandler(ProgressErrorCompletePanel_CompleteShown);
                ErrorShown += new RoutedEventHandler(ProgressErrorCompletePanel_ErrorShown);
                ErrorAtStartShown += new RoutedEventHandler(ProgressErrorCompletePanel_ErrorAtStartShown);
                CancelShown += new RoutedEventHandler(ProgressErrorCompletePanel_CancelShown);

                PluginMgr.Current.OnEnableAnimations += new PluginMgr.EnableAnimationsDelegate(Current_OnEnableAnimations);
                RenderCapability.TierChanged += new EventHandler(RenderCapability_TierChanged);

                // The as casts leave a field null if the resource has another type.
                _ShowControl = FindResource("ShowControl") as Storyboard;
                _HideControl = FindResource("HideControl") as Storyboard;
                _SpinningDisc = FindResource("SpinningDisc") as Storyboard;
            }
            catch (Exception e)
            {
                UTrace.TraceOut.Error(e);
            }
        }

        private Storyboard _ShowControl;
        private Storyboard _HideControl;
        private Storyboard _SpinningDisc;
        /// <summary>
        /// Records whether the show storyboard was the last one run. It starts false, matching the
        /// Normal default state, so the first Normal event does not run the hide storyboard.
        /// </summary>
        private bool _IsControlShowing;

        private void RenderCapability_TierChanged(object sender, EventArgs e)
        {
            // Only a running progress display has its spinner adjusted; other states are left
            // alone.
            if (TaskUIState == TaskUIState.ShowProgress)
            {
                if (RenderCapability.Tier >= 0x00020000)
                {
                    UTrace.TraceOut.Info(String.Format("RenderCapability.Tier changed to {0}, starting spin animation.", RenderCapability.Tier));
                    StartSpin();
                }
                else
                {
                    UTrace.TraceOut.Info(String.Format("RenderCapability.Tier changed to {0}, stopping spin animation.", RenderCapability.Tier));
                    // The stop is forced because the unforced StopSpin skips stopping when
                    // animations are turned off.
                    StopSpin(true);
                }
            }
        }

        private void Current_OnEnableAnimations(bool bEnabled)
        {
            if (TaskUIState == TaskUIState.ShowProgress)
            {
                // The stop is forced because EnableAnimations may already read false here, and the
                // unforced StopSpin would then leave the disc spinning.
                if (bEnabled)
                    StartSpin();
                else
                    StopSpin(true);
            }
        }

        private void HideAllPanels()
        {
            ProgressPanel.Visibility = Visibility.Collapsed;
            CompletePanel.Visibility = Visibility.Collapsed;
            ErrorPanel.Visibility = Visibility.Collapsed;
            ErrorAtStartPanel.Visibility = Visibility.Collapsed;
            CancelledPanel.Visibility = Visibility.Collapsed;
            // Restores the ring and hides the error image as the non-error look; the error
            // handlers collapse the ring and show the image again after this call.
            ProgressRing.Visibility = Visibility.Visible;
            ErrorImage.Visibility = Visibility.Collapsed;
        }

        private void StartSpin()
        {
            // With animations off or the tier below the threshold, the disc is simply not started.
            if (_SpinningDisc != null && PluginMgr.Current.EnableAnimations) {
                if (RenderCapability.Tier >= 0x00020000) {
                    // Begin with true makes the storyboard controllable, which the Stop(this) call
                    // in StopSpin relies on.
                    _SpinningDisc.RepeatBehavior = RepeatBehavior.Forever;
                    _SpinningDisc.Begin(this, true);
                } else
                    UTrace.TraceOut.Info(String.Format("RenderCapability.Tier is {0}, skipping spin animation.", RenderCapability.Tier));
            }
        }

        private void StopSpin()
        {
            StopSpin(false);
        }

        private void StopSpin(bool forceStop)
        {
            if (_SpinningDisc != null)
            {
                // Without forceStop the storyboard is stopped only when animations are on, since
                // StartSpin only starts it in that case.
                if (PluginMgr.Current.EnableAnimations || forceStop)
                {
                    _SpinningDisc.RepeatBehavior = new RepeatBehavior(0.0);
                    _SpinningDisc.Stop(this);
                }
            }
        }

        /// <summary>
        /// Normal fades the control out and leaves the panel visibility as the previous state set
        /// it.
        /// </summary>
        private void ProgressErrorCompletePanel_NormalShown(object sender, RoutedEventArgs e) { ShowControl(false); }

        /// <summary>
        /// Each state handler calls HideAllPanels first and then shows its own panel; reversing
        /// that order would collapse the panel just shown.
        /// </summary>
        private void ProgressErrorCompletePanel_ProgressShown(object sender, RoutedEventArgs e) { HideAllPanels(); ProgressPanel.Visibility = Visibility.Visible; StartSpin(); ShowControl(true); }

        /// <summary>
        /// Percent is set to 100 so ProgressData reports full completion whatever value was last
        /// reported.
        /// </summary>
        private void ProgressErrorCompletePanel_CompleteShown(object sender, RoutedEventArgs e) { HideAllPanels(); ProgressData.Percent = 100; CompletePanel.Visibility = Visibility.Visible; StopSpin(); ShowControl(true); }

        private void ProgressErrorCompletePanel_ErrorShown(object sender, RoutedEventArgs e) { HideAllPanels(); ProgressRing.Visibility = Visibility.Collapsed; ErrorImage.Visibility = Visibility.Visible; ErrorPanel.Visibility = Visibility.Visible; StopSpin(); ShowControl(true); }

        private void ProgressErrorCompletePanel_ErrorAtStartShown(object sender, RoutedEventArgs e) { HideAllPanels(); ProgressRing.Visibility = Visibility.Collapsed; ErrorImage.Visibility = Visibility.Visible; ErrorAtStartPanel.Visibility = Visibility.Visible; StopSpin(); ShowControl(true); }

        private void ProgressErrorCompletePanel_CancelShown(object sender, RoutedEventArgs e) { HideAllPanels(); CancelledPanel.Visibility = Visibility.Visible; StopSpin(); ShowControl(true); }

        private void ShowControl(bool show) {
            // Repeated requests for the same visibility are ignored, so going from error to
            // complete does not replay the show storyboard.
            if (show != _IsControlShowing) {
                _IsControlShowing = show;

                Storyboard storyBoard = show ? _ShowControl : _HideControl;
                if (storyBoard != null) {
                    storyBoard.Begin(this, true);

                    // With animations off or render tier 0, the storyboard still runs but jumps
                    // straight to its final values, so the control ends up shown or hidden without
                    // motion.
                    if (!PluginMgr.Current.EnableAnimations || RenderCapability.Tier == 0) {
                        storyBoard.SkipToFill(this);
                    }
                }
            }
        }

        private void ProgressCancel_Click(object sender, RoutedEventArgs e)
        {
            // The && short-circuit means the confirmation box appears only in the ShowProgress
            // state, and cancelling needs a Yes answer as well.
            if ((TaskUIState == TaskUIState.ShowProgress) && (MessageBoxWindow.Show(RxCertificates.ProductName, PelvaNia.Properties.Resources.RcsCancelConfirm, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes))
            {
                // The cancelled panel is shown by raising its routed event directly, without
                // changing TaskUIState; the cancel command is then routed to
                // ProgressData.CommandTarget.
                RaiseEvent(new RoutedEventArgs(ProgressErrorCompletePanel.ShowCancelEvent));
                ProgressInfo.CancelCommand.Execute(null, ProgressData.CommandTarget);
            }
        }

        /// <summary>
        /// Defaults to Normal; every change runs OnTaskUIStateChanged, which turns the new value
        /// into a routed event.
        /// </summary>
        public static DependencyProperty TaskUIStateProperty = DependencyProperty.Register("TaskUIState", typeof(TaskUIState), typeof(ProgressErrorCompletePanel), new PropertyMetadata(TaskUIState.Normal, new PropertyChangedCallback(OnTaskUIStateChanged)));
        public TaskUIState TaskUIState { get { return (TaskUIState)GetValue(TaskUIStateProperty); } set { SetValue(TaskUIStateProperty, value); } }

        /// <summary>
        /// Bubbling routed events, one per panel, so ancestors can listen as well as this control.
        /// </summary>
        public static RoutedEvent ShowNormalEvent = EventManager.RegisterRoutedEvent("NormalShown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProgressErrorCompletePanel));
        public event RoutedEventHandler NormalShown { add { AddHandler(ShowNormalEvent, value); } remove { RemoveHandler(ShowNormalEvent, value); } }

        public static RoutedEvent ShowProgressEvent = EventManager.RegisterRoutedEvent("ProgressShown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProgressErrorCompletePanel));
        public event RoutedEventHandler ProgressShown { add { AddHandler(ShowProgressEvent, value); } remove { RemoveHandler(ShowProgressEvent, value); } }

        public static RoutedEvent ShowCompleteEvent = EventManager.RegisterRoutedEvent("CompleteShown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProgressErrorCompletePanel));
        public event RoutedEventHandler CompleteShown { add { AddHandler(ShowCompleteEvent, value); } remove { RemoveHandler(ShowCompleteEvent, value); } }

        public static RoutedEvent ShowErrorEvent = EventManager.RegisterRoutedEvent("ErrorShown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProgressErrorCompletePanel));
        public event RoutedEventHandler ErrorShown { add { AddHandler(ShowErrorEvent, value); } remove { RemoveHandler(ShowErrorEvent, value); } }

        public static RoutedEvent ShowErrorAtStartEvent = EventManager.RegisterRoutedEvent("ErrorAtStartShown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProgressErrorCompletePanel));
        public event RoutedEventHandler ErrorAtStartShown { add { AddHandler(ShowErrorAtStartEvent, value); } remove { RemoveHandler(ShowErrorAtStartEvent, value); } }

        public static RoutedEvent ShowCancelEvent = EventManager.RegisterRoutedEvent("CancelShown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProgressErrorCompletePanel));
        public event RoutedEventHandler CancelShown { add { AddHandler(ShowCancelEvent, value); } remove { RemoveHandler(ShowCancelEvent, value); } }

        /// <summary>
        /// Data for the panels' bindings; ProgressData also supplies the cancel command target and
        /// has Percent set on completion.
        /// </summary>
        public static DependencyProperty ProgressDataProperty = DependencyProperty.Register("ProgressData", typeof(ProgressInfo), typeof(ProgressErrorCompletePanel));
        public ProgressInfo ProgressData { get { return (ProgressInfo)GetValue(ProgressDataProperty); } set { SetValue(ProgressDataProperty, value); } }

        public static DependencyProperty CompleteDataProperty = DependencyProperty.Register("CompleteData", typeof(CompleteInfo), typeof(ProgressErrorCompletePanel));
        public CompleteInfo CompleteData { get { return (CompleteInfo)GetValue(CompleteDataProperty); } set { SetValue(CompleteDataProperty, value); } }

        public static DependencyProperty ErrorDataProperty = DependencyProperty.Register("ErrorData", typeof(ErrorInfo), typeof(ProgressErrorCompletePanel));
        public ErrorInfo ErrorData { get { return (ErrorInfo)GetValue(ErrorDataProperty); } set { SetValue(ErrorDataProperty, value); } }

        private static void OnTaskUIStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            RoutedEventArgs args;
            // The is UIElement check guards the cast used for RaiseEvent below.
            if ((e.NewValue != e.OldValue) && (d is UIElement)) {
                TaskUIState state = (TaskUIState)e.NewValue;
                switch (state) {
                    // Unknown values fall through to the Normal event, so args is always assigned
                    // before RaiseEvent.
                    default:
                    case TaskUIState.Normal: args = new RoutedEventArgs(ProgressErrorCompletePanel.ShowNormalEvent); break;
                    case TaskUIState.ShowProgress: args = new RoutedEventArgs(ProgressErrorCompletePanel.ShowProgressEvent); break;
                    case TaskUIState.ProgressComplete:
                        // The three end states restore a minimized main window to normal and call
                        // SetThreadExecutionState with ES_CONTINUOUS only; Normal and ShowProgress
                        // do neither.
                        if (App.Current.MainWindow.WindowState == WindowState.Minimized)
                            App.Current.MainWindow.WindowState = WindowState.Normal;
                        Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_CONTINUOUS);
                        args = new RoutedEventArgs(ProgressErrorCompletePanel.ShowCompleteEvent);
                        break;
                    case TaskUIState.ShowError:
                        if (App.Current.MainWindow.WindowState == WindowState.Minimized)
                            App.Current.MainWindow.WindowState = WindowState.Normal;
                        Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_CONTINUOUS);
                        args = new RoutedEventArgs(ProgressErrorCompletePanel.ShowErrorEvent);
                        break;
                    case TaskUIState.ErrorAtStart:
                        if (App.Current.MainWindow.WindowState == WindowState.Minimized)
                            App.Current.MainWindow.WindowState = WindowState.Normal;
                        Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_CONTINUOUS);
                        args = new RoutedEventArgs(ProgressErrorCompletePanel.ShowErrorAtStartEvent);
                        break;
                }
                ((UIElement)d).RaiseEvent(args);
            }
        }
    }

    #region Converters

    internal class PercentageToDoubleConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // value must be a boxed int; for example 45 becomes 0.45.
            return ((int)value) / 100.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new System.Exception("ConvertBack should never be called.");
        }
    }

    internal class SecondsToTimeStringConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return FormatTime((int)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new System.Exception("ConvertBack should never be called.");
        }

        private string FormatTime(int seconds) {
            // Hours appear only from 3600 seconds up: 3725 gives 3725/3600=1, 125/60=2 and 5, so
            // "1:02:05"; 125 gives "2:05", and 600 gives "10:00" because the leading minutes are
            // not padded.
            return (seconds / (60 * 60)) > 0 ? string.Format("{0}:{1:D2}:{2:D2}", seconds / (60 * 60), (seconds % (60 * 60)) / 60, seconds % 60) : string.Format("{0}:{1:D2}", seconds / 60, seconds % 60);
        }
    }

    /// <summary>
    /// Shows an error button when its flag, given as the parameter, is among ErrorData.ErrorButtons.
    /// </summary>
    internal class ErrorButtonsToVisibilityConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // parameter is unboxed as ErrorButtons, so the binding must pass an enum value, not a
            // string; any shared flag bit makes the button visible.
            return (((ErrorButtons)value & (ErrorButtons)parameter) != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new System.Exception("ConvertBack should never be called.");
        }
    }

    #endregion
}
