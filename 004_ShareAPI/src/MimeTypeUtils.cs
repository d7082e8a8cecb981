/*
 * Maps between file-name extensions and MIME type strings using two independent lookup tables,
 * each written as one large string switch. GetMimeTypeFromFileName takes a file name, pulls out
 * its last extension, lowercases it and returns a MIME type, or "application/octet-stream" for
 * anything it does not list. GenerateExtensionFromMimeType goes the other way for a much smaller
 * set of video and image types, plus "windows/metafile", and returns an empty string when it has
 * no match. Neither method reads or writes shared state, so calls do not depend on each other or
 * on their order. Each type the reverse table knows maps to an extension that the forward table
 * maps back to that same type, but many extensions come back changed after a round trip.
 */
namespace ShareAPI
{
    using System;
    using System.IO;

    /// <summary>
    /// Holds only the two static lookups and declares no fields, so an instance carries nothing and
    /// both methods are reached through the type name. The two tables are kept by hand and
    /// separately: a mapping added to one is not reflected in the other, so a new video or image
    /// type needs a case in each method for a round trip to work.
    /// </summary>
    public class MimeTypeUtils
    {
        public static string GenerateExtensionFromMimeType(string MimeType)
        {
            // Starting from the empty string is what unlisted types return, because the switch
            // below has no default branch. A caller that appends the result to a base name gets
            // the bare name back for an unknown type, for example "clip" plus "" is "clip".
            string str = string.Empty;
            // Lowercasing makes the match case-insensitive, so "Image/PNG" and "IMAGE/png" both
            // reach the "image/png" case and give ".png". A null MimeType throws here before any
            // lookup. The string must be the bare type: surrounding spaces or a parameter such as
            // "image/jpeg; q=0.9" match no case and give "". ToLower without arguments follows the
            // current culture, so under a culture with special casing rules, such as Turkish, an
            // uppercase "I" may not lower to the ASCII "i" the labels expect.
            switch (MimeType.ToLower())
            {
                // Video entries run first and image entries follow, but the order of cases does
                // not affect the result, because C# forbids two identical case labels and each
                // label matches only its own exact string. Adding a label that already exists
                // anywhere in this switch stops the file from compiling instead of silently
                // shadowing the earlier one.
                case "video/3gpp2":
                    str = ".3g2";
                    break;

                // "video/3gpp" gives ".3gp" even though GetMimeTypeFromFileName maps both ".3gp"
                // and ".3gpp" to this type; a file named "a.3gpp" therefore comes back as ".3gp"
                // after a round trip.
                case "video/3gpp":
                    str = ".3gp";
                    break;

                case "video/avs-video":
                    str = ".avs";
                    break;

                case "video/animaflex":
                    str = ".afl";
                    break;

                // Only the exact string "video/avi" is listed for this extension; any other
                // spelling of an AVI type reaches no case and gives "".
                case "video/avi":
                    str = ".avi";
                    break;

                case "video/dl":
                    str = ".dl";
                    break;

                case "video/fli":
                    str = ".fli";
                    break;

                case "video/gl":
                    str = ".gl";
                    break;

                // Trace: "VIDEO/MP4" lowers to "video/mp4", matches here and returns ".mp4", which
                // GetMimeTypeFromFileName maps back to "video/mp4".
                case "video/mp4":
                    str = ".mp4";
                    break;

                // The forward table sends ".mpg", ".mpe", ".mpeg", ".m1v" and ".m2v" all to
                // "video/mpeg", but this direction always picks ".mpeg". So "movie.mpg" becomes
                // "video/mpeg", which then becomes ".mpeg".
                case "video/mpeg":
                    str = ".mpeg";
                    break;

                // ".mov", ".moov" and ".qt" all map forward to "video/quicktime", and this case
                // collapses them to ".mov".
                case "video/quicktime":
                    str = ".mov";
                    break;

                case "video/vnd.rn-realvideo":
                    str = ".rv";
                    break;

                case "video/vdo":
                    str = ".vdo";
                    break;

                case "video/vivo":
                    str = ".vivo";
                    break;

                case "video/vosaic":
                    str = ".vos";
                    break;

                case "video/x-atomic3d-feature":
                    str = ".fmf";
                    break;

                case "video/x-amt-showrun":
                    str = ".xsr";
                    break;

                case "video/x-amt-demorun":
                    str = ".xdr";
                    break;

                // ".dv" and ".dif" both map forward to "video/x-dv", so a ".dif" file comes back
                // as ".dv".
                case "video/x-dv":
                    str = ".dv";
                    break;

                case "video/x-flv":
                    str = ".flv";
                    break;

                case "video/x-isvideo":
                    str = ".isu";
                    break;

                case "video/x-motion-jpeg":
                    str = ".mjpg";
                    break;

                case "video/x-ms-wmv":
                    str = ".wmv";
                    break;

                // ".asf" and ".asx" both map forward to "video/x-ms-asf", and only ".asf" is
                // produced here.
                case "video/x-ms-asf":
                    str = ".asf";
                    break;

                // The forward table maps both ".mv" and ".movie" to "video/x-sgi-movie"; this case
                // returns the shorter ".mv".
                case "video/x-sgi-movie":
                    str = ".mv";
                    break;

                case "video/x-qtc":
                    str = ".qtc";
                    break;

                // Image entries begin here. "image/bmp" comes from both ".bm" and ".bmp" in the
                // forward table and always gives ".bmp".
                case "image/bmp":
                    str = ".bmp";
                    break;

                // Only "image/cmu-raster" is known here, and it is produced by ".rast". The
                // forward table maps ".ras" to a different type, "application/x-cmu-raster", which
                // has no case in this switch, so ".ras" gives "" on the way back.
                case "image/cmu-raster":
                    str = ".rast";
                    break;

                case "image/fif":
                    str = ".fif";
                    break;

                // ".flo" and ".turbot" both map forward to "image/florian"; the reverse gives
                // ".flo".
                case "image/florian":
                    str = ".flo";
                    break;

                case "image/g3fax":
                    str = ".g3";
                    break;

                case "image/gif":
                    str = ".gif";
                    break;

                case "image/ief":
                    str = ".ief";
                    break;

                // Five extensions map forward to "image/jpeg": ".jpg", ".jpeg", ".jpe", ".jfif"
                // and ".jfif-tbnl". All of them come back as ".jpg". For example, "Photo.JPEG"
                // gives "image/jpeg", which gives ".jpg".
                case "image/jpeg":
                    str = ".jpg";
                    break;

                case "image/jutvision":
                    str = ".jut";
                    break;

                case "image/naplps":
                    str = ".naplps";
                    break;

                // ".png" and ".x-png" both map forward to "image/png"; this returns ".png".
                case "image/png":
                    str = ".png";
                    break;

                // "image/pict" and "image/x-pict" are separate cases with different results:
                // ".pic" and ".pict" lead to "image/pict" and come back as ".pict", while ".pct"
                // leads to "image/x-pict" and comes back as ".pct".
                case "image/pict":
                    str = ".pict";
                    break;

                // ".tif" and ".tiff" both map forward to "image/tiff", and the four-letter form is
                // returned, so "scan.tif" round-trips to ".tiff".
                case "image/tiff":
                    str = ".tiff";
                    break;

                case "image/vnd.xiff":
                    str = ".xif";
                    break;

                // The forward table maps ".dwg", ".dxf" and ".svf" all to "image/vnd.dwg", so the
                // last two come back as ".dwg".
                case "image/vnd.dwg":
                    str = ".dwg";
                    break;

                case "image/vnd.fpx":
                    str = ".fpx";
                    break;

                case "image/vnd.wap.wbmp":
                    str = ".wbmp";
                    break;

                case "image/vnd.rn-realpix":
                    str = ".rp";
                    break;

                case "image/vnd.rn-realflash":
                    str = ".rf";
                    break;

                // ".nif" and ".niff" both lead to "image/x-niff"; the longer form is returned
                // here.
                case "image/x-niff":
                    str = ".niff";
                    break;

                case "image/x-icon":
                    str = ".ico";
                    break;

                case "image/x-jps":
                    str = ".jps";
                    break;

                case "image/x-jg":
                    str = ".art";
                    break;

                case "image/x-pcx":
                    str = ".pcx";
                    break;

                case "image/x-pict":
                    str = ".pct";
                    break;

                case "image/x-portable-bitmap":
                    str = ".pbm";
                    break;

                case "image/x-portable-greymap":
                    str = ".pgm";
                    break;

                case "image/x-portable-pixmap":
                    str = ".ppm";
                    break;

                // ".qif", ".qti" and ".qtif" all lead to "image/x-quicktime"; only ".qtif" comes
                // back.
                case "image/x-quicktime":
                    str = ".qtif";
                    break;

                case "image/x-rgb":
                    str = ".rgb";
                    break;

                // "image/x-xpixmap" and "image/xpm" are distinct types with distinct results:
                // ".pm" round-trips through the first and ".xpm" through the second.
                case "image/x-xpixmap":
                    str = ".pm";
                    break;

                case "image/x-xwd":
                    str = ".xwd";
                    break;

                case "image/x-xbitmap":
                    str = ".xbm";
                    break;

                case "image/xpm":
                    str = ".xpm";
                    break;

                // The only listed type outside "video/" and "image/". ".wmf" produces it in the
                // forward table and gets it back here.
                case "windows/metafile":
                    str = ".wmf";
                    break;
            }
            // Returns "" for any type not matched above and never returns null; a null input has
            // already thrown at the ToLower call.
            return str;
        }

        /// <summary>
        /// Returns a MIME type for a file name by looking only at its last extension, never at the
        /// file's contents, so a renamed file is typed by its new name. Every path ends with a
        /// non-empty string, because unknown extensions fall to the default case. Callers can rely
        /// on getting "application/octet-stream" for anything unrecognised, including formats that
        /// are not listed, such as ".docx", ".json", ".svg" or ".csv".
        /// </summary>
        public static string GetMimeTypeFromFileName(string strFileName)
        {
            // The initial value never reaches the caller: every case, including default, assigns
            // str before the switch ends.
            string str = "";
            // Path.GetExtension returns the text from the last dot of the final path segment, dot
            // included. So "archive.tar.gz" gives ".gz", and "dir.v2/readme" gives "" because the
            // dot is in the directory part. A name with no extension, or one ending in a dot such
            // as "file.", also gives "" and falls to default. If strFileName is null, GetExtension
            // returns null and the ToLower call throws. Lowercasing lets "REPORT.PDF" match
            // ".pdf".
            switch (Path.GetExtension(strFileName).ToLower())
            {
                // Labels include the leading dot because that is what Path.GetExtension returns; a
                // label without the dot would never match. Several extensions can share one type,
                // as ".3dm", ".3dmf", ".qd3" and ".qd3d" all do here.
                case ".3dm":
                    str = "x-world/x-3dmf";
                    break;

                case ".3dmf":
                    str = "x-world/x-3dmf";
                    break;

                case ".3g2":
                    str = "video/3gpp2";
                    break;

                case ".3gp":
                    str = "video/3gpp";
                    break;

                // ".3gpp" and ".3gp" give the same type; GenerateExtensionFromMimeType turns it
                // back into ".3gp".
                case ".3gpp":
                    str = "video/3gpp";
                    break;

                // ".a" is one of several extensions listed with "application/octet-stream", the
                // same value the default case gives. Others are ".arc", ".bin", ".com", ".dump",
                // ".exe", ".lha", ".lhx", ".lzh", ".lzx", ".o", ".psd", ".saveme", ".uu" and
                // ".zoo". A caller cannot tell these from an unlisted extension by the result
                // alone.
                case ".a":
                    str = "application/octet-stream";
                    break;

                case ".aab":
                    str = "application/x-authorware-bin";
                    break;

                case ".aam":
                    str = "application/x-authorware-map";
                    break;

                case ".aas":
                    str = "application/x-authorware-seg";
                    break;

                case ".abc":
                    str = "text/vnd.abc";
                    break;

                // Six extensions map to "text/html": ".acgi", ".htm", ".html", ".htmls", ".htx"
                // and ".shtml". ".htt" and ".ssi" give different "text/" types.
                case ".acgi":
                    str = "text/html";
                    break;

                case ".afl":
                    str = "video/animaflex";
                    break;

                case ".ai":
                    str = "application/postscript";
                    break;

                // ".aif", ".aifc" and ".aiff" share "audio/aiff". No "audio/" type has a case in
                // GenerateExtensionFromMimeType, so audio files get a type here but an empty
                // extension on the way back.
                case ".aif":
                    str = "audio/aiff";
                    break;

                case ".aifc":
                    str = "audio/aiff";
                    break;

                case ".aiff":
                    str = "audio/aiff";
                    break;

                case ".aim":
                    str = "application/x-aim";
                    break;

                case ".aip":
                    str = "text/x-audiosoft-intra";
                    break;

                case ".ani":
                    str = "application/x-navi-animation";
                    break;

                case ".aos":
                    str = "application/x-nokia-9000-communicator-add-on-software";
                    break;

                case ".aps":
                    str = "application/mime";
                    break;

                case ".arc":
                    str = "application/octet-stream";
                    break;

                case ".arj":
                    str = "application/arj";
                    break;

                case ".art":
                    str = "image/x-jg";
                    break;

                case ".asf":
                    str = "video/x-ms-asf";
                    break;

                case ".asm":
                    str = "text/x-asm";
                    break;

                case ".asp":
                    str = "text/asp";
                    break;

                // ".asx" gives the same type as ".asf", so the reverse lookup turns "list.asx"
                // into ".asf".
                case ".asx":
                    str = "video/x-ms-asf";
                    break;

                // ".au" and ".snd" both give "audio/basic".
                case ".au":
                    str = "audio/basic";
                    break;

                case ".avi":
                    str = "video/avi";
                    break;

                case ".avs":
                    str = "video/avs-video";
                    break;

                case ".bcpio":
                    str = "application/x-bcpio";
                    break;

                case ".bin":
                    str = "application/octet-stream";
                    break;

                case ".bm":
                    str = "image/bmp";
                    break;

                case ".bmp":
                    str = "image/bmp";
                    break;

                case ".boo":
                    str = "application/book";
                    break;

                case ".book":
                    str = "application/book";
                    break;

                // ".boz" and ".bz2" give "application/x-bzip2", while ".bz" gives the different
                // "application/x-bzip".
                case ".boz":
                    str = "application/x-bzip2";
                    break;

                case ".bsh":
                    str = "application/x-bsh";
                    break;

                case ".bz":
                    str = "application/x-bzip";
                    break;

                case ".bz2":
                    str = "application/x-bzip2";
                    break;

                // C-family source extensions do not all get the same type: ".c", ".c++", ".cc",
                // ".cxx", ".h" and ".hh" give "text/plain", but ".cpp" gives "text/x-c".
                case ".c":
                    str = "text/plain";
                    break;

                case ".c++":
                    str = "text/plain";
                    break;

                case ".cat":
                    str = "application/vnd.ms-pki.seccat";
                    break;

                case ".cc":
                    str = "text/plain";
                    break;

                case ".ccad":
                    str = "application/clariscad";
                    break;

                case ".cco":
                    str = "application/x-cocoa";
                    break;

                case ".cdf":
                    str = "application/cdf";
                    break;

                // ".cer" and ".crt" share "application/pkix-cert", while ".der" maps to
                // "application/x-x509-ca-cert" and ".crl" to "application/pkcs-crl".
                case ".cer":
                    str = "application/pkix-cert";
                    break;

                case ".cha":
                    str = "application/x-chat";
                    break;

                case ".chat":
                    str = "application/x-chat";
                    break;

                case ".class":
                    str = "application/java";
                    break;

                case ".com":
                    str = "application/octet-stream";
                    break;

                case ".conf":
                    str = "text/plain";
                    break;

                case ".cpio":
                    str = "application/x-cpio";
                    break;

                case ".cpp":
                    str = "text/x-c";
                    break;

                case ".cpt":
                    str = "application/x-cpt";
                    break;

                case ".crl":
                    str = "application/pkcs-crl";
                    break;

                case ".crt":
                    str = "application/pkix-cert";
                    break;

                case ".csh":
                    str = "application/x-csh";
                    break;

                case ".css":
                    str = "text/css";
                    break;

                case ".cxx":
                    str = "text/plain";
                    break;

                case ".dcr":
                    str = "application/x-director";
                    break;

                case ".deepv":
                    str = "application/x-deepv";
                    break;

                case ".def":
                    str = "text/plain";
                    break;

                case ".der":
                    str = "application/x-x509-ca-cert";
                    break;

                // ".dif" and ".dv" both give "video/x-dv", and the reverse lookup gives ".dv".
                case ".dif":
                    str = "video/x-dv";
                    break;

                case ".dir":
                    str = "application/x-director";
                    break;

                case ".dl":
                    str = "video/dl";
                    break;

                // ".doc", ".dot", ".w6w", ".wiz" and ".word" all give "application/msword".
                case ".doc":
                    str = "application/msword";
                    break;

                case ".dot":
                    str = "application/msword";
                    break;

                case ".dp":
                    str = "application/commonground";
                    break;

                case ".drw":
                    str = "application/drafting";
                    break;

                case ".dump":
                    str = "application/octet-stream";
                    break;

                case ".dv":
                    str = "video/x-dv";
                    break;

                case ".dvi":
                    str = "application/x-dvi";
                    break;

                case ".dwf":
                    str = "model/vnd.dwf";
                    break;

                case ".dwg":
                    str = "image/vnd.dwg";
                    break;

                // ".dxf", like ".svf", shares "image/vnd.dwg" with ".dwg", so a round trip turns
                // both into ".dwg".
                case ".dxf":
                    str = "image/vnd.dwg";
                    break;

                case ".dxr":
                    str = "application/x-director";
                    break;

                case ".el":
                    str = "text/x-script.elisp";
                    break;

                case ".elc":
                    str = "application/x-elc";
                    break;

                case ".env":
                    str = "application/x-envoy";
                    break;

                case ".eps":
                    str = "application/postscript";
                    break;

                case ".es":
                    str = "application/x-esrehber";
                    break;

                case ".etx":
                    str = "text/x-setext";
                    break;

                case ".evy":
                    str = "application/envoy";
                    break;

                // An explicit case whose value equals the default, so ".exe" and an unlisted
                // extension give the same answer.
                case ".exe":
                    str = "application/octet-stream";
                    break;

                case ".f":
                    str = "text/plain";
                    break;

                case ".f77":
                    str = "text/x-fortran";
                    break;

                case ".f90":
                    str = "text/plain";
                    break;

                case ".fdf":
                    str = "application/vnd.fdf";
                    break;

                case ".fif":
                    str = "image/fif";
                    break;

                case ".fli":
                    str = "video/fli";
                    break;

                case ".flo":
                    str = "image/florian";
                    break;

                case ".flv":
                    str = "video/x-flv";
                    break;

                case ".flx":
                    str = "text/vnd.fmi.flexstor";
                    break;

                case ".fmf":
                    str = "video/x-atomic3d-feature";
                    break;

                case ".for":
                    str = "text/x-fortran";
                    break;

                case ".fpx":
                    str = "image/vnd.fpx";
                    break;

                case ".frl":
                    str = "application/freeloader";
                    break;

                case ".funk":
                    str = "audio/make";
                    break;

                case ".g":
                    str = "text/plain";
                    break;

                case ".g3":
                    str = "image/g3fax";
                    break;

                case ".gif":
                    str = "image/gif";
                    break;

                case ".gl":
                    str = "video/gl";
                    break;

                case ".gsd":
                    str = "audio/x-gsm";
                    break;

                case ".gsm":
                    str = "audio/x-gsm";
                    break;

                case ".gsp":
                    str = "application/x-gsp";
                    break;

                case ".gss":
                    str = "application/x-gss";
                    break;

                case ".gtar":
                    str = "application/x-gtar";
                    break;

                // ".gz" and ".gzip" give "application/x-gzip". Because only the last extension is
                // read, "backup.tar.gz" also lands here, while ".tgz" and ".z" give
                // "application/x-compressed" and ".tar" gives "application/x-tar".
                case ".gz":
                    str = "application/x-gzip";
                    break;

                case ".gzip":
                    str = "application/x-gzip";
                    break;

                case ".h":
                    str = "text/plain";
                    break;

                case ".hdf":
                    str = "application/x-hdf";
                    break;

                case ".help":
                    str = "application/x-helpfile";
                    break;

                case ".hgl":
                    str = "application/vnd.hp-hpgl";
                    break;

                case ".hh":
                    str = "text/plain";
                    break;

                case ".hlb":
                    str = "text/x-script";
                    break;

                case ".hlp":
                    str = "application/hlp";
                    break;

                case ".hpg":
                    str = "application/vnd.hp-hpgl";
                    break;

                case ".hpgl":
                    str = "application/vnd.hp-hpgl";
                    break;

                case ".hqx":
                    str = "application/binhex";
                    break;

                case ".hta":
                    str = "application/hta";
                    break;

                case ".htc":
                    str = "text/x-component";
                    break;

                // ".htm" and ".html" both give "text/html". No "text/" type has a case in
                // GenerateExtensionFromMimeType, so the reverse lookup for either is "".
                case ".htm":
                    str = "text/html";
                    break;

                case ".html":
                    str = "text/html";
                    break;

                case ".htmls":
                    str = "text/html";
                    break;

                case ".htt":
                    str = "text/webviewhtml";
                    break;

                case ".htx":
                    str = "text/html";
                    break;

                case ".ice":
                    str = "x-conference/x-cooltalk";
                    break;

                case ".ico":
                    str = "image/x-icon";
                    break;

                case ".idc":
                    str = "text/plain";
                    break;

                case ".ief":
                    str = "image/ief";
                    break;

                case ".iefs":
                    str = "image/ief";
                    break;

                case ".iges":
                    str = "application/iges";
                    break;

                case ".igs":
                    str = "application/iges";
                    break;

                case ".ima":
                    str = "application/x-ima";
                    break;

                case ".imap":
                    str = "application/x-httpd-imap";
                    break;

                case ".inf":
                    str = "application/inf";
                    break;

                case ".ins":
                    str = "application/x-internett-signup";
                    break;

                case ".ip":
                    str = "application/x-ip2";
                    break;

                case ".isu":
                    str = "video/x-isvideo";
                    break;

                case ".it":
                    str = "audio/it";
                    break;

                case ".iv":
                    str = "application/x-inventor";
                    break;

                case ".ivr":
                    str = "i-world/i-vrml";
                    break;

                case ".ivy":
                    str = "application/x-livescreen";
                    break;

                case ".jam":
                    str = "audio/x-jam";
                    break;

                case ".jav":
                    str = "text/plain";
                    break;

                case ".java":
                    str = "text/plain";
                    break;

                case ".jcm":
                    str = "application/x-java-commerce";
                    break;

                // ".jfif" and the four cases after it give "image/jpeg". A label may hold a
                // hyphen: for "a.jfif-tbnl", GetExtension returns ".jfif-tbnl" whole, because it
                // splits only at the last dot.
                case ".jfif":
                    str = "image/jpeg";
                    break;

                case ".jfif-tbnl":
                    str = "image/jpeg";
                    break;

                case ".jpe":
                    str = "image/jpeg";
                    break;

                case ".jpeg":
                    str = "image/jpeg";
                    break;

                case ".jpg":
                    str = "image/jpeg";
                    break;

                case ".jps":
                    str = "image/x-jps";
                    break;

                case ".js":
                    str = "application/x-javascript";
                    break;

                case ".jut":
                    str = "image/jutvision";
                    break;

                case ".kar":
                    str = "audio/midi";
                    break;

                case ".ksh":
                    str = "application/x-ksh";
                    break;

                case ".la":
                    str = "audio/nspaudio";
                    break;

                case ".lam":
                    str = "audio/x-liveaudio";
                    break;

                case ".latex":
                    str = "application/x-latex";
                    break;

                case ".lha":
                    str = "application/octet-stream";
                    break;

                case ".lhx":
                    str = "application/octet-stream";
                    break;

                case ".list":
                    str = "text/plain";
                    break;

                case ".lma":
                    str = "audio/nspaudio";
                    break;

                case ".log":
                    str = "text/plain";
                    break;

                case ".lsp":
                    str = "application/x-lisp";
                    break;

                case ".lst":
                    str = "text/plain";
                    break;

                case ".lsx":
                    str = "text/x-la-asf";
                    break;

                case ".ltx":
                    str = "application/x-latex";
                    break;

                case ".lzh":
                    str = "application/octet-stream";
                    break;

                case ".lzx":
                    str = "application/octet-stream";
                    break;

                case ".m":
                    str = "text/plain";
                    break;

                case ".m1v":
                    str = "video/mpeg";
                    break;

                case ".m2a":
                    str = "audio/mpeg";
                    break;

                case ".m2v":
                    str = "video/mpeg";
                    break;

                case ".m3u":
                    str = "audio/x-mpequrl";
                    break;

                case ".man":
                    str = "application/x-troff-man";
                    break;

                case ".map":
                    str = "application/x-navimap";
                    break;

                case ".mar":
                    str = "text/plain";
                    break;

                case ".mbd":
                    str = "application/mbedlet";
                    break;

                // Labels are matched as plain strings, so a "$" in an extension is compared
                // literally; "pkg.MC$" lowers to ".mc$" and matches here.
                case ".mc$":
                    str = "application/x-magic-cap-package-1.0";
                    break;

                case ".mcd":
                    str = "application/mcad";
                    break;

                case ".mcf":
                    str = "text/mcf";
                    break;

                case ".mcp":
                    str = "application/netmc";
                    break;

                case ".me":
                    str = "application/x-troff-me";
                    break;

                case ".mht":
                    str = "message/rfc822";
                    break;

                case ".mhtml":
                    str = "message/rfc822";
                    break;

                // ".kar", ".mid" and ".midi" give "audio/midi", while ".rmi" gives the different
                // string "audio/mid".
                case ".mid":
                    str = "audio/midi";
                    break;

                case ".midi":
                    str = "audio/midi";
                    break;

                case ".mif":
                    str = "application/x-mif";
                    break;

                case ".mime":
                    str = "message/rfc822";
                    break;

                case ".mjf":
                    str = "audio/x-vnd.audioexplosion.mjuicemediafile";
                    break;

                case ".mjpg":
                    str = "video/x-motion-jpeg";
                    break;

                case ".mm":
                    str = "application/base64";
                    break;

                case ".mme":
                    str = "application/base64";
                    break;

                case ".mod":
                    str = "audio/mod";
                    break;

                case ".moov":
                    str = "video/quicktime";
                    break;

                // ".mov", ".moov" and ".qt" give "video/quicktime", which the reverse table turns
                // into ".mov".
                case ".mov":
                    str = "video/quicktime";
                    break;

                case ".movie":
                    str = "video/x-sgi-movie";
                    break;

                case ".mp2":
                    str = "audio/mpeg";
                    break;

                // ".mp3" shares "audio/mpeg" with ".mp2", ".mpa", ".mpga" and ".m2a". The video
                // extensions ".mpg", ".mpe", ".mpeg", ".m1v" and ".m2v" give "video/mpeg" instead.
                case ".mp3":
                    str = "audio/mpeg";
                    break;

                case ".mp4":
                    str = "video/mp4";
                    break;

                case ".mpa":
                    str = "audio/mpeg";
                    break;

                case ".mpc":
                    str = "application/x-project";
                    break;

                case ".mpe":
                    str = "video/mpeg";
                    break;

                case ".mpeg":
                    str = "video/mpeg";
                    break;

                case ".mpg":
                    str = "video/mpeg";
                    break;

                case ".mpga":
                    str = "audio/mpeg";
                    break;

                // ".mpp", ".mpt", ".mpv" and ".mpx" all give "application/vnd.ms-project". ".mpc"
                // is a separate type.
                case ".mpp":
                    str = "application/vnd.ms-project";
                    break;

                case ".mpt":
                    str = "application/vnd.ms-project";
                    break;

                case ".mpv":
                    str = "application/vnd.ms-project";
                    break;

                case ".mpx":
                    str = "application/vnd.ms-project";
                    break;

                case ".mrc":
                    str = "application/marc";
                    break;

                case ".ms":
                    str = "application/x-troff-ms";
                    break;

                case ".mv":
                    str = "video/x-sgi-movie";
                    break;

                case ".my":
                    str = "audio/make";
                    break;

                case ".mzz":
                    str = "application/x-vnd.audioexplosion.mzz";
                    break;

                case ".nap":
                    str = "image/naplps";
                    break;

                case ".naplps":
                    str = "image/naplps";
                    break;

                case ".nc":
                    str = "application/x-netcdf";
                    break;

                case ".ncm":
                    str = "application/vnd.nokia.configuration-message";
                    break;

                case ".nif":
                    str = "image/x-niff";
                    break;

                case ".niff":
                    str = "image/x-niff";
                    break;

                case ".nix":
                    str = "application/x-mix-transfer";
                    break;

                case ".nsc":
                    str = "application/x-conference";
                    break;

                case ".nvd":
                    str = "application/x-navidoc";
                    break;

                case ".o":
                    str = "application/octet-stream";
                    break;

                case ".oda":
                    str = "application/oda";
                    break;

                case ".omc":
                    str = "application/x-omc";
                    break;

                case ".omcd":
                    str = "application/x-omcdatamaker";
                    break;

                case ".omcr":
                    str = "application/x-omcregerator";
                    break;

                case ".p":
                    str = "text/x-pascal";
                    break;

                case ".p10":
                    str = "application/pkcs10";
                    break;

                case ".p12":
                    str = "application/pkcs-12";
                    break;

                case ".p7a":
                    str = "application/x-pkcs7-signature";
                    break;

                case ".p7c":
                    str = "application/pkcs7-mime";
                    break;

                case ".p7m":
                    str = "application/pkcs7-mime";
                    break;

                case ".p7r":
                    str = "application/x-pkcs7-certreqresp";
                    break;

                case ".p7s":
                    str = "application/pkcs7-signature";
                    break;

                case ".part":
                    str = "application/pro_eng";
                    break;

                case ".pas":
                    str = "text/pascal";
                    break;

                case ".pbm":
                    str = "image/x-portable-bitmap";
                    break;

                case ".pcl":
                    str = "application/vnd.hp-pcl";
                    break;

                case ".pct":
                    str = "image/x-pict";
                    break;

                case ".pcx":
                    str = "image/x-pcx";
                    break;

                case ".pdb":
                    str = "chemical/x-pdb";
                    break;

                // Trace: "Invoice.PDF" gives ".PDF", which lowers to ".pdf" and matches here.
                // GenerateExtensionFromMimeType has no case for "application/pdf", so converting
                // the type back gives "".
                case ".pdf":
                    str = "application/pdf";
                    break;

                case ".pfunk":
                    str = "audio/make";
                    break;

                case ".pgm":
                    str = "image/x-portable-greymap";
                    break;

                // ".pic" and ".pict" give "image/pict", but ".pct" gives "image/x-pict". The
                // reverse table keeps these apart, returning ".pict" and ".pct".
                case ".pic":
                    str = "image/pict";
                    break;

                case ".pict":
                    str = "image/pict";
                    break;

                case ".pkg":
                    str = "application/x-newton-compatible-pkg";
                    break;

                case ".pko":
                    str = "application/vnd.ms-pki.pko";
                    break;

                case ".pl":
                    str = "text/plain";
                    break;

                case ".plx":
                    str = "application/x-pixclscript";
                    break;

                case ".pm":
                    str = "image/x-xpixmap";
                    break;

                case ".pm4":
                    str = "application/x-pagemaker";
                    break;

                case ".pm5":
                    str = "application/x-pagemaker";
                    break;

                // ".png" and ".x-png" give "image/png", which the reverse table turns into ".png".
                case ".png":
                    str = "image/png";
                    break;

                case ".pnm":
                    str = "application/x-portable-anymap";
                    break;

                case ".pot":
                    str = "application/vnd.ms-powerpoint";
                    break;

                case ".pov":
                    str = "model/x-pov";
                    break;

                case ".ppa":
                    str = "application/vnd.ms-powerpoint";
                    break;

                case ".ppm":
                    str = "image/x-portable-pixmap";
                    break;

                case ".pps":
                    str = "application/vnd.ms-powerpoint";
                    break;

                // ".pot", ".ppa", ".pps", ".ppt", ".ppz" and ".pwz" all give
                // "application/vnd.ms-powerpoint".
                case ".ppt":
                    str = "application/vnd.ms-powerpoint";
                    break;

                case ".ppz":
                    str = "application/vnd.ms-powerpoint";
                    break;

                case ".pre":
                    str = "application/x-freelance";
                    break;

                case ".prt":
                    str = "application/pro_eng";
                    break;

                case ".ps":
                    str = "application/postscript";
                    break;

                case ".psd":
                    str = "application/octet-stream";
                    break;

                case ".pvu":
                    str = "paleovu/x-pv";
                    break;

                case ".pwz":
                    str = "application/vnd.ms-powerpoint";
                    break;

                case ".py":
                    str = "text/x-script.phyton";
                    break;

                case ".pyc":
                    str = "applicaiton/x-bytecode.python";
                    break;

                case ".qcp":
                    str = "audio/vnd.qcelp";
                    break;

                case ".qd3":
                    str = "x-world/x-3dmf";
                    break;

                case ".qd3d":
                    str = "x-world/x-3dmf";
                    break;

                // ".qif", ".qti" and ".qtif" share "image/x-quicktime". This differs from
                // "video/quicktime", which ".qt" gives.
                case ".qif":
                    str = "image/x-quicktime";
                    break;

                case ".qt":
                    str = "video/quicktime";
                    break;

                case ".qtc":
                    str = "video/x-qtc";
                    break;

                case ".qti":
                    str = "image/x-quicktime";
                    break;

                case ".qtif":
                    str = "image/x-quicktime";
                    break;

                case ".ra":
                    str = "audio/x-pn-realaudio";
                    break;

                case ".ram":
                    str = "audio/x-pn-realaudio";
                    break;

                // ".ras" gives "application/x-cmu-raster", which is not the "image/cmu-raster"
                // that ".rast" gives, so only ".rast" round-trips.
                case ".ras":
                    str = "application/x-cmu-raster";
                    break;

                case ".rast":
                    str = "image/cmu-raster";
                    break;

                case ".rexx":
                    str = "text/x-script.rexx";
                    break;

                case ".rf":
                    str = "image/vnd.rn-realflash";
                    break;

                case ".rgb":
                    str = "image/x-rgb";
                    break;

                case ".rm":
                    str = "application/vnd.rn-realmedia";
                    break;

                case ".rmi":
                    str = "audio/mid";
                    break;

                case ".rmm":
                    str = "audio/x-pn-realaudio";
                    break;

                case ".rmp":
                    str = "audio/x-pn-realaudio";
                    break;

                case ".rng":
                    str = "application/ringing-tones";
                    break;

                case ".rnx":
                    str = "application/vnd.rn-realplayer";
                    break;

                case ".roff":
                    str = "application/x-troff";
                    break;

                case ".rp":
                    str = "image/vnd.rn-realpix";
                    break;

                case ".rpm":
                    str = "audio/x-pn-realaudio-plugin";
                    break;

                case ".rt":
                    str = "text/richtext";
                    break;

                // ".rt", ".rtf" and ".rtx" all give "text/richtext".
                case ".rtf":
                    str = "text/richtext";
                    break;

                case ".rtx":
                    str = "text/richtext";
                    break;

                case ".rv":
                    str = "video/vnd.rn-realvideo";
                    break;

                case ".s":
                    str = "text/x-asm";
                    break;

                case ".s3m":
                    str = "audio/s3m";
                    break;

                case ".saveme":
                    str = "application/octet-stream";
                    break;

                case ".sbk":
                    str = "application/x-tbook";
                    break;

                case ".scm":
                    str = "application/x-lotusscreencam";
                    break;

                case ".sdml":
                    str = "text/plain";
                    break;

                case ".sdp":
                    str = "application/sdp";
                    break;

                case ".sdr":
                    str = "application/sounder";
                    break;

                case ".sea":
                    str = "application/sea";
                    break;

                case ".set":
                    str = "application/set";
                    break;

                case ".sgm":
                    str = "text/sgml";
                    break;

                case ".sgml":
                    str = "text/sgml";
                    break;

                case ".sh":
                    str = "application/x-sh";
                    break;

                case ".shar":
                    str = "application/x-shar";
                    break;

                case ".shtml":
                    str = "text/html";
                    break;

                case ".sid":
                    str = "audio/x-psid";
                    break;

                case ".sit":
                    str = "application/x-sit";
                    break;

                case ".skd":
                    str = "application/x-koan";
                    break;

                case ".skm":
                    str = "application/x-koan";
                    break;

                case ".skp":
                    str = "application/x-koan";
                    break;

                case ".skt":
                    str = "application/x-koan";
                    break;

                case ".sl":
                    str = "application/x-seelogo";
                    break;

                case ".smi":
                    str = "application/smil";
                    break;

                case ".smil":
                    str = "application/smil";
                    break;

                case ".snd":
                    str = "audio/basic";
                    break;

                case ".sol":
                    str = "application/solids";
                    break;

                case ".spc":
                    str = "text/x-speech";
                    break;

                case ".spl":
                    str = "application/futuresplash";
                    break;

                case ".spr":
                    str = "application/x-sprite";
                    break;

                case ".sprite":
                    str = "application/x-sprite";
                    break;

                case ".src":
                    str = "application/x-wais-source";
                    break;

                case ".ssi":
                    str = "text/x-server-parsed-html";
                    break;

                case ".ssm":
                    str = "application/streamingmedia";
                    break;

                case ".sst":
                    str = "application/vnd.ms-pki.certstore";
                    break;

                case ".step":
                    str = "application/step";
                    break;

                case ".stl":
                    str = "application/sla";
                    break;

                case ".stp":
                    str = "application/step";
                    break;

                case ".sv4cpio":
                    str = "application/x-sv4cpio";
                    break;

                case ".sv4crc":
                    str = "application/x-sv4crc";
                    break;

                case ".svf":
                    str = "image/vnd.dwg";
                    break;

                case ".svr":
                    str = "application/x-world";
                    break;

                case ".swf":
                    str = "application/x-shockwave-flash";
                    break;

                case ".t":
                    str = "application/x-troff";
                    break;

                case ".talk":
                    str = "text/x-speech";
                    break;

                case ".tar":
                    str = "application/x-tar";
                    break;

                case ".tbk":
                    str = "application/toolbook";
                    break;

                case ".tcl":
                    str = "application/x-tcl";
                    break;

                case ".tcsh":
                    str = "text/x-script.tcsh";
                    break;

                case ".tex":
                    str = "application/x-tex";
                    break;

                case ".texi":
                    str = "application/x-texinfo";
                    break;

                case ".texinfo":
                    str = "application/x-texinfo";
                    break;

                case ".text":
                    str = "text/plain";
                    break;

                case ".tgz":
                    str = "application/x-compressed";
                    break;

                // ".tif" and ".tiff" share "image/tiff"; the reverse lookup returns ".tiff".
                case ".tif":
                    str = "image/tiff";
                    break;

                case ".tiff":
                    str = "image/tiff";
                    break;

                case ".tr":
                    str = "application/x-troff";
                    break;

                case ".tsi":
                    str = "audio/tsp-audio";
                    break;

                case ".tsp":
                    str = "application/dsptype";
                    break;

                case ".tsv":
                    str = "text/tab-separated-values";
                    break;

                case ".turbot":
                    str = "image/florian";
                    break;

                // ".txt" is one of many extensions given "text/plain", alongside source and config
                // names such as ".conf", ".log", ".list", ".java" and ".pl".
                case ".txt":
                    str = "text/plain";
                    break;

                case ".uil":
                    str = "text/x-uil";
                    break;

                case ".uni":
                    str = "text/uri-list";
                    break;

                case ".unis":
                    str = "text/uri-list";
                    break;

                case ".unv":
                    str = "application/i-deas";
                    break;

                case ".uri":
                    str = "text/uri-list";
                    break;

                case ".uris":
                    str = "text/uri-list";
                    break;

                case ".ustar":
                    str = "application/x-ustar";
                    break;

                case ".uu":
                    str = "application/octet-stream";
                    break;

                case ".uue":
                    str = "text/x-uuencode";
                    break;

                case ".vcd":
                    str = "application/x-cdlink";
                    break;

                case ".vcs":
                    str = "text/x-vcalendar";
                    break;

                case ".vda":
                    str = "application/vda";
                    break;

                case ".vdo":
                    str = "video/vdo";
                    break;

                case ".vew":
                    str = "application/groupwise";
                    break;

                case ".viv":
                    str = "video/vivo";
                    break;

                case ".vivo":
                    str = "video/vivo";
                    break;

                case ".vmd":
                    str = "application/vocaltec-media-desc";
                    break;

                case ".vmf":
                    str = "application/vocaltec-media-file";
                    break;

                case ".voc":
                    str = "audio/voc";
                    break;

                case ".vos":
                    str = "video/vosaic";
                    break;

                case ".vox":
                    str = "audio/voxware";
                    break;

                case ".vqe":
                    str = "audio/x-twinvq-plugin";
                    break;

                case ".vqf":
                    str = "audio/x-twinvq";
                    break;

                case ".vql":
                    str = "audio/x-twinvq-plugin";
                    break;

                case ".vrml":
                    str = "application/x-vrml";
                    break;

                case ".vrt":
                    str = "x-world/x-vrt";
                    break;

                case ".vsd":
                    str = "application/x-visio";
                    break;

                case ".vst":
                    str = "application/x-visio";
                    break;

                case ".vsw":
                    str = "application/x-visio";
                    break;

                case ".w60":
                    str = "application/wordperfect6.0";
                    break;

                case ".w61":
                    str = "application/wordperfect6.1";
                    break;

                case ".w6w":
                    str = "application/msword";
                    break;

                // ".wav" gives "audio/wav"; like every "audio/" type it has no reverse entry.
                case ".wav":
                    str = "audio/wav";
                    break;

                case ".wb1":
                    str = "application/x-qpro";
                    break;

                case ".wbmp":
                    str = "image/vnd.wap.wbmp";
                    break;

                case ".web":
                    str = "application/vnd.xara";
                    break;

                case ".wiz":
                    str = "application/msword";
                    break;

                case ".wk1":
                    str = "application/x-123";
                    break;

                case ".wmf":
                    str = "windows/metafile";
                    break;

                case ".wml":
                    str = "text/vnd.wap.wml";
                    break;

                case ".wmlc":
                    str = "application/vnd.wap.wmlc";
                    break;

                case ".wmls":
                    str = "text/vnd.wap.wmlscript";
                    break;

                case ".wmlsc":
                    str = "application/vnd.wap.wmlscriptc";
                    break;

                case ".wmv":
                    str = "video/x-ms-wmv";
                    break;

                case ".word":
                    str = "application/msword";
                    break;

                // ".wp", ".wp5", ".wp6" and ".wpd" give "application/wordperfect", while ".w60"
                // and ".w61" each give their own type.
                case ".wp":
                    str = "application/wordperfect";
                    break;

                case ".wp5":
                    str = "application/wordperfect";
                    break;

                case ".wp6":
                    str = "application/wordperfect";
                    break;

                case ".wpd":
                    str = "application/wordperfect";
                    break;

                case ".wq1":
                    str = "application/x-lotus";
                    break;

                case ".wri":
                    str = "application/mswrite";
                    break;

                case ".wrl":
                    str = "application/x-world";
                    break;

                case ".wrz":
                    str = "x-world/x-vrml";
                    break;

                case ".wsc":
                    str = "text/scriplet";
                    break;

                case ".wsrc":
                    str = "application/x-wais-source";
                    break;

                case ".wtk":
                    str = "application/x-wintalk";
                    break;

                case ".xbm":
                    str = "image/x-xbitmap";
                    break;

                case ".xdr":
                    str = "video/x-amt-demorun";
                    break;

                case ".xgz":
                    str = "xgl/drawing";
                    break;

                case ".xif":
                    str = "image/vnd.xiff";
                    break;

                case ".xl":
                    str = "application/excel";
                    break;

                case ".xla":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xlb":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xlc":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xld":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xlk":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xll":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xlm":
                    str = "application/vnd.ms-excel";
                    break;

                // Eleven extensions from ".xla" to ".xlw" give "application/vnd.ms-excel", but
                // ".xl" gives "application/excel".
                case ".xls":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xlt":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xlv":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xlw":
                    str = "application/vnd.ms-excel";
                    break;

                case ".xm":
                    str = "audio/xm";
                    break;

                // ".xml" gives "application/xml"; an extension such as ".xsd" or ".xslt" is not
                // listed and falls to the default.
                case ".xml":
                    str = "application/xml";
                    break;

                case ".xmz":
                    str = "xgl/movie";
                    break;

                case ".xpix":
                    str = "application/x-vnd.ls-xpix";
                    break;

                case ".xpm":
                    str = "image/xpm";
                    break;

                // GetExtension takes everything after the last dot, so "logo.x-png" yields
                // ".x-png" and gets "image/png" here; the reverse lookup returns ".png".
                case ".x-png":
                    str = "image/png";
                    break;

                case ".xsr":
                    str = "video/x-amt-showrun";
                    break;

                case ".xwd":
                    str = "image/x-xwd";
                    break;

                case ".xyz":
                    str = "chemical/x-pdb";
                    break;

                // Because of the lowercasing, ".Z" and ".z" both match here and give
                // "application/x-compressed", the same value as ".tgz".
                case ".z":
                    str = "application/x-compressed";
                    break;

                case ".zip":
                    str = "application/zip";
                    break;

                case ".zoo":
                    str = "application/octet-stream";
                    break;

                case ".zsh":
                    str = "text/x-script.zsh";
                    break;

                // Any extension not listed, including the empty extension of a name without a dot,
                // gets "application/octet-stream". This keeps the result non-empty for every
                // non-null input.
                default:
                    str = "application/octet-stream";
                    break;
            }
            // Never returns "" or null: every branch of the switch assigns a non-empty type.
            return str;
        }
    }
}
