namespace BradaRen
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface: new RCMSoundDevice() creates RCMSoundDeviceClass. Its GUID is that of
    /// the default interface, ICPSSoundDevice.
    /// </summary>
    [ComImport, Guid("F2656946-BA68-4DBC-9BF4-DE20D20F6619"), CoClass(typeof(RCMSoundDeviceClass))]
    public interface RCMSoundDevice : ICPSSoundDevice, ICPSSoundDeviceEvents_Event
    {
    }
}
