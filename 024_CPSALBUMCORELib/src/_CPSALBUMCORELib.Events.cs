/*
 * Pairs each of two COM source interfaces, the thumbnail generator's and an album's, with a
 * delegate of the same parameters and a hidden event interface naming its event provider. Managed
 * code then subscribes with += while the provider manages the COM connection. Each delegate must
 * keep its source method's parameter list, since calls arrive argument for argument.
 */
namespace CPSALBUMCORELib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Outgoing interface of the thumbnail generator, found by this IID in
    /// _ICPSThumbnailGeneratorEvents_EventProvider.Init.
    /// </summary>
    [ComImport, Guid("B9EEE3C1-9808-4BD6-9653-E5AA416DF908")]
    public interface _ICPSThumbnailGeneratorEvents
    {
        /// <summary>
        /// The VARIANT argument arrives as object.
        /// </summary>
        void ThumbnailReady(int lRequestID, string bstrThumbMoniker, object varFullImage);
    }

    [ComVisible(false)]
    public delegate void _ICPSThumbnailGeneratorEvents_ThumbnailReadyEventHandler(int lRequestID, string bstrThumbMoniker, object varFullImage);

    /// <summary>
    /// ComVisible(false) and FHidden keep this glue out of COM's view; only managed callers use it.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_ICPSThumbnailGeneratorEvents), typeof(_ICPSThumbnailGeneratorEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ICPSThumbnailGeneratorEvents_Event
    {
        event _ICPSThumbnailGeneratorEvents_ThumbnailReadyEventHandler ThumbnailReady;
    }

    /// <summary>
    /// Outgoing interface of an album, found by this IID in ICPSAlbumSpecificEvents_EventProvider.Init.
    /// </summary>
    [ComImport, Guid("5ACBD4F3-46C3-4DA8-B253-8A8F4B4CA89C")]
    public interface ICPSAlbumSpecificEvents
    {
        void ItemDestroyed(int lItemID);
    }

    [ComVisible(false)]
    public delegate void ICPSAlbumSpecificEvents_ItemDestroyedEventHandler(int lItemID);

    [ComVisible(false), ComEventInterface(typeof(ICPSAlbumSpecificEvents), typeof(ICPSAlbumSpecificEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ICPSAlbumSpecificEvents_Event
    {
        event ICPSAlbumSpecificEvents_ItemDestroyedEventHandler ItemDestroyed;
    }
}
