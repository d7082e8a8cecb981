// Stand-in for RxCommonUI's Valletra.WPF.Windows.ApplicationBase: the Application base class whose
// settings methods the program's App overrides, with a DoEvents that runs the pending dispatcher work.
using System.Windows;
using System.Windows.Threading;

namespace Valletra.WPF.Windows
{
    public class ApplicationBase : Application
    {
        public ApplicationBase()
        {
        }

        /// <summary>
        /// The base holds no settings of its own, so it saves nothing and answers false.
        /// </summary>
        public virtual bool SaveSettings()
        {
            return false;
        }

        public virtual bool ReloadSettings()
        {
            return false;
        }

        public virtual bool RestoreDefaultSettings()
        {
            return false;
        }

        /// <summary>
        /// Runs every dispatcher operation queued above Background priority (input, layout,
        /// rendering) and then returns.
        /// </summary>
        public void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(delegate(object f)
                {
                    ((DispatcherFrame)f).Continue = false;
                    return null;
                }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}
