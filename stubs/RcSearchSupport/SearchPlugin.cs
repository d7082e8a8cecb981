// Stands in for the search service's own plugin: it registers RCSearchService under the key "RcSearch" that RcAudio looks up.
using Valletra.PluginFramework;

[assembly: PluginClassType(typeof(Valletra.RCPlugin.RcSearchSupport.SearchPlugin))]

namespace Valletra.RCPlugin.RcSearchSupport
{
    public class SearchPlugin : Plugin
    {
        public SearchPlugin()
        {
            Key = "6E0F3C52-9B7A-4D61-8C3E-2F5A1B7D9E40";
            DisplayName = "Media search";
            ServiceItems.Add(new Service { Key = "RcSearch", ClassName = typeof(RCSearchService).FullName });
        }
    }
}
