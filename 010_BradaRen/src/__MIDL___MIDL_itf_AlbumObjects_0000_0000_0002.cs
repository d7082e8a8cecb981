/*
 * Same names and values as enumMALPreviewZoom: levels 0 to 7.
 */
namespace BradaRen
{
    public enum __MIDL___MIDL_itf_AlbumObjects_0000_0000_0002
    {
        MAL_PREVIEW_ZOOM_LARGEST = 7,
        MAL_PREVIEW_ZOOM_SMALLEST = 0,
        MAL_PREVIEW_ZOOM0 = 0,
        MAL_PREVIEW_ZOOM1 = 1,
        MAL_PREVIEW_ZOOM2 = 2,
        MAL_PREVIEW_ZOOM3 = 3,
        MAL_PREVIEW_ZOOM4 = 4,
        MAL_PREVIEW_ZOOM5 = 5,
        MAL_PREVIEW_ZOOM6 = 6,
        MAL_PREVIEW_ZOOM7 = 7,
        /// <summary>
        /// A count, not a level: 8 is one past MAL_PREVIEW_ZOOM7.
        /// </summary>
        MAL_PREVIEW_NUM_ZOOM_LEVELS = 8
    }
}
