// Stands in for the disc labeller service (RcLabellerSupport.DiscLabeller, service key "RcLabeller"), a label maker these
// machines lack. It takes the disc's description as RcAudio gives it and, when run, traces the label it would make and
// starts the next one empty.
using System;
using System.Collections.Generic;
using Framework.UTrace;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcLabellerSupport
{
    public class DiscLabeller : IServicePlugin
    {
        private readonly List<string> _Tracks = new List<string>();
        private bool _Started;

        /// <summary>True while the service is started.</summary>
        public bool IsInstalled
        {
            get { return _Started; }
        }

        public string DiscTitle { get; set; }

        /// <summary>In seconds.</summary>
        public long DiscDuration { get; set; }

        public string Description { get; set; }

        /// <summary>In KB.</summary>
        public long DiscSize { get; set; }

        public int FolderCount { get; set; }

        public int FileCount { get; set; }

        public void AddTrack(string title, string performer, long seconds)
        {
            _Tracks.Add(string.Format("{0} - {1} ({2}:{3:D2})", title, performer, seconds / 60, seconds % 60));
        }

        /// <summary>An audio CD's label: title, length and tracks.</summary>
        public void RunAudio()
        {
            TraceOut.Info("Disc label (audio): \"{0}\", {1} s, tracks: {2}", DiscTitle, DiscDuration, string.Join("; ", _Tracks));
            Clear();
        }

        /// <summary>A data disc's label: title, description, size and counts.</summary>
        public void RunData()
        {
            TraceOut.Info("Disc label (data): \"{0}\", {1}, {2} KB, {3} folders, {4} files", DiscTitle, Description, DiscSize, FolderCount, FileCount);
            Clear();
        }

        private void Clear()
        {
            _Tracks.Clear();
            DiscTitle = Description = null;
            DiscDuration = DiscSize = 0;
            FolderCount = FileCount = 0;
        }

        public bool Start()
        {
            _Started = true;
            return true;
        }

        public void Stop()
        {
            _Started = false;
        }

        public object GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }
    }
}
