/*
 * Finds the Window that holds a control by walking FrameworkElement.Parent links upward.
 */
using System.Windows;
using System.Windows.Controls;

namespace ShareVideo14
{
    internal sealed class UtilFuncs
    {
        private UtilFuncs()
        {
        }

        public static Window GetAncestorWindow(Control ctrl)
        {
            Window ret = null;

            FrameworkElement el = (FrameworkElement)ctrl;

            do
            {
                if (el is Window)
                {
                    ret = el as Window;
                    break;
                }

                // Parent is the logical parent; the walk returns null when no Window is found.
                el = el.Parent as FrameworkElement;
            }
            while (null != el);

            return ret;
        }
    }
}
