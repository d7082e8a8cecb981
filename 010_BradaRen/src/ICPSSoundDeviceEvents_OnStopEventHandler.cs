/*
 * Parameterless handler type for OnStop; ComVisible(false) keeps it out of COM exposure.
 */
namespace BradaRen
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void ICPSSoundDeviceEvents_OnStopEventHandler();
}
