/*
 * Shared internal constants: a CRLF line break and a double-dash prefix.
 */
namespace ShareAPI
{
    internal static class Constants
    {
        // Newline
        internal const string NEWLINE = "\r\n";
        // Prefix
        internal const string PREFIX = "--";
    }
}
