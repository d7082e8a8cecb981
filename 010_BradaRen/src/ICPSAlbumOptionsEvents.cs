/*
 * Declares the IUnknown-based callback interface the COM object calls with a zoom value.
 * ICPSAlbumOptionsEvents_SinkHelper implements it and forwards each call to a .NET delegate.
 */
namespace BradaRen
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FDual), Guid("A36C4C2C-D852-4B19-984F-361D478F9F7B")]
    public interface ICPSAlbumOptionsEvents
    {
        [DispId(0x60010000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ThumbnailZoomChanged(uint dwZoom);
    }
}
