/*
 * Defines the XML-serializable form of a saved audio CD project: album-level text plus a list of
 * per-track entries, each naming its source file and its track metadata. The XmlInclude attributes
 * tell XmlSerializer which concrete types may appear. XmlSerializer uses the parameterless
 * constructors to create instances when reading.
 */
using System;
using System.Xml.Serialization;
using PelvaNia.Framework;

namespace RcAudio
{
    [XmlInclude(typeof(AudioCDFileInfoList))]
    public class AudioCDProjectInfo
    {
        public AudioCDProjectInfo()
        {
            
        }

        private uint _Version;
        public uint Version 
        { 
            get { return _Version; } 
            set { _Version = value; } 
        }

        /// <summary>
        /// A new instance has Version 0, so it reads as invalid until a nonzero Version is set or
        /// deserialized.
        /// </summary>
        public bool Valid
        {
            get { return _Version != 0; }
        }

        public string AlbumTitle
        {
            get { return _AlbumTitle; }
            set { _AlbumTitle = value; }
        }
        private string _AlbumTitle = string.Empty;

        public string AlbumPerformer
        {
            get { return _AlbumPerformer; }
            set { _AlbumPerformer = value; }
        }
        private string _AlbumPerformer = string.Empty;

        public string AlbumComposer
        {
            get { return _AlbumComposer; }
            set { _AlbumComposer = value; }
        }
        private string _AlbumComposer = string.Empty;

        public string AlbumUPC
        {
            get { return _AlbumUPC; }
            set { _AlbumUPC = value; }
        }
        private string _AlbumUPC = string.Empty;

        /// <summary>
        /// This is a public field rather than a property, which XmlSerializer still writes. It
        /// starts as an empty list rather than null.
        /// </summary>
        public AudioCDFileInfoList Files = new AudioCDFileInfoList();

    }


    /// <summary>
    /// The list type for Files. Including AudioCDSaveFileInfo lets the serializer recognise the
    /// entries held in the SerializableList base as that type.
    /// </summary>
    [XmlInclude(typeof(AudioCDSaveFileInfo))]
    public class AudioCDFileInfoList : SerializableList
    {
        public AudioCDFileInfoList():base()
        {
        }
    }

    public class AudioCDSaveFileInfo
    {
        public AudioCDSaveFileInfo() { }
        /// <summary>
        /// Pregap stays 0 when an entry is made with the parameterless constructor or when its
        /// element is absent from the XML.
        /// </summary>
        public AudioCDSaveFileInfo(string sourcePath, string trackTitle, string trackPerformer, string trackComposer, string ISRC, int pregap)
        {
            _SourcePath = sourcePath;
            _TrackTitle = trackTitle;
            _TrackPerformer = trackPerformer;
            _ISRC = ISRC;
            _TrackComposer = trackComposer;
            _Pregap = pregap;
        }

        public string SourcePath
        {
            get { return _SourcePath; }
            set { _SourcePath = value; }
        }
        private string _SourcePath = string.Empty;

        public string TrackTitle
        {
            get { return _TrackTitle; }
            set { _TrackTitle = value; }
        }
        private string _TrackTitle = string.Empty;

        public string TrackPerformer
        {
            get { return _TrackPerformer; }
            set { _TrackPerformer = value; }
        }
        private string _TrackPerformer = string.Empty;

        public string TrackComposer
        {
            get { return _TrackComposer; }
            set { _TrackComposer = value; }
        }
        private string _TrackComposer = string.Empty;

        public string ISRC
        {
            get { return _ISRC; }
            set { _ISRC = value; }
        }
        private string _ISRC = string.Empty;

        public int Pregap
        {
            get { return _Pregap; }
            set { _Pregap = value; }
        }
        private int _Pregap = 0;
    }
}
