/*
 * Identifies which service an account belongs to; Save writes these member names and Read parses
 * them.
 */
namespace ShareAPI
{
    public enum ServiceType
    {
        None,
        Facebook,
        Picasa,
        Flickr,
        Shutterfly
    }
}
