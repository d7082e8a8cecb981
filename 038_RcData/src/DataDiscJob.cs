using System;
using System.Collections.Generic;
using System.IO;
using RCEngineLib;
using RcData.Properties;

namespace RcData
{
    /// <summary>
    /// What the data disc task asks of the engine, read from its settings, and how a project that
    /// spans several discs is cut into discs.
    /// </summary>
    internal static class DataDiscJob
    {
        /// <summary>
        /// RecordType: 0 disc at once, 1 track at once. FileSystem: 0 the file systems that suit
        /// each kind of disc, 1 ISO 9660 with Joliet names on every disc, 2 UDF on every disc.
        /// VerifyDiscs: any value but 0 reads the written files back.
        /// </summary>
        internal static void Configure(PlaylistTaskPx task)
        {
            Settings settings = Settings.Default;
            RecordModeType mode = (settings.RecordType == 1) ? RecordModeType.RecordModeTAO : RecordModeType.RecordModeDAO;
            task.RecordModeCD = task.RecordModeDVD = task.RecordModeHD = task.RecordModeBD = mode;

            switch (settings.FileSystem)
            {
                case 1:
                    task.FileSystemCD = task.FileSystemDVD = task.FileSystemHD = task.FileSystemBD = FileSystemTypePx.FileSystemISO9660 | FileSystemTypePx.FileSystemCDJoliet;
                    break;
                case 2:
                    task.FileSystemCD = task.FileSystemDVD = task.FileSystemHD = task.FileSystemBD = FileSystemTypePx.FileSystemUDF;
                    break;
                default:
                    task.FileSystemCD = FileSystemTypePx.FileSystemCDUDF | FileSystemTypePx.FileSystemCDJoliet;
                    task.FileSystemDVD = FileSystemTypePx.FileSystemISO9660 | FileSystemTypePx.FileSystemUDF;
                    task.FileSystemHD = task.FileSystemBD = FileSystemTypePx.FileSystemBDISO | FileSystemTypePx.FileSystemUDF;
                    break;
            }

            task.Verify = (settings.VerifyDiscs != 0);
        }

        /// <summary>
        /// The copies asked for: a whole number, at most MaxCopiesNumber; anything else gives one.
        /// </summary>
        internal static int Copies(string text)
        {
            int copies;
            if (!int.TryParse(text, out copies) || copies < 1)
            {
                return 1;
            }
            return Math.Min(copies, int.Parse(Settings.Default.MaxCopiesNumber));
        }

        /// <summary>
        /// KB a file, or a folder with all it holds, takes on a disc: each file is rounded up to
        /// whole 2 KB sectors. A source that is gone takes none; the burn names it.
        /// </summary>
        internal static long ItemKB(string path)
        {
            if (File.Exists(path))
            {
                return (new FileInfo(path).Length + 2047) / 2048 * 2;
            }
            long kb = 0;
            if (!Directory.Exists(path))
            {
                return kb;
            }
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                kb += ItemKB(file);
            }
            return kb;
        }

        /// <summary>
        /// The project's items disc by disc, in their order: an item goes on the current disc while
        /// it fits and starts the next disc when it does not. With no disc size (no spanning) they
        /// all go on one disc. Null when one item alone is larger than a disc.
        /// </summary>
        internal static List<List<string>> SplitIntoDiscs(IList<string> items, long discKB)
        {
            List<List<string>> discs = new List<List<string>>();
            List<string> disc = new List<string>();
            long used = 0;
            foreach (string item in items)
            {
                long kb = (discKB > 0) ? ItemKB(item) : 0;
                if (kb > discKB && discKB > 0)
                {
                    return null;
                }
                if (used + kb > discKB && disc.Count > 0)
                {
                    discs.Add(disc);
                    disc = new List<string>();
                    used = 0;
                }
                disc.Add(item);
                used += kb;
            }
            discs.Add(disc);
            return discs;
        }
    }
}
