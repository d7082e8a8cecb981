/*
 * Drives two waiting animations. Start and Stop run or halt a storyboard found in the control's
 * resources on LayoutRoot. Separately, when a Button spinner loads, the storyboard and grid from
 * its template are captured. A one-second timer then begins that storyboard once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace ShareVideo14
{
    public partial class UCWaiting : UserControl
    {
        private DispatcherTimer _Timer = new DispatcherTimer();
        public UCWaiting()
        {
            InitializeComponent();

            // TryFindResource yields null when the key is absent, which is why Start and Stop
            // check MyStoryboard before use.
            _MyStoryboard = this.TryFindResource("PART_WebStoryboard") as Storyboard;
            _Timer.Interval = new TimeSpan(0, 0, 1);
            _Timer.Tick += new EventHandler(StartAnimation);
        }

        private Storyboard _MyStoryboard = null;
        private Storyboard MyStoryboard
        {
            get
            {
                return _MyStoryboard;
            }
        }
        /// <summary>  
        /// 开始动画  
        /// </summary>  
        public void Start()
        {
            if (MyStoryboard != null)
            {
                MyStoryboard.RepeatBehavior = RepeatBehavior.Forever;
                // Passing true makes the storyboard controllable, which the later Stop(LayoutRoot)
                // needs in order to halt it.
                MyStoryboard.Begin(LayoutRoot, true);
            }
        }

        /// <summary>  
        /// 停止动画  
        /// </summary>  
        public void Stop()
        {
            if (MyStoryboard != null)
            {
                MyStoryboard.RepeatBehavior = new RepeatBehavior(0);
                MyStoryboard.Stop(LayoutRoot);
            }
        }

        private Storyboard _AnimatedBtnStoryboard = null;
        private Grid _Grid = null;

        private void Spinner_Loaded(object sender, RoutedEventArgs e)
        {
            object storyboardResource;
            // Senders that are not a Button are ignored, and the timer is not started for them.
            if (sender is Button)
            {
                storyboardResource = ((Button)sender).Template.Resources["PART_WebStoryboard"];
                _AnimatedBtnStoryboard = storyboardResource as Storyboard;
                _Grid = ((Button)sender).Template.FindName("MyGrid", (Button)sender) as Grid;
                _Timer.Start();
            }
        }

        /// <summary>
        /// Runs on the first timer tick, about one second after the spinner loads. It stops the
        /// timer right after beginning, so the storyboard is started only once per load.
        /// </summary>
        private void StartAnimation(object sender, EventArgs e)
        {
            _AnimatedBtnStoryboard.Begin(_Grid, true);
            _Timer.Stop();
        }
    }
}
