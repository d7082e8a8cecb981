/*
 * Preview zoom levels 0 to 7. SMALLEST and LARGEST alias levels 0 and 7.
 */
namespace BradaRen
{
    public enum enumMALPreviewZoom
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
        /// Eight levels, so 8 is a count and not a valid level.
        /// </summary>
        MAL_PREVIEW_NUM_ZOOM_LEVELS = 8
    }
}
