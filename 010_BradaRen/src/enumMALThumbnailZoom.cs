/*
 * Levels 0 to 4. NORMAL aliases level 2, and the count 5 is not a level.
 */
namespace BradaRen
{
    public enum enumMALThumbnailZoom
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
