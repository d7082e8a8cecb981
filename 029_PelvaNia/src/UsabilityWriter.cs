using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;

using Valletra.PluginFramework;
using PelvaNia.Framework;
using PelvaNia.Properties;
using UEIPVer2;

namespace PelvaNia
{
    /// <summary>
    /// Records, for the usability program, which tasks the user opens: a file of UEIPVer2 records
    /// (one header, then one record per selection) beside the user settings. Once the oldest
    /// record is a week old the file is sent to the UEIPUploadURL setting and started afresh.
    /// </summary>
    class UsabilityWriter
    {
        private const int _UploadIntervalDays = 7;
        private readonly string _FilePath;
        private readonly UEIPSerializeUtils _Serializer = new UEIPSerializeUtils();

        public UsabilityWriter()
        {
            _FilePath = Path.Combine(PluginInformation.RCFolderPathInAppData, "UsabilityData.dat");
        }

        /// <summary>
        /// Appends one selection. Keys that are not GUIDs (category keys) are not recorded. A file
        /// that is not a usability file is replaced.
        /// </summary>
        public void WriteEntry(DateTime time, string taskKey)
        {
            Guid taskID;
            if (!Guid.TryParse(taskKey, out taskID))
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_FilePath));
                using (FileStream fs = new FileStream(_FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    if (fs.Length == 0 || !_Serializer.IsFileThisType(new BinaryReader(fs)))
                    {
                        fs.SetLength(0);
                        _Serializer.Serialize(CreateHeader(), new BinaryWriter(fs));
                    }
                    fs.Seek(0, SeekOrigin.End);

                    UEIPTaskRec rec = new UEIPTaskRec();
                    rec.Task_ID = taskID;
                    rec.Task_Time = time;
                    _Serializer.Serialize(rec, new BinaryWriter(fs));
                }

                List<UEIPTaskRec> records = ReadEntries();
                if (records.Count > 0 && (time - records[0].Task_Time).TotalDays >= _UploadIntervalDays)
                {
                    UploadFile();
                }
            }
            catch (Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
        }

        /// <summary>
        /// True when the file holds at least one record, however recent.
        /// </summary>
        public bool IsUploadRequired()
        {
            return ReadEntries().Count > 0;
        }

        /// <summary>
        /// Sends the file to the UEIPUploadURL setting; once sent, the file is removed.
        /// </summary>
        public void UploadFile()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.UploadFile(Settings.Default.UEIPUploadURL, "POST", _FilePath);
                }
                RemoveFile();
            }
            catch (Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
        }

        public void RemoveFile()
        {
            try
            {
                if (File.Exists(_FilePath))
                {
                    File.Delete(_FilePath);
                }
            }
            catch (Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
        }

        /// <summary>
        /// The records in the file, oldest first; none when there is no readable file.
        /// </summary>
        public List<UEIPTaskRec> ReadEntries()
        {
            List<UEIPTaskRec> records = new List<UEIPTaskRec>();
            if (File.Exists(_FilePath))
            {
                using (BinaryReader br = new BinaryReader(File.OpenRead(_FilePath)))
                {
                    if (_Serializer.Unserialize(new UEIPFileHdr(), br) > 0)
                    {
                        UEIPTaskRec rec = new UEIPTaskRec();
                        while (br.BaseStream.Position < br.BaseStream.Length && _Serializer.Unserialize(rec, br) > 0)
                        {
                            records.Add(rec);
                            rec = new UEIPTaskRec();
                        }
                    }
                }
            }
            return records;
        }

        private UEIPFileHdr CreateHeader()
        {
            UEIPFileHdr hdr = new UEIPFileHdr();
            Guid userID;
            if (Guid.TryParse(Settings.Default.UEIP_GUID, out userID))
            {
                hdr.User_ID = userID;
            }
            hdr.App_ID = RxCertificates.ProductName;
            hdr.App_Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            DateTime firstRun;
            if (DateTime.TryParse(Settings.Default.FirstLaunchDate, out firstRun))
            {
                hdr.App_First_Run = firstRun;
            }
            hdr.Suite_TLA = Utils.Functions.SuiteBuildTLA;
            hdr.Suite_Version = Utils.Functions.SuiteBuildVersion;
            hdr.Build_Lang = Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName;
            return hdr;
        }
    }
}
