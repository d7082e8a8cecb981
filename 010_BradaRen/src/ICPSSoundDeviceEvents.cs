/*
 * Declares the IUnknown-based callback interface a COM sound device calls.
 * ICPSSoundDeviceEvents_SinkHelper implements it, and the declaration order fixes the vtable slots
 * the device calls.
 */
namespace BradaRen
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("E909B89B-1A83-49BB-AC3F-9699A358E572"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICPSSoundDeviceEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnPlay();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnStop();
    }
}
