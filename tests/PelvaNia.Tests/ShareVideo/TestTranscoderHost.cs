/*
 * Lets the sharing service's transcoding path run in tests. The service reads the duration, hands
 * over a format and starts transcoding, and completion is then reported on the handler it passed.
 * Only those members, the name and tag getters, and cancel return normally; the rest throw
 * NotSupportedException. The tests read back Format, Started, OutputPath and Completion to see
 * what the service passed and to wait for the background completion.
 */
using System;
using System.IO;
using System.Threading;
using ShareVideo14;
using WebShareTranscoderLib;

namespace PelvaNia.Tests.ShareVideo
{
    /// <summary>
    /// A managed transcoder host, in the native video host's place: it reports a duration, takes
    /// the format, and on start writes its output into a folder of its own and reports it through
    /// the progress handler from another thread.
    /// </summary>
    internal sealed class TestTranscoderHost : ITranscoderHost
    {
        /// <summary>
        /// Returned unchanged by GetTranscodeMediaDuration, so a test picks the length that the
        /// service compares with its limit, as in 600 against a 600 s limit.
        /// </summary>
        private readonly uint duration;
        /// <summary>
        /// Number of bytes written to the output file, compared with the size limit in the tests.
        /// </summary>
        private readonly int outputSize;

        public TestTranscoderHost(uint duration, int outputSize)
        {
            this.duration = duration;
            this.outputSize = outputSize;
        }

        /// <summary>
        /// Fields the tests read: Format holds the last SetFormat argument, Started turns true in
        /// StartTranscoding, and OutputPath and Completion stay null until then.
        /// </summary>
        public TranscodeFormat Format;
        public bool Started;
        public string OutputPath;
        public Thread Completion;

        public uint GetTranscodeMediaDuration() { return duration; }

        public void SetFormat(TranscodeFormat format) { Format = format; }

        public void StartTranscoding(object progressPtr)
        {
            Started = true;
            // A fresh GUID-named folder on each start keeps the outputs of separate hosts apart.
            // The folder is not removed here.
            string dir = Path.Combine(Path.GetTempPath(), "ShareVideo.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            OutputPath = Path.Combine(dir, "Holiday.wmv");
            byte[] data = new byte[outputSize];
            // Seeding Random with the size gives the same non-uniform content for every host of
            // that size, so uploaded data can be compared byte for byte.
            new Random(outputSize).NextBytes(data);
            File.WriteAllBytes(OutputPath, data);
            // Complete runs on a new thread only after the file is fully written. If progressPtr
            // is not an ITranscoderProgressHandler, the cast throws on that thread. Completion is
            // assigned before Start, so a caller can Join it as soon as this method returns.
            Completion = new Thread(() => ((ITranscoderProgressHandler)progressPtr).Complete(OutputPath));
            Completion.Start();
        }

        /// <summary>
        /// The project name matches the output file's base name.
        /// </summary>
        public string GetProjectName() { return "Holiday"; }
        public string GetDefaultTag() { return "holiday"; }
        /// <summary>
        /// Cancelling does nothing, and an already started completion thread still runs.
        /// </summary>
        public void CancelTranscoding() { }

        /// <summary>
        /// Any call to these members throws, so a test fails if the service reaches them.
        /// </summary>
        public object GetEnumTranscodeMediaFormat() { throw new NotSupportedException(); }
        public object GetEnumTranscodeResolution(MediaFormatEnum src) { throw new NotSupportedException(); }
        public bool GetEnumTranscodeProgressiveFlag(MediaFormatEnum src, resolution res) { throw new NotSupportedException(); }
        public void GetTranscodeBitrateBoundary(MediaFormatEnum src, resolution res, out uint lowBitrate, out uint highBitrate) { throw new NotSupportedException(); }
        public uint GetPreferDurationBitrateForSpace(MediaFormatEnum src, resolution res, uint mediaSpace) { throw new NotSupportedException(); }
        public void CheckTranscodeFormat(MediaFormatEnum src, resolution res, uint Bitrate, bool progressive) { throw new NotSupportedException(); }
        public void SetTranscodeFormat(MediaFormatEnum src, resolution res, uint Bitrate, bool progressive, uint duration) { throw new NotSupportedException(); }
        public object GetThumbnail() { throw new NotSupportedException(); }
        public void SetDefaultTag(string bszDefaultTag) { throw new NotSupportedException(); }
        public int GetImage(int nX, int nY, double dTime) { throw new NotSupportedException(); }
        public void Init(string strOutputPath, object piUnk, int hWnd) { throw new NotSupportedException(); }
    }
}
