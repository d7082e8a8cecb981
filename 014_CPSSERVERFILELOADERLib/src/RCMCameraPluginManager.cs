namespace CPSSERVERFILELOADERLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of RCMCameraPluginManagerClass. Its GUID would be the IID of
    /// ICPSPluginManagerExt, which the files do not give, so it cannot be a ComImport type with a
    /// CoClass attribute: create RCMCameraPluginManagerClass instead.
    /// </summary>
    public interface RCMCameraPluginManager : CPSCOMMONINTERFACESLib.ICPSPluginManagerExt, ICPSPluginManagerExtEvents_Event
    {
    }

    /// <summary>
    /// The runtime subscribes Changed on a COM object through ICPSPluginManagerExtEvents_EventProvider.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(CPSCOMMONINTERFACESLib.ICPSPluginManagerExtEvents), typeof(ICPSPluginManagerExtEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ICPSPluginManagerExtEvents_Event
    {
        event ICPSPluginManagerExtEvents_ChangedEventHandler Changed;
    }

    /// <summary>
    /// The runtime subscribes ImageReady and Progress through ICPSFileServerEvents_EventProvider.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(CPSCOMMONINTERFACESLib.ICPSFileServerEvents), typeof(ICPSFileServerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ICPSFileServerEvents_Event
    {
        event ICPSFileServerEvents_ImageReadyEventHandler ImageReady;
        event ICPSFileServerEvents_ProgressEventHandler Progress;
    }
}
