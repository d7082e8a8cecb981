/*
 * Visibility settings for a Picasa album; Public is the zero default.
 */
namespace ShareAPI
{
    public enum PicasaAlbumVisibility
    {
        Public,
        Private,
        Protected,
    }
}
