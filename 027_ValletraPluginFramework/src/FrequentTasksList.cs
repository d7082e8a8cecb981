/*
 * Loads frequent-task settings from an XML file in the plugin directory into a list of
 * FrequentTask records, one per Task element under the FrequentTasksList root. The constructor
 * does all the work. The list is created first, so it is empty rather than null when the file is
 * missing, is not .xml or fails to parse. Each record carries a flag per optional value telling
 * whether the attribute was present, since an absent value otherwise reads as zero.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Framework;

namespace Valletra.PluginFramework
{
    /// <summary>
    /// Only the constructor assigns the list; callers get the same List instance and can change its
    /// contents.
    /// </summary>
    public class FrequentTasksList
    {
        List<FrequentTask> _FrequentTasks;

        public List<FrequentTask> FrequentTasks
        {
            get { return _FrequentTasks; }
            private set { _FrequentTasks = value; }
        }

        public FrequentTasksList(string file)
        {
            FrequentTasks = new List<FrequentTask>();
            string filePath = Path.Combine (PluginMgr.Current.PluginDirectory, file);

            // The extension check ignores case, so "Tasks.XML" is accepted; any other file leaves
            // the list empty.
            if (string.IsNullOrEmpty(file) == false && 
                File.Exists(filePath) && 
                Path.GetExtension(filePath).ToLower() == ".xml")
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.IgnoreComments = true;
                readerSettings.IgnoreProcessingInstructions = true;
                readerSettings.IgnoreWhitespace = true;

                try
                {
                    XmlReader reader = XmlReader.Create(filePath, readerSettings);

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(reader);

                    XmlElement frequentTasksListElement =
                        xmlDoc.SelectSingleNode("/FrequentTasksList") as XmlElement;

                    // A missing root element, or a root with no children, yields no tasks.
                    if (frequentTasksListElement != null && frequentTasksListElement.HasChildNodes)
                    {
                        XmlNodeList taskNodes = xmlDoc.SelectNodes("/FrequentTasksList/Task");

                        foreach (XmlElement taskElement in taskNodes)
                        {
                            FrequentTask task = new FrequentTask();
                            // GetAttribute returns an empty string for a missing attribute, so a
                            // Task without a Key attribute gets an empty Key.
                            task.Key = taskElement.GetAttribute("Key");

                            string frequentTasksPriorityString = taskElement.GetAttribute("FrequentTasksPriority");
                            if (!string.IsNullOrEmpty(frequentTasksPriorityString))
                            {
                                // Parsed as hexadecimal: "1A" gives 26 and "10" gives 16.
                                task.FrequentTasksPriority = Convert.ToUInt32(frequentTasksPriorityString, 16);
                                task.FrequentTasksPrioritySet = true;
                            }

                            string categoryFeaturedTasksPriorityString = taskElement.GetAttribute("CategoryFeaturedTasksPriority");
                            if (!string.IsNullOrEmpty(categoryFeaturedTasksPriorityString))
                            {
                                task.CategoryFeaturedTasksPriority = Convert.ToUInt32(categoryFeaturedTasksPriorityString, 16);
                                task.CategoryFeaturedTasksPrioritySet = true;
                            }

                            string runCountString = taskElement.GetAttribute("RunCount");
                            if (!string.IsNullOrEmpty(runCountString))
                            {
                                // Unlike the priorities, this is parsed as decimal and limited to
                                // the int range, even though RunCount is a long.
                                task.RunCount = Convert.ToInt32(runCountString);
                                task.RunCountSet = true;
                            }

                            FrequentTasks.Add(task);
                        }
                    }
                    reader.Close();
                }
                catch (System.Exception ex)
                {
                    // Any parse or I/O error is logged and swallowed. Tasks read before the
                    // failure stay in the list.
                    UTrace.TraceOut.Error(ex);
                }
            }
        }
    }

    /// <summary>
    /// Plain data record. Each Set flag is true only when the matching attribute appeared in the
    /// file, so callers can tell an explicit 0 from an unset value.
    /// </summary>
    public class FrequentTask
    {
        string _Key;
        uint _FrequentTasksPriority;
        bool _FrequentTasksPrioritySet;
        uint _CategoryFeaturedTasksPriority;
        bool _CategoryFeaturedTasksPrioritySet;
        long _RunCount;
        bool _RunCountSet;

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public uint FrequentTasksPriority
        {
            get { return _FrequentTasksPriority; }
            set { _FrequentTasksPriority = value; }
        }
        public bool FrequentTasksPrioritySet
        {
            get { return _FrequentTasksPrioritySet; }
            set { _FrequentTasksPrioritySet = value; }
        }

        public uint CategoryFeaturedTasksPriority
        {
            get { return _CategoryFeaturedTasksPriority; }
            set { _CategoryFeaturedTasksPriority = value; }
        }
        public bool CategoryFeaturedTasksPrioritySet
        {
            get { return _CategoryFeaturedTasksPrioritySet; }
            set { _CategoryFeaturedTasksPrioritySet = value; }
        }

        public long RunCount
        {
            get { return _RunCount; }
            set { _RunCount = value; }
        }
        public bool RunCountSet
        {
            get { return _RunCountSet; }
            set { _RunCountSet = value; }
        }
    }
}
