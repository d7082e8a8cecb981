/*
 * Declares a dual, dispatchable COM interface with two getters, each taking an index and returning
 * a uint from the COM object. RCMAlbumOptionsClass implements it with the same dispatch ids.
 */
namespace BradaRen
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("B3EDA6AF-F312-42F1-B8F4-3DC4D6E806A3"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICPSAlbumOptions
    {
        [DispId(0x6002000a), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        uint get_ItemThumbCY([In] uint dwZoom);
        [DispId(0x6002001a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        uint get_PreviewZoom([In] uint dwPrevewZoomIndex);
    }
}
