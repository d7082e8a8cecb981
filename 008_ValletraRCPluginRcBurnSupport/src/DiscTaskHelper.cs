/*
 * Turns raw disc, drive and task data from the burning engine into text for the user: sizes, play
 * times, media lists, disc descriptions, busy messages and error reports. Sizes in KB are scaled
 * to KB, MB, GB or TB, and sector counts become times through a fixed rate of 75 sectors per
 * second. Media and disc text is built from localized resource strings. Those pieces are joined by
 * AppendStringToList, which skips empty parts, so the helpers that describe one aspect of a disc
 * can return empty strings and still combine cleanly. The error report adds SCSI sense codes and
 * the file versions of the engine's px*.dll libraries found on disk.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using RCEngineLib;
using System.Windows;
using System.Windows.Threading;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// Stateless static helpers; the only shared value is the sector rate constant used by both
    /// time conversions.
    /// </summary>
    public class DiscTaskHelper
    {
        /// <summary>
        /// Conversion factor between sectors and seconds, used by SectorsToSeconds and
        /// SecondsToSectors.
        /// </summary>
        private const long SECTORS_PER_SECOND = 75;

        /// <summary>
        /// Picks the largest unit whose threshold the size reaches and passes the scaled value into
        /// the matching localized format string. Example with 1 decimal place: 1536 KB is under
        /// 1024*1024, so 1536/1024 = 1.5 is formatted as "1.5" and inserted into the MB resource.
        /// </summary>
        public static string FormatKB(long sizeInKB, int decimalPlaces)
        {
            string tempString;
            // A fresh NumberFormatInfo is culture-independent, so the decimal and group separators
            // do not follow the user's locale; only the digit count is set here.
            System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
            nfi.NumberDecimalDigits = decimalPlaces;
            if (sizeInKB < 1024)
            {
                // Below 1024 the raw integer is passed unscaled, so the decimal-place setting has
                // no effect on KB values.
                tempString = string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsKB"), sizeInKB);
            }
            else if (sizeInKB < (1024*1024))
            {
                // The division is done in float, so very large sizes are shown with float
                // precision only.
                tempString = string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsMB"),
                    string.Format(nfi, "{0:N}", (float)sizeInKB/1024));
            }
            else if (sizeInKB < (1024 * 1024 * (long) 1024))
            {
                tempString = string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsGB"),
                    string.Format(nfi, "{0:N}", (float)sizeInKB / (1024 * 1024)));
            }
            else
            {
                tempString = string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsTB"),
                    string.Format(nfi, "{0:N}", (float)sizeInKB / (1024 * 1024 * (long)1024)));
            }
            return tempString;
        }

        /// <summary>
        /// Convenience overload that always shows one decimal place.
        /// </summary>
        public static string FormatKB(long sizeInKB)
        {
            return FormatKB(sizeInKB, 1);
        }
        
        /// <summary>
        /// Same layout as the long overload: hours appear only when there is at least one full
        /// hour. Example: 4000 sectors round up to 54 seconds, giving "0:54"; 270000 sectors are
        /// 3600 seconds, giving "1:00:00".
        /// </summary>
        public static string FormatTime(Int32 sectors)
        {
            // The seconds value is narrowed back to int so the arithmetic matches the Int32 input.
            int seconds = (int)SectorsToSeconds(sectors);
            return seconds / 3600 > 0
                ? string.Format("{0}:{1:D2}:{2:D2}", (seconds / 3600), ((seconds % 3600) / 60), seconds % 60)
                : string.Format("{0}:{1:D2}", (seconds / 60), seconds % 60);
        }

        /// <summary>
        /// Minutes and seconds are zero-padded to two digits by D2, while the leading field is not
        /// padded.
        /// </summary>
        public static string FormatTime(long sectors)
        {
            long seconds = SectorsToSeconds(sectors);
            return seconds / 3600 > 0 
                ? string.Format("{0}:{1:D2}:{2:D2}", (seconds / 3600), ((seconds % 3600) / 60), seconds % 60) 
                : string.Format("{0}:{1:D2}", (seconds / 60), seconds % 60);
        }

        /// <summary>
        /// Rounds up to whole seconds, so any leftover sectors count as one extra second. Example:
        /// 4000 sectors leave 4000 % 75 = 25, so 50 sectors are added to give 4050, and 4050 / 75 =
        /// 54 seconds.
        /// </summary>
        public static long SectorsToSeconds(long sectors)
        {
            long cleanSectors = sectors;
            long extraSectors = sectors % SECTORS_PER_SECOND;
            if (extraSectors != 0)
            {
                // Pads the count up to the next multiple of the rate so that the integer division
                // below cannot drop the leftover part.
                cleanSectors += SECTORS_PER_SECOND - extraSectors;
            }
            return (cleanSectors / SECTORS_PER_SECOND);
        }

        /// <summary>
        /// Exact inverse for whole seconds only; a round trip through SectorsToSeconds can grow the
        /// sector count by up to 74.
        /// </summary>
        public static long SecondsToSectors(long seconds)
        {
            return (seconds * SECTORS_PER_SECOND);
        }
        
        /// <summary>
        /// Tests each media flag in the drive's SupportedMedia bitmask in a fixed order and joins
        /// the names of the flags that are set with ", ". The order of the checks below sets the
        /// order of the names in the result.
        /// </summary>
        public static string GetSupportedMediaString(DrivePx drive)
        {
            StringBuilder supportedMedia = new StringBuilder();
            // Both sides are cast to int so the bitwise AND works on the flag values directly.
            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtCdr) != 0)
            {
                // AppendStringToList returns the same builder it was given, so reassigning it here
                // keeps the same object.
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_CDR);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtCdRw) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_CDRW);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtCdRom) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_CDROM);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtDvdRom) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_DVDROM);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtDvdRam) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_DVDRAM);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtDvdMr) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_DVDMR);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtDvdMrw) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_DVDMRW);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtDvdMr9) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_DVDMR9);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtDvdPr) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_DVDPR);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtDvdPrw) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_DVDPRW);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtDvdPr9) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_DVDPR9);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtHdDvdR) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_HDDVDR);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtHdDvdRdl) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_HDDVDRDL);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtHdDvdRom) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_HDDVDROM);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtBluRayR) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_BDR);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtBluRayRe) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_BDRE);
            }

            if (((int)drive.SupportedMedia & (int)MediaPhysicalType.mtBlurayRom) != 0)
            {
                supportedMedia = AppendStringToList(supportedMedia, PelvaNia.Properties.Resources.RcsMPT_BDROM);
            }

            // When no flag matched, the generic unknown text is shown instead of an empty string.
            if (string.IsNullOrEmpty(supportedMedia.ToString()))
            {
                supportedMedia.Append(PelvaNia.Properties.Resources.RcsUnknown);
            }

            return supportedMedia.ToString();
        }
        
        /// <summary>
        /// Default overload using a comma and a space as the separator.
        /// </summary>
        public static StringBuilder AppendStringToList(StringBuilder list, string data)
        {
            return AppendStringToList(list, data, ", ");
        }

        /// <summary>
        /// Adds data to the list and puts the separator in only when the list already holds text
        /// and the new data is non-empty. This prevents doubled or trailing separators. Example: ""
        /// plus "CD-R" gives "CD-R"; adding "" leaves it unchanged; adding "DVD" gives "CD-R, DVD".
        /// A null list is returned as null without change.
        /// </summary>
        public static StringBuilder AppendStringToList(StringBuilder list, string data, string seperator)
        {
            if (list != null)
            {
                // The first element is appended without a separator. If it is empty the list stays
                // empty, so the next non-empty element still goes in without a leading separator.
                if (list.Length == 0)
                {
                    list.Append(data);
                }
                else if (!string.IsNullOrEmpty(data))
                {
                    list.Append(seperator);
                    list.Append(data);
                }
            }
            return list;
        }

        /// <summary>
        /// Builds the specific message only when the drive reports itself unavailable and both its
        /// description and the current action text are non-empty. In every other case the generic
        /// busy message is used.
        /// </summary>
        public static string CreateDriveBusyString(DiscTaskPx task)
        {
            StringBuilder busyString = new StringBuilder();
            try
            {
                string actionDescription;
                // IsAvailable fills actionDescription through its out parameter, so the last two
                // checks depend on this call running first.
                if (!task.drive.IsAvailable(out actionDescription)
                    && !string.IsNullOrEmpty(task.drive.Description)
                    && !string.IsNullOrEmpty(actionDescription))
                {
                    busyString.Append(string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsErrorDriveBusy"), task.drive.Description, actionDescription));
                }
                else
                {
                    busyString.Append(PelvaNia.Properties.Resources.RcsErrorDriveBusyUnknown);
                }
            }
            catch (Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
            return busyString.ToString();
        }

        /// <summary>
        /// Removes a fixed set of six characters wherever they occur, not only at the ends. Each
        /// char is turned into a one-character string so that the string Replace overload can be
        /// used. A null input throws on the first Replace.
        /// </summary>
        public static string TrimBadVolumeNameChars(string instring)
        {
            char[] badchars = new char[] { '*', '/', ':', ';', '?', '\\' };
            foreach (char badchar in badchars)
            {
                instring = instring.Replace(string.Format("{0}", badchar), "");
            }
            return instring;
        }

        /// <summary>
        /// Removes every character that the platform reports as invalid in a file name, anywhere in
        /// the string.
        /// </summary>
        public static string TrimBadFileNameChars(string instring)
        {
            char[] badchars = System.IO.Path.GetInvalidFileNameChars();
            foreach (char badchar in badchars)
            {
                instring = instring.Replace(string.Format("{0}", badchar), "");
            }
            return instring;
        }

        /// <summary>
        /// First removes all trailing dots, then strips the platform's invalid file-name
        /// characters. Example: "Photos..." becomes "Photos". Dots inside the name are kept.
        /// </summary>
        public static string TrimBadPathChars(string instring)
        {
            char[] badchars = System.IO.Path.GetInvalidFileNameChars();
            string trimchars = ".";
            instring = instring.TrimEnd(trimchars.ToCharArray());
            foreach (char badchar in badchars)
            {
                instring = instring.Replace(string.Format("{0}", badchar), "");
            }
            return instring;
        }

        /// <summary>
        /// Fills the localized progress format with four arguments in order: the done size and
        /// total size, both formatted through FormatKB, then the current and total counters as they
        /// are.
        /// </summary>
        public static string FormatProgressTextKB(TaskProgressPx progress)
        {
            return string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsProgressKB"),
                    FormatKB((long)progress.CurrentKB),
                    FormatKB((long)progress.TotalKB),
                    progress.Current,
                    progress.total);
        }

        /// <summary>
        /// Joins the physical type, closed or open state, multi-session or multi-border, logical
        /// type, erasable flag and recording mode, in that order. Helpers that do not apply return
        /// empty strings, which AppendStringToList skips. A null or invalid disc gives an empty
        /// string.
        /// </summary>
        public static string GetBasicDiscTypeString(DiscPx disc)
        {
            string discType = string.Empty;
            if (disc != null && disc.Valid)
            {
                StringBuilder mediaTypeDesc = new StringBuilder();
                AppendStringToList(mediaTypeDesc, GetDiscPhysicalType(disc));
                AppendStringToList(mediaTypeDesc, GetDiscClosedOrOpen(disc));
                AppendStringToList(mediaTypeDesc, GetDiscMulti(disc));
                AppendStringToList(mediaTypeDesc, GetDiscLogicalType(disc));
                AppendStringToList(mediaTypeDesc, GetDiscIsErasable(disc));
                AppendStringToList(mediaTypeDesc, GetDiscAtOnce(disc));

                discType = mediaTypeDesc.ToString();
            }
            return discType;
        }

        /// <summary>
        /// Starts from the basic description and adds details in parentheses. For audio discs these
        /// are the album title, or a localized unknown-album text, and the used time. Other discs
        /// get the volume label if there is one. The defaultValue is returned only for a null or
        /// invalid disc, and both formatted results end with a trailing space.
        /// </summary>
        public static string GetDiscTypeString(DiscPx disc, string defaultValue)
        {
            string discType = defaultValue;
            if (disc != null && disc.Valid)
            {
                discType = GetBasicDiscTypeString(disc);
                if (disc.LogicalType == MediaLogicalType.mltAudio)
                {
                    string albumName = disc.title;
                    if (string.IsNullOrEmpty(albumName))
                    {
                        albumName = PelvaNia.Properties.Resources.RcsUnknownAlbum;
                    }
                    // UsedSeconds goes into the seconds slot of the TimeSpan, so 3725 seconds
                    // prints as "01:02:05".
                    TimeSpan timespan = new TimeSpan(0, 0, disc.UsedSeconds);
                    discType = string.Format("{0} ({1}, {2}) ", discType, albumName, timespan.ToString());
                }
                else if (!string.IsNullOrEmpty(disc.VolumeLabel))
                {
                    discType = string.Format("{0} ({1}) ", discType, disc.VolumeLabel);
                }
            }
            return discType;
        }

        /// <summary>
        /// Maps the physical media type to its localized name; a null disc gives an empty string,
        /// and any type not listed gives the unknown text.
        /// </summary>
        public static string GetDiscPhysicalType(DiscPx disc)
        {
            string mediaType = string.Empty;
            if (disc != null)
            {
                switch (disc.PhysicalType)
                {
                    case MediaPhysicalType.mtNoMedia:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_NOMEDIA;
                        break;
                    case MediaPhysicalType.mtCdRom:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_CDROM;
                        break;
                    case MediaPhysicalType.mtCdr:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_CDR;
                        break;
                    case MediaPhysicalType.mtCdRw:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_CDRW;
                        break;
                    case MediaPhysicalType.mtDvdRom:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDROM;
                        break;
                    case MediaPhysicalType.mtDvdRomPpt:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDROMPPT;
                        break;
                    case MediaPhysicalType.mtDvdRomOpt:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDROMOPT;
                        break;
                    case MediaPhysicalType.mtDvdMr:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDMR;
                        break;
                    case MediaPhysicalType.mtDvdMrw:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDMRW;
                        break;
                    case MediaPhysicalType.mtDvdMr9:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDMR9;
                        break;
                    case MediaPhysicalType.mtDvdPr:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDPR;
                        break;
                    case MediaPhysicalType.mtDvdPrw:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDPRW;
                        break;
                    case MediaPhysicalType.mtDvdPr9:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDPR9;
                        break;
                    case MediaPhysicalType.mtDvdRam:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_DVDRAM;
                        break;
                    case MediaPhysicalType.mtHdDvdR:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_HDDVDR;
                        break;
                    case MediaPhysicalType.mtHdDvdRdl:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_HDDVDRDL;
                        break;
                    case MediaPhysicalType.mtHdDvdRom:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_HDDVDROM;
                        break;
                    case MediaPhysicalType.mtBluRayR:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_BDR;
                        break;
                    case MediaPhysicalType.mtBluRayRe:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_BDRE;
                        break;
                    case MediaPhysicalType.mtBlurayRom:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_BDROM;
                        break;
                    default:
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_UNKNOWN;
                        break;
                }
            }
            return mediaType;
        }
        
        /// <summary>
        /// Maps the logical content type to its localized name; a null disc gives an empty string.
        /// </summary>
        public static string GetDiscLogicalType(DiscPx disc)
        {
            string mediaType = string.Empty;
            if (disc != null)
            {
                switch (disc.LogicalType)
                {
                    case MediaLogicalType.mltBlankDisc:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_BLANK;
                        break;
                    case MediaLogicalType.mltNoDisc:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_NONE;
                        break;
                    case MediaLogicalType.mltDataDisc:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_DATA;
                        break;
                    case MediaLogicalType.mltAppendableDataDisc:
                        // An appendable data disc with no free space is described as plain data,
                        // since nothing more can be added to it.
                        mediaType = disc.Free == 0 ? 
                            PelvaNia.Properties.Resources.RcsMLT_DATA: 
                            PelvaNia.Properties.Resources.RcsMLT_DATAAPPENDABLE;
                        break;
                    case MediaLogicalType.mltAudio:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_AUDIO;
                        break;
                    case MediaLogicalType.mltCdextra:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_CDEXTRA;
                        break;
                    case MediaLogicalType.mltMixedMode:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_MIXEDMODE;
                        break;
                    case MediaLogicalType.mltPhotoCd:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_PHOTOCD;
                        break;
                    case MediaLogicalType.mltPhotoCdPortfolio:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_PHOTOCDPORTFOLIO;
                        break;
                    case MediaLogicalType.mltCdi:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_CDI;
                        break;
                    case MediaLogicalType.mltPlayStation:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_PLAYSTATION;
                        break;
                    case MediaLogicalType.mltVideoCd:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_VIDEOCD;
                        break;
                    case MediaLogicalType.mltDvdAudio:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_DVDAUDIO;
                        break;
                    case MediaLogicalType.mltDvdVideo:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_DVDVIDEO;
                        break;
                    case MediaLogicalType.mltOtherMixedMode:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_OTHERMIXEDMODE;
                        break;
                    case MediaLogicalType.mltOldEnhancedCd:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_OLDENHANCEDCD;
                        break;
                    case MediaLogicalType.mltDvdVr:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_DVDVR;
                        break;
                    case MediaLogicalType.mltDvdStream:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_DVDSTREAM;
                        break;
                    case MediaLogicalType.mltOther:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_OTHER;
                        break;
                    case MediaLogicalType.mltPacketDisc:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_PACKET;
                        break;
                    case MediaLogicalType.mltBackup:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_BACKUP;
                        break;
                    case MediaLogicalType.mltDlaWritable:
                        mediaType = PelvaNia.Properties.Resources.RcsMLT_DLAWRITABLE;
                        break;
                    default:
                        // Unlisted logical types fall back to the same unknown resource that the
                        // physical-type mapping uses.
                        mediaType = PelvaNia.Properties.Resources.RcsMPT_UNKNOWN;
                        break;
                }
            }
            return mediaType;
        }

        /// <summary>
        /// Blank, DLA-writable and packet discs get no closed or open label. Any other disc counts
        /// as closed when Free is zero and as open otherwise.
        /// </summary>
        public static string GetDiscClosedOrOpen(DiscPx disc)
        {
            string discClosedOrOpen = string.Empty;
            if (disc != null && disc.LogicalType != MediaLogicalType.mltBlankDisc && disc.LogicalType != MediaLogicalType.mltDlaWritable && disc.LogicalType != MediaLogicalType.mltPacketDisc)
            {
                discClosedOrOpen = disc.Free == 0 ? PelvaNia.Properties.Resources.RcsClosed : PelvaNia.Properties.Resources.RcsOpen;
            }
            return discClosedOrOpen;
        }
		
		/// <summary>
		/// Reports more than one track as multi-border for DVD discs and as multi-session for all
		/// other discs. DLA-writable and packet discs are skipped.
		/// </summary>
		public static string GetDiscMulti(DiscPx disc)
        {
            string discHasMultiple = string.Empty;
            if (disc != null && disc.LogicalType != MediaLogicalType.mltDlaWritable && disc.LogicalType != MediaLogicalType.mltPacketDisc && disc.TrackCount > 1)
            {
                discHasMultiple = disc.DVD ? PelvaNia.Properties.Resources.RcsMultiBorder : PelvaNia.Properties.Resources.RcsMultiSession;
            }
            return discHasMultiple;
        }

        /// <summary>
        /// Gives the erasable label only when the disc reports Erasable; otherwise an empty string,
        /// which the basic description drops.
        /// </summary>
        public static string GetDiscIsErasable(DiscPx disc)
        {
            string isErasable = string.Empty;
            if (disc != null && disc.Erasable)
            {
                isErasable = PelvaNia.Properties.Resources.RcsErasable;
            }
            return isErasable;
        }

        /// <summary>
        /// Blank discs have no recording mode; for other discs only track-at-once and disc-at-once
        /// get a label, and any other RecordType value gives an empty string.
        /// </summary>
        public static string GetDiscAtOnce(DiscPx disc)
        {
            string atOnce = string.Empty;
            if (disc != null && disc.LogicalType != MediaLogicalType.mltBlankDisc)
            {
                if (disc.AtOnceType == RecordType.ttRecordTrackAtOnce)
                {
                    atOnce = PelvaNia.Properties.Resources.RcsTrackAtOnce;
                }
                else if (disc.AtOnceType == RecordType.ttRecordDiscAtOnce)
                {
                    atOnce = PelvaNia.Properties.Resources.RcsDiscAtOnce;
                }
            }
            return atOnce;
        }

        /// <summary>
        /// True for pure audio, CD-Extra and mixed-mode discs.
        /// </summary>
        public static bool GetDiscHasAudioTracks(MediaLogicalType mediaType)
        {
            bool hasAudio = false;
            switch (mediaType)
            {
                case MediaLogicalType.mltAudio:
                case MediaLogicalType.mltCdextra:
                case MediaLogicalType.mltMixedMode:
                    hasAudio = true;
                    break;
                default:
                    break;
            }
            return hasAudio;
        }

        /// <summary>
        /// Narrower than GetDiscHasAudioTracks: pure audio discs are excluded, leaving only
        /// CD-Extra and mixed-mode.
        /// </summary>
        public static bool GetDiscHasAudioAndData(MediaLogicalType mediaType)
        {
            bool hasAudioAndData = false;
            switch (mediaType)
            {
                case MediaLogicalType.mltCdextra:
                case MediaLogicalType.mltMixedMode:
                    hasAudioAndData = true;
                    break;
                default:
                    break;
            }
        
            return hasAudioAndData;
        }

        /// <summary>
        /// Builds a diagnostic block: one line of sense key, ASC, ASCQ and command byte when a task
        /// error is given, then the engine DLL versions. A null error still yields the version
        /// list.
        /// </summary>
        public static string GetSenseError(TaskErrorPx taskInError)
        {
            StringBuilder senseString = new StringBuilder();
            try
            {
                if (taskInError != null)
                {
                    // Each value is written as at least two uppercase hex digits, and the line
                    // ends with a newline so that the next part starts on its own line.
                    senseString.AppendFormat("Sense: {0:X2}  ASC: {1:X2}  ASCQ: {2:X2} (Command {3:X2}){4}",
                                    taskInError.Sense,
                                    taskInError.ASC,
                                    taskInError.ASCQ,
                                    taskInError.Command,
                                    Environment.NewLine);
                }

                string pxDllRevString = GetPxDllsVersionString();
                if (!string.IsNullOrEmpty(pxDllRevString))
                {
                    // The dashed divider is added only when sense text came before it. The version
                    // text starts with its own newline, so the first DLL follows on a new line.
                    if (senseString.Length != 0)
                    {
                        senseString.Append("-------------------------------------------------------");
                    }
                    senseString.Append(pxDllRevString);
                }
            }
            catch (Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
            return senseString.ToString();
        }

        /// <summary>
        /// Looks for px.dll in a "PX Storage Engine" folder under Common Program Files and falls
        /// back to the system folder. When px.dll is in neither place, an empty string is returned.
        /// </summary>
        public static string GetPxDllsVersionString()
        {
            StringBuilder rev = new StringBuilder();
            string pxDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "PX Storage Engine");
            if (!File.Exists(Path.Combine(pxDllPath, "px.dll")))
            {
                pxDllPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            }

            if (File.Exists(Path.Combine(pxDllPath, "px.dll")))
            {
                DirectoryInfo pxDir = new DirectoryInfo(pxDllPath);

                if (pxDir != null)
                {
                    // Lists every DLL matching px*.dll in that folder, not only px.dll, so that
                    // each related engine library is reported.
                    FileInfo[] dlls = pxDir.GetFiles("px*.dll");
                    FileVersionInfo fileinfo = null;
                    foreach (FileInfo dll in dlls)
                    {
                        fileinfo = FileVersionInfo.GetVersionInfo(dll.FullName);
                        // Each entry starts with a newline, giving one "name: version" line per
                        // file, so the result always starts with a newline when any file is found.
                        rev.AppendFormat("{0}{1}: {2}", Environment.NewLine, dll.Name, fileinfo.FileVersion);
                    }
                }
            }
            return rev.ToString();
        }
	}
}
