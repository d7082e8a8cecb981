// Stands in for the labeller's own plugin: it registers DiscLabeller under the key "RcLabeller" that RcAudio looks up.
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.RcLabellerSupport.LabellerPlugin))]

namespace Valletra.RCPlugin.RcLabellerSupport
{
    public class LabellerPlugin : Plugin
    {
        public LabellerPlugin()
        {
            Key = "3B8D1E6A-4F27-4C90-A5D2-7E1C9F0B6A83";
            DisplayName = "Disc labeller";
            ServiceItems.Add(new Service { Key = "RcLabeller", ClassName = typeof(DiscLabeller).FullName });
        }
    }
}
