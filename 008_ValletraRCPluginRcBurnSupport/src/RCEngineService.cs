using System;
using RCEngineLib;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    public delegate void AdvancedOptionsChangedHandler();

    /// <summary>
    /// The service "RCEngine": it creates the disc-burning engine when started and hands it out
    /// (GetService(typeof(EnginePxClass))), and hands out itself for its events
    /// (GetService(typeof(RCEngineService))).
    /// </summary>
    public class RCEngineService : IServicePlugin
    {
        private EnginePx _EnginePx;

        /// <summary>Raised when the burn advanced options have been saved.</summary>
        public event AdvancedOptionsChangedHandler OnAdvancedOptionsChanged;

        public bool Start()
        {
            _EnginePx = new EnginePxClass();
            return true;
        }

        public void Stop()
        {
            _EnginePx = null;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(RCEngineService))
            {
                return this;
            }
            if (typeof(EnginePx).IsAssignableFrom(serviceType))
            {
                return _EnginePx;
            }
            return null;
        }

        internal void AdvancedOptionsChanged()
        {
            if (OnAdvancedOptionsChanged != null)
            {
                OnAdvancedOptionsChanged();
            }
        }

        /// <summary>The running service of the plugin manager.</summary>
        internal static RCEngineService Current
        {
            get { return PluginMgr.Current.ServiceList["RCEngine"].GetService(typeof(RCEngineService)) as RCEngineService; }
        }
    }
}
