/*
 * Checks DataDiscJob. Configure copies the record mode, file systems and verify flag from the
 * plugin's settings onto an engine PlaylistTaskPx. Copies reads the copy count from text, and
 * SplitIntoDiscs packs files and folders into discs of a given size in KB. The last test starts a
 * one-step burn on the engine's first drive, so the class joins the non-parallel "RCEngine drive"
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using RCEngineLib;
using RcData;
using RcData.Properties;
using Xunit;

namespace PelvaNia.Tests.Data
{
    /// <summary>
    /// What the data disc task reads from its settings before it starts the engine, and how it cuts
    /// a spanned project into discs. The settings are the plugin's one shared instance, so each test
    /// puts back what it changes.
    /// </summary>
    [Collection("RCEngine drive")]
    public class DataDiscJobTests
    {
        [Fact]
        public void TheDefaultSettingsBurnDiscAtOnceWithEachDiscsFileSystemsAndVerify()
        {
            PlaylistTaskPx task = new PlaylistTaskPxClass();
            DataDiscJob.Configure(task);

            // With the defaults, CD and BD record disc at once, each medium gets its own pair of
            // file systems, and verify is on.
            Assert.Equal(RecordModeType.RecordModeDAO, task.RecordModeCD);
            Assert.Equal(RecordModeType.RecordModeDAO, task.RecordModeBD);
            Assert.Equal(FileSystemTypePx.FileSystemCDUDF | FileSystemTypePx.FileSystemCDJoliet, task.FileSystemCD);
            Assert.Equal(FileSystemTypePx.FileSystemISO9660 | FileSystemTypePx.FileSystemUDF, task.FileSystemDVD);
            Assert.Equal(FileSystemTypePx.FileSystemBDISO | FileSystemTypePx.FileSystemUDF, task.FileSystemBD);
            Assert.True(task.Verify);
        }

        [Fact]
        public void RecordTypeFileSystemAndVerifySettingsReachTheEngineTask()
        {
            Settings settings = Settings.Default;
            uint recordType = settings.RecordType, fileSystem = settings.FileSystem, verify = settings.VerifyDiscs;
            try
            {
                // A value of 1 picks track at once and ISO 9660 with Joliet; VerifyDiscs 0 turns
                // verify off.
                settings.RecordType = 1;
                settings.FileSystem = 1;
                settings.VerifyDiscs = 0;
                PlaylistTaskPx task = new PlaylistTaskPxClass();
                DataDiscJob.Configure(task);
                Assert.Equal(RecordModeType.RecordModeTAO, task.RecordModeDVD);
                // The file system setting reaches the HD target as well as the discs.
                Assert.Equal(FileSystemTypePx.FileSystemISO9660 | FileSystemTypePx.FileSystemCDJoliet, task.FileSystemHD);
                Assert.False(task.Verify);

                settings.FileSystem = 2;
                // Configure can run again on the same task and overwrites what it set; a value of
                // 2 leaves UDF alone.
                DataDiscJob.Configure(task);
                Assert.Equal(FileSystemTypePx.FileSystemUDF, task.FileSystemCD);
            }
            finally
            {
                settings.RecordType = recordType;
                settings.FileSystem = fileSystem;
                settings.VerifyDiscs = verify;
            }
        }

        [Fact]
        public void CopiesAreAWholeNumberFromOneToMaxCopiesNumber()
        {
            // The text is parsed and held between 1 and 99: 150 gives 99, while 0 and text that is
            // not a number give 1.
            Assert.Equal(3, DataDiscJob.Copies("3"));
            Assert.Equal(99, DataDiscJob.Copies("150"));
            Assert.Equal(1, DataDiscJob.Copies("0"));
            Assert.Equal(1, DataDiscJob.Copies("two"));
        }

        [Fact]
        public void SpanningFillsEachDiscInOrderAndRefusesAnItemLargerThanADisc()
        {
            // A fresh folder for each run, deleted with its contents in finally.
            string folder = Path.Combine(Path.GetTempPath(), "RcDataSpan" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            try
            {
                // 3000 bytes take two 2 KB sectors (4 KB); the folder holds two such files (8 KB).
                string a = Write(Path.Combine(folder, "a.bin"), 3000);
                // 100 bytes still take one whole 2 KB sector.
                string b = Write(Path.Combine(folder, "b.bin"), 100);
                Write(Path.Combine(folder, "sub", "c.bin"), 3000);
                Write(Path.Combine(folder, "sub", "d.bin"), 3000);
                string sub = Path.Combine(folder, "sub");

                // With 8 KB discs, a and b take 4 + 2 = 6 KB; the 8 KB folder no longer fits, so
                // it goes whole onto a second disc.
                List<List<string>> discs = DataDiscJob.SplitIntoDiscs(new[] { a, b, sub }, 8);
                Assert.Equal(2, discs.Count);
                Assert.Equal(new[] { a, b }, discs[0]);
                Assert.Equal(new[] { sub }, discs[1]);

                // The 8 KB folder is larger than a 6 KB disc, so the split returns null.
                Assert.Null(DataDiscJob.SplitIntoDiscs(new[] { a, sub }, 6));
                // A disc size of 0 puts everything on one disc.
                Assert.Single(DataDiscJob.SplitIntoDiscs(new[] { a, b, sub }, 0));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ASourceGoneBeforeTheBurnReachesTheFileErrorPrompt()
        {
            string gone = Path.Combine(Path.GetTempPath(), "RcDataGone" + Guid.NewGuid().ToString("N"));
            // A missing path is still placed on the first disc rather than refused.
            Assert.Equal(new[] { gone }, Assert.Single(DataDiscJob.SplitIntoDiscs(new[] { gone }, 8)));

            // StartJob lists it as the engine takes a source it cannot find; the burn's file check
            // then raises OnFileError, which the task answers with its prompt.
            PlaylistTaskPx task = new PlaylistTaskPxClass();
            Assert.Equal(ProjectResultType.ProjectResultType_FileNotFound, task.AddItem("gone", gone, 0));
            // AddItem reports FileNotFound, so the file is put into the task's container directly
            // under the disc path \gone.
            task.fileContainer.AddFile(gone, "\\gone");
            task.drive = new EnginePxClass().get_drive(0);
            string reported = null;
            ManualResetEvent ended = new ManualResetEvent(false);
            // The handler records the reported source path and answers with cancel.
            task.OnFileError += (FileErrorType reason, FileInfoPx file, out bool cancel) => { reported = file.SourcePath; cancel = true; };
            task.OnEnd += () => ended.Set();
            Assert.Equal(ProjectResultType.OK, task.Start(StartDiscTaskType.StartDiscTask_OneStep));
            // The test waits up to 20 seconds for OnEnd before it checks the report.
            Assert.True(ended.WaitOne(20000));
            Assert.Equal(gone, reported);
        }

        static string Write(string path, int bytes)
        {
            // Writes a file of the given length, filled with zero bytes, and returns its path.
            File.WriteAllBytes(path, new byte[bytes]);
            return path;
        }
    }
}
