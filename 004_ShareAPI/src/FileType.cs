/*
 * Supported media file extensions, with the video formats listed before the photo formats.
 */
namespace ShareAPI
{
    public enum FileType
    {
        #region - Video File -
        asf,
        avi,
        flv,
        m4v,
        mkv,
        mov,
        mp4,
        mpe,
        mpeg,
        mpeg4,
        mpg,
        nsv,
        ogm,
        qt,
        vob,
        wmv,
        #endregion

        #region - Photo File -
        /// <summary>
        /// Photo members start here, so with implicit numbering their values are 16 and above.
        /// </summary>
        bmp,
        gif,
        jpg,
        png,
        psd,
        tiff,
        jp2,
        iff,
        wbmp,
        xbm
        #endregion
    }
}
