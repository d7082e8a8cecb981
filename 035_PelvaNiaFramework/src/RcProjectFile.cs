/*
 * Saves and loads project files as XML. A ProjectFileInfo wrapper holds a task key, a format
 * version and the caller's own settings object, serialized first into an XmlDocument stored inside
 * the wrapper. ProjectSaveFile builds that document and writes the wrapper to disk;
 * ProjectLoadFile reads it back; GetDataObject turns the stored document into the caller's type
 * again. Errors in the serialization steps are logged and yield an empty wrapper whose Valid is
 * false, and FileName is set on every wrapper these methods return.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Linq;
using System.Text;
using UTrace;

namespace PelvaNia.Framework
{
	/// <summary>
	/// Registers SerializableList with any XmlSerializer built for ProjectFileInfo, so instances of
	/// it can be written where an object-typed value is expected.
	/// </summary>
	[XmlInclude(typeof(SerializableList))]
    public class ProjectFileInfo
    {
        private string _TaskKey = string.Empty;
        private XmlDocument _SaveDataObject = null;
        private String _FileName = String.Empty;
        /// <summary>
        /// New wrappers start at version 1; loading replaces this when the file has a FileVersion
        /// element.
        /// </summary>
        private UInt32 _FileVersion = 1;


        // *** Properties ***
        public bool Valid
        {
            // The empty wrappers returned on failure fail this test, since they have no task key
            // or no data document.
            get { return !string.IsNullOrEmpty(TaskKey) && (SaveDataObject != null); }
        }
        public string TaskKey
        {
            get { return _TaskKey; }
            set { _TaskKey = value; }
        }
        public XmlDocument SaveDataObject
        {
            get { return _SaveDataObject; }
            set { _SaveDataObject = value; }
        }

        // Gets the save data info off of the XmlDocument object
        public T GetDataObject<T>() where T : new()
        {
            // A null SaveDataObject or XML that does not match T is logged by the helper and gives
            // a new T() instead of an exception.
            return RcProjectFile.DeserializeFomXmlDocument<T>(SaveDataObject);
        }

        public UInt32 FileVersion
        {
            get { return _FileVersion; }
            set { _FileVersion = value; }
        }

        /// <summary>
        /// Kept out of the XML; the load and save methods set it from the path they were given.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
    }
	public class SerializableList
	{
		private ArrayList listItems;
		public SerializableList()
		{
			listItems = new ArrayList();
		}
        public object[] Items
        {
			// The getter returns a fresh array copy, so editing it leaves the list unchanged; the
			// setter ignores null and otherwise replaces all contents.
			get
			{
				object[] items = new object[listItems.Count];
				listItems.CopyTo(items);
				return items;
			}
			set
			{
				if(value == null) return;
				object[] items = (object[])value;
				listItems.Clear();
				foreach(object item in items)
					listItems.Add(item);
			}
		}
		public int AddItem(object item)
		{
			// Returns the index at which the item was stored.
			return listItems.Add(item);
		}
	}

	public static class RcProjectFile
	{
		public static ProjectFileInfo ProjectLoadFile(string fileName)
		{
			// This empty wrapper is what comes back if the file is missing.
			ProjectFileInfo projInfo = new ProjectFileInfo();
			if (System.IO.File.Exists(fileName))
			{
				TraceOut.Info("Reading project info from \"{0}\"", fileName);
				var xmlSerializer = new XmlSerializer(typeof(ProjectFileInfo));
                if (xmlSerializer != null)
                {
                    var streamReader = new StreamReader(fileName);
                    if (streamReader != null)
                    {
                        try
                        {
                            projInfo = xmlSerializer.Deserialize(streamReader) as ProjectFileInfo;
                            streamReader.Close();

                            TraceOut.Info("ProjectLoadFile: Loaded project \"{0}\", TaskKey:\"{1}\"", fileName, projInfo.TaskKey);
                        }
                        catch (System.Exception ex)
                        {
                            TraceOut.Error(ex);
                            if (ex.InnerException != null)
                                TraceOut.Error(ex.InnerException);
                            // Malformed XML makes Deserialize throw InvalidOperationException,
                            // which lands here and returns an empty, invalid wrapper.
                            projInfo = new ProjectFileInfo();
                        }
                    }
                    else
                    {
                        TraceOut.Error("Failed to create StreamReader object from {0}!", fileName);
                    }
                }
                else
                {
                    TraceOut.Error("Failed to create Xml Serialization object!");
                }
			}
            else
            {
                TraceOut.Error("ProjectLoadFile: Failed to read \"{0}\": file doesn't exist.", fileName);
            }
            // FileName is not stored in the XML, so it is filled in here for the valid and the
            // empty wrapper alike.
            projInfo.FileName = fileName;
			return projInfo;
		}

		public static ProjectFileInfo ProjectSaveFile<T>(string fileName, string taskKey, T saveInfo) where T : new()
		{
			ProjectFileInfo projInfo = new ProjectFileInfo();
			var doc = new XmlDocument();
			projInfo.TaskKey = taskKey;
			
			// The settings object is serialized before the file is opened; if that fails or
			// taskKey is empty, nothing is written and the returned wrapper is invalid.
			if (SerializeToXmlDocument(saveInfo, ref doc) && !string.IsNullOrEmpty(projInfo.TaskKey))
			{                
				projInfo.SaveDataObject = doc;
                var xmlSerializer = new XmlSerializer(typeof(ProjectFileInfo));
                if (xmlSerializer != null)
                {
                    var streamWriter = new StreamWriter(fileName);
                    if (streamWriter != null)
                    {
                        try
                        {
                            xmlSerializer.Serialize(streamWriter, projInfo);
                        }
                        catch (System.Exception ex)
                        {
                            TraceOut.Error(ex);
                            if (ex.InnerException != null)
                                TraceOut.Error(ex.InnerException);
                            // A write failure returns an empty wrapper, so Valid is false although
                            // SaveDataObject had been set.
                            projInfo = new ProjectFileInfo();
                            projInfo.FileName = fileName;
                        }
                        streamWriter.Close();
                    }
                    else
                    {
                        TraceOut.Error("ProjectSaveFile: Failed to create StreamWriter object from {0}!", fileName);
                    }
                }
                else
                {
                    TraceOut.Error("ProjectSaveFile: Failed to create Xml Serialization object!");
                }
			}
			else
            {
                TraceOut.Error("ProjectSaveFile: Failed to create XmlDocument or TaskKey was null or empty");
            }
            projInfo.FileName = fileName;
			return projInfo;
		}

        /// <summary>
        /// Serializes saveInfo to text with XmlSerializer, then loads that text into the caller's
        /// document; returns false and logs if either step throws.
        /// </summary>
        internal static bool SerializeToXmlDocument<T>(T saveInfo, ref XmlDocument doc) where T : new()
        {
            bool bRetVal = true;
            try
            {
                var sb = new StringBuilder();
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(XmlWriter.Create(sb), saveInfo);
                doc.Load(new StringReader(sb.ToString()));
            }
            catch (System.Exception ex)
            {
                bRetVal = false;
                TraceOut.Error(ex);
                if (ex.InnerException != null)
                    TraceOut.Error(ex.InnerException);
            }
            return bRetVal;
        }

        internal static T DeserializeFomXmlDocument<T>(XmlDocument doc) where T : new()
        {
            // Writes the document out as text and deserializes it as T; a null document, XML for
            // another type or any other error is logged and yields a default-constructed T.
            T returnVal = new T();
            try
            {
                var sb = new StringBuilder();
                doc.Save(new StringWriter(sb));
                var serializer = new XmlSerializer(typeof(T));
                returnVal = (T)serializer.Deserialize(new StringReader(sb.ToString()));
            }
            catch (System.Exception ex)
            {
                TraceOut.Error(ex);
                if (ex.InnerException != null)
                    TraceOut.Error(ex.InnerException);
                returnVal = new T();
            }
            return returnVal;
        }
    }
}
