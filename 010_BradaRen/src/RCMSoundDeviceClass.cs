/*
 * Declares the creatable COM class for the sound device. Constructing it makes the runtime create
 * the COM object whose class id is in the Guid attribute. Every extern method has no managed body
 * and is routed by the runtime to that object's ICPSSoundDevice methods.
 */
namespace BradaRen
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComSourceInterfaces lists a single source interface, ending with a double null, so both
    /// events below come from ICPSSoundDeviceEvents.
    /// </summary>
    [ComImport, Guid("AA2538EA-7372-44F5-861B-53E1F249514A"), ComSourceInterfaces("BradaRen.ICPSSoundDeviceEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class RCMSoundDeviceClass : ICPSSoundDevice, RCMSoundDevice, ICPSSoundDeviceEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Verify([MarshalAs(UnmanagedType.BStr), In] string bstrSound);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int IsPlaying();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Play([In, MarshalAs(UnmanagedType.BStr)] string bstrSound);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Stop();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Clear();
        /// <summary>
        /// Runtime-implemented events. Handlers for either one are delivered through callbacks on
        /// that same source interface.
        /// </summary>
        public virtual extern event ICPSSoundDeviceEvents_OnPlayEventHandler OnPlay;
        public virtual extern event ICPSSoundDeviceEvents_OnStopEventHandler OnStop;
    }
}
