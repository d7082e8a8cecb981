/*
 * Declares the creatable COM class for album options. Constructing it makes the runtime create the
 * COM object whose class id is in the Guid attribute. The extern members have no managed body; the
 * runtime routes the two getters to the COM object with the same dispatch ids as ICPSAlbumOptions.
 */
namespace BradaRen
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComSourceInterfaces names ICPSAlbumOptionsEvents as the event source, as a list ended by a
    /// double null.
    /// </summary>
    [ComImport, Guid("85AA2ADE-2D58-4882-996E-7D7045EF9237"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("BradaRen.ICPSAlbumOptionsEvents\0\0")]
    public class RCMAlbumOptionsClass : ICPSAlbumOptions, RCMAlbumOptions, ICPSAlbumOptionsEvents_Event
    {
        [DispId(0x6002000a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        public virtual extern uint get_ItemThumbCY([In] uint dwZoom);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6002001a), SpecialName]
        public virtual extern uint get_PreviewZoom([In] uint dwPrevewZoomIndex);
        public virtual extern event ICPSAlbumOptionsEvents_ThumbnailZoomChangedEventHandler ThumbnailZoomChanged;
    }
}
