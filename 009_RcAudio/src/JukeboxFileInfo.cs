/*
 * Defines the XML-serializable shape of a jukebox project: a version number whose nonzero value
 * marks the project valid, plus a list of entries that each pair a media path with a source path.
 * The XmlInclude attributes tell XmlSerializer which concrete list and entry types it may meet
 * when writing or reading a project.
 */
using System;
using System.Xml.Serialization;
using PelvaNia.Framework;

namespace RcAudio
{
    [XmlInclude(typeof(JukeboxFileInfoList))]
    public class JukeboxProjectInfo
    {
        uint _Version;
        public uint Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        public bool Valid
        {
            get
            {
                // A project built with the default constructor has version 0, so it reports
                // invalid until a nonzero version is set.
                return _Version != 0;
            }
        }

        public JukeboxFileInfoList Files = new JukeboxFileInfoList();
    }

    [XmlInclude(typeof(JukeboxSaveFileInfo))]
    public class JukeboxFileInfoList : SerializableList
    {
    }

    public class JukeboxSaveFileInfo
    {
        string _MediaPath = String.Empty;
        string _SourcePath = String.Empty;
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild entries; both paths
        /// then start as empty strings rather than null.
        /// </summary>
        public JukeboxSaveFileInfo()
        {
        }

        public JukeboxSaveFileInfo(String mediaPath, String sourcePath)
        {
            _MediaPath = mediaPath;
            _SourcePath = sourcePath;
        }

        public string SourcePath
        {
            get { return _SourcePath; }
            set { _SourcePath = value; }
        }
        public string MediaPath
        {
            get { return _MediaPath; }
            set { _MediaPath = value; }
        }
    }
}
