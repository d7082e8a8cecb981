using System;
using System.Windows;

namespace Valletra.PluginFramework
{
    /// Service plug-in exposed to the Shell and other plugins.
    public interface IServicePlugin:IServiceProvider
    {
        /// <summary>
        /// Called by the Shell when the service is started.
        /// </summary>
        /// <returns>ture if succeeded. This plugin will be added to running plugin list when succeeded.</returns>
        /// <returns>false if failed. This plugin will NOT be included in the running plugin list if fails.</returns>
        bool Start();

        /// <summary>
        /// Called by the Shell when the service has to stop.
        /// </summary>
        void Stop();
    }
}
