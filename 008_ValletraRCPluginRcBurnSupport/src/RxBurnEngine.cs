using RCEngineLib;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>The disc-burning engine of the "RCEngine" service, for the burn tasks.</summary>
    public static class RxBurnEngine
    {
        public static EnginePx GetEngine()
        {
            return PluginMgr.Current.ServiceList["RCEngine"].GetService(typeof(EnginePxClass)) as EnginePx;
        }
    }
}
