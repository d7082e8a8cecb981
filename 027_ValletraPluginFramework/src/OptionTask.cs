/*
 * Extends the content task with a list of task keys that starts empty; the plugin loader saves the
 * list as one semicolon-joined string.
 */
using System.Collections.Generic;

namespace Valletra.PluginFramework
{
    public class OptionTask : ContentTask
    {
        public OptionTask()
        {
        }

        public List<string> TaskKeys
        {
            get
            {
                return _TaskKeys;
            }

            set
            {
                _TaskKeys = value;
            }
        }

        private List<string> _TaskKeys = new List<string>();
    }
}
