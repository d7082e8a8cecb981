/*
 * Reads the fixed header of a legacy binary project file: a four-byte magic number, a four-byte
 * version, then a 16-byte task GUID. The constructor does all the reading and does not throw; on
 * any read error it logs and clears the magic number and both GUID strings, so Valid becomes
 * false. The GUID is kept as text and also mapped through a fixed table to a current task key.
 * ReadString is a separate static helper for length-prefixed UTF-16 strings, and FileHeaderSize
 * matches the bytes the constructor reads.
 */
using System;
using System.IO;
using System.Text;

namespace PelvaNia.Framework
{
    public class LegacyProjectFileInfo
    {
        // *** Data members ***
        private UInt32  _fileVersion = 0;       // Valid file version
        private UInt32  _magicNumber = 0;       // Magic number, 0xBB00BB00 for a valid file
        private string  _taskGuid = string.Empty;       // Legacy Task GUID
        private string  _newTaskGuid = string.Empty;    // Current Task Key
        private string  _fileName = string.Empty;       // File path.


        // *** Constructors/Destructors ***
        public LegacyProjectFileInfo(string legacyFilePath)
        {
            // Initialize members
            _fileName = legacyFilePath;

            // A missing file or a file shorter than 24 bytes (EndOfStreamException) is handled by
            // the catch below.
            try
            {
                // Open up a stream and reader
                BinaryReader reader = new BinaryReader(File.OpenRead(legacyFilePath));

                // First four bytes is a magic number/sig, then the file version
                _magicNumber = reader.ReadUInt32();
                _fileVersion = reader.ReadUInt32();

                // Get the task Guid.
                byte[] taskGuidBytes = new byte[16];

                for (int i = 0; i < 16; i++)
                {
                    taskGuidBytes[i] = reader.ReadByte();
                }

                // new Guid(byte[]) needs exactly 16 bytes and reads the first three groups
                // little-endian, so the text form is not the raw byte order of the file.
                Guid taskGuid = new Guid(taskGuidBytes);

                // Done
                reader.Close();

                // Store the Guid in a couple of different formats
                _taskGuid = taskGuid.ToString();
                // Guid.ToString() gives lowercase hex, so the lookup compares ignoring case; an
                // unmapped GUID leaves NewTaskGuid empty while TaskGuid stays set.
                _newTaskGuid = GetCurrentKeyFromLegacyKey(_taskGuid);
            }
            catch (System.Exception ex)
            {
                UTrace.TraceOut.Error(ex);
                if (ex.InnerException != null)
                    UTrace.TraceOut.Error(ex.InnerException);
                // Failure.
                _magicNumber = 0;
                _taskGuid = string.Empty;
                _newTaskGuid = string.Empty;
            }
        }

        public static int FileHeaderSize
        {
            // 4 bytes of magic number + 4 bytes of version + 16 bytes of GUID = 24, the bytes the
            // constructor consumes.
            get { return 24; }
        }

        /// <summary>
        /// Reads a 32-bit byte count, then that many bytes decoded as UTF-16 little-endian: a count
        /// of 6 and 6 bytes give a 3-character string. If the stream ends early, ReadBytes returns
        /// only the bytes left; a negative count or a missing count is caught and gives
        /// string.Empty.
        /// </summary>
        public static string ReadString(ref BinaryReader reader)
        {
            try
            {
                int byteLength = 0;

                // The bytes for the length come first
                byteLength = reader.ReadInt32();

                // Read the bytes
                byte[] strBytes = reader.ReadBytes(byteLength);

                return Encoding.Unicode.GetString(strBytes);
            }
            catch (System.Exception ex)
            {
                UTrace.TraceOut.Error(ex);
                if (ex.InnerException != null)
                    UTrace.TraceOut.Error(ex.InnerException);
                return string.Empty;
            }
        }

        /// <summary>
        /// Each current key has two legacy keys mapped to it; any other input, including an empty
        /// string, returns string.Empty.
        /// </summary>
        private static string GetCurrentKeyFromLegacyKey(string legacyTaskKey)
        {
            string newTaskKey = string.Empty;
            if (string.Compare(legacyTaskKey, "1DF24BC5-8E7F-4D41-AF7B-1EAAF8CE889B", true) == 0 ||
                string.Compare(legacyTaskKey, "8E376824-EA6C-4CB7-AA05-A30CB84D359B", true) == 0)
                newTaskKey = "10253C4C-229D-4c87-8D1D-169EFDFED869";
            else if (string.Compare(legacyTaskKey, "1167D964-6950-4872-B85B-F9950037AC4A", true) == 0 ||
                    string.Compare(legacyTaskKey, "3A44A6DA-3D0A-4FD5-8CF3-7704298B60C4", true) == 0)
                newTaskKey = "DECD79D5-EA88-44e3-AEC0-6F44353872F3";
            else if (string.Compare(legacyTaskKey, "85B64A0F-9111-4A55-8B5A-59343EE1EE8B", true) == 0 ||
                    string.Compare(legacyTaskKey, "D085B12D-4D9B-49C2-8323-5053831CBD54", true) == 0)
                newTaskKey = "9CA0EEEE-5BC5-41e9-8242-BEE21643FFF0";
            return newTaskKey;
        }

        public bool Valid
        {
            // Checks TaskGuid but not NewTaskGuid, so a file with the right magic number and an
            // unmapped GUID still counts as valid.
            get { return (this._magicNumber == 0xBB00BB00) && (!string.IsNullOrEmpty(this.TaskGuid)); }
        }

        // *** Properties ***
        public UInt32 FileVersion
        {
            get { return _fileVersion; }
        }
        public string TaskGuid
        {
            get { return _taskGuid; }
        }
        public string NewTaskGuid
        {
            get { return _newTaskGuid; }
        }
        public string FileName
        {
            get { return _fileName; }
        }
    }
}
