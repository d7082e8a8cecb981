namespace BradaRen
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The runtime subscribes these events on a COM object through
    /// ICPSAlbumOptionsEvents_EventProvider.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(ICPSAlbumOptionsEvents), typeof(ICPSAlbumOptionsEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ICPSAlbumOptionsEvents_Event
    {
        event ICPSAlbumOptionsEvents_ThumbnailZoomChangedEventHandler ThumbnailZoomChanged;
    }
}
