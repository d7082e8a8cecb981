/*
 * Handler type for ThumbnailZoomChanged; ComVisible(false) keeps it out of COM exposure.
 */
namespace BradaRen
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void ICPSAlbumOptionsEvents_ThumbnailZoomChangedEventHandler(uint dwZoom);
}
