/*
 * Declares an IUnknown-based COM interface for a sound device. Verify and Play take a string
 * marshaled as a BSTR, and IsPlaying, Stop and Clear take no arguments. RCMSoundDeviceClass
 * implements it. Because the interface is IUnknown-based, the order of the declarations fixes the
 * vtable slots, so reordering them would call the wrong native methods.
 */
namespace BradaRen
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("F2656946-BA68-4DBC-9BF4-DE20D20F6619"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICPSSoundDevice
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Verify([In, MarshalAs(UnmanagedType.BStr)] string bstrSound);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IsPlaying();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Play([MarshalAs(UnmanagedType.BStr), In] string bstrSound);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Clear();
    }
}
