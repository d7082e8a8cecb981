/*
 * Same names and values as enumMALThumbnailZoom: levels 0 to 4, with count 5.
 */
namespace BradaRen
{
    public enum __MIDL___MIDL_itf_AlbumObjects_0000_0000_0001
    {
        MAL_ZOOM_LARGEST = 4,
        MAL_ZOOM_NORMAL = 2,
        MAL_ZOOM_SMALLEST = 0,
        MAL_ZOOM0 = 0,
        MAL_ZOOM1 = 1,
        MAL_ZOOM2 = 2,
        MAL_ZOOM3 = 3,
        MAL_ZOOM4 = 4,
        MAL_NUM_ZOOM_LEVELS = 5
    }
}
