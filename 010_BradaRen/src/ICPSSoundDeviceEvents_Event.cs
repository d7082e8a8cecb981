namespace BradaRen
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The runtime subscribes these events on a COM object through
    /// ICPSSoundDeviceEvents_EventProvider.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(ICPSSoundDeviceEvents), typeof(ICPSSoundDeviceEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ICPSSoundDeviceEvents_Event
    {
        event ICPSSoundDeviceEvents_OnPlayEventHandler OnPlay;
        event ICPSSoundDeviceEvents_OnStopEventHandler OnStop;
    }
}
