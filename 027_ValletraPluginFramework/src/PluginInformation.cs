using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;

using Valletra.PluginFramework.InforDatasets;

namespace Valletra.PluginFramework
{
    /// <summary>
    /// Packaging plugins' information(They are recorded in 'PluginsInformation.xml'), and provide access to interfaces
    /// </summary>
    public class PluginInformation
    {
        /// <summary>
        /// use to describe task type
        /// </summary>
        public enum TaskType
        {
            EmbeddedTask = 0,
            OptionTask,
            MenuTask,
            GuidePageTask,
            ContentTask,
            LauncherTask,
        }

        /// <summary>
        /// plugin information file name
        /// </summary>
        private const string _PluginsInforFileName = "PluginsInformation";

        /// <summary>
        /// icon information file name
        /// </summary>
        private const string _IconsInforFileName = "IconsInformation.xml";

        /// <summary>
        /// plugins infromation file full path
        /// </summary>
        public string PluginsInforFileFullName { get { return _PluginsInforFileFullName; } }

        /// <summary>
        /// icon file full path
        /// </summary>
        public string IconsInforFileFullName { get { return _IconsInforFileFullName; } }

        /// <summary>
        /// PluginsInformation.xml file name
        /// </summary>
        public static String PluginsInforFileName
        {
            get {
                // ThreeLetterWindowsLanguageName depends on the thread's current UI culture, so
                // each thread with a different culture resolves a different catalogue file.
                String languageName = Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName;
                // English keeps the bare name, for example "PluginsInformation.xml"; any other
                // language gets a suffix, such as "PluginsInformation_DEU.xml" for German, so
                // every language has its own catalogue.
                if (languageName == "ENU")
                {
                    return _PluginsInforFileName + ".xml";
                }
                return _PluginsInforFileName + "_" + languageName + ".xml";
            }
        }

        /// <summary>
        /// IconsInformation.xml file name
        /// </summary>
        public static String IconsInforFileName
        {
            get { return _IconsInforFileName; }
        }
        /// <summary>
        /// the RCFolder path in local appdata folder
        /// </summary>
        public static String RCFolderPathInAppData
        {
            get {
                // Same folder as the per-user local configuration file, so all catalogue files sit
                // beside the user's settings.
                return Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
            }
        }

        /// <summary>
        /// Loaded once on first access and cached for the life of this instance; later changes to
        /// the file on disk are not seen.
        /// </summary>
        private PluginsInfor _PluginsInforDataset;
        private PluginsInfor PluginInforDataset
        {
            get
            {
                if (null != _PluginsInforDataset)
                {
                    return _PluginsInforDataset;
                }

                // The field is assigned before reading, so a missing or unreadable file leaves an
                // empty dataset cached and every lookup returns no rows instead of throwing.
                _PluginsInforDataset = new PluginsInfor();

                if (File.Exists(PluginsInforFileFullName))
                {
                    try
                    {
                        // ReadSchema applies the schema saved in the file by WriteXml with
                        // WriteSchema, so both sides must keep the same write and read modes.
                        _PluginsInforDataset.ReadXml(PluginsInforFileFullName, System.Data.XmlReadMode.ReadSchema);
                    }
                    catch (Exception ex)
                    {
                        // A corrupt file is only traced, and the partly filled or empty dataset
                        // stays in use.
                        Framework.UTrace.TraceOut.Error(ex);
                    }

                }
                return _PluginsInforDataset;
            }
        }

        /// <summary>
        /// Same lazy, cached and error-tolerant load as the plugin dataset, but the icons file name
        /// does not depend on the UI language.
        /// </summary>
        private IconsInfor _IconsInforDataset;
        private IconsInfor IconsInforDataset
        {
            get
            {
                if (null != _IconsInforDataset)
                {
                    return _IconsInforDataset;
                }
                _IconsInforDataset = new IconsInfor();

                if (File.Exists(IconsInforFileFullName))
                {
                    try
                    {
                        _IconsInforDataset.ReadXml(IconsInforFileFullName, System.Data.XmlReadMode.ReadSchema);
                    }
                    catch (Exception ex)
                    {
                        Framework.UTrace.TraceOut.Error(ex);
                    }
                }
                return _IconsInforDataset;
            }
        }

        private String _PluginsInforFileFullName = String.Empty;
        private String _IconsInforFileFullName = String.Empty;
        public PluginInformation()
        {
            // Resolved here rather than per call, so the plugin file name follows the UI culture
            // at construction time, even if the thread culture changes later.
            String rcFolderPath = Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
            // The folder may not exist for a new user, and WriteXml would fail without it.
            if(!Directory.Exists(rcFolderPath))
            {
                Directory.CreateDirectory(rcFolderPath);
            }
            _PluginsInforFileFullName = Path.Combine(rcFolderPath, PluginsInforFileName);
            _IconsInforFileFullName = Path.Combine(rcFolderPath, IconsInforFileName);

        }

        /// <summary>
        ///Check whether the generation of the two files(PluginsInformation.xml and IconsInformation.xml) is successful
        ///The service which generates the two files must call the 'WriteInfoFilesSuccessTag' method to mark generation is sccuessful
        /// </summary>
        /// <returns></returns>
        public bool IsSuccessWriteInfoFile()
        {
            // Both files must carry a success mark; a missing file, an empty FileWriteState table
            // or a false flag in either one gives false.
            Boolean isSuccess = false;

            Boolean pluginFileWritingSuccess = false;
            Boolean iconsFileWritingSuccess = false;

            if (PluginInforDataset.FileWriteState != null && PluginInforDataset.FileWriteState.Rows.Count > 0)
            {
                // Only the first row is checked, so rows added later by repeated marking do not
                // change the result.
                pluginFileWritingSuccess = ((PluginsInfor.FileWriteStateRow)PluginInforDataset.FileWriteState.Rows[0]).IsSuccessWriteFile;
            }

            if (IconsInforDataset.FileWriteState != null && IconsInforDataset.FileWriteState.Rows.Count > 0)
            {
                iconsFileWritingSuccess = ((IconsInfor.FileWriteStateRow)IconsInforDataset.FileWriteState.Rows[0]).IsSuccessWriteFile;
            }

            isSuccess = iconsFileWritingSuccess && pluginFileWritingSuccess;

            return isSuccess;

        }

        /// <summary>
        /// mark the two files(PluginsInformation.xml and IconsInformation.xml) generation finish.
        /// </summary>
        public void WriteInfoFilesSuccessTag()
        {
            // The write-state rows go into the cached datasets, so whatever plugin and icon rows
            // were loaded or added before this call are saved together with the mark.
            PluginsInfor.FileWriteStateRow pluginsfile = PluginInforDataset.FileWriteState.NewFileWriteStateRow();
            IconsInfor.FileWriteStateRow iconsfile = IconsInforDataset.FileWriteState.NewFileWriteStateRow();

            pluginsfile.IsSuccessWriteFile = true;
            iconsfile.IsSuccessWriteFile = true;

            // Each call appends another row rather than replacing one; the success check reads
            // only row 0.
            PluginInforDataset.FileWriteState.AddFileWriteStateRow(pluginsfile);
            IconsInforDataset.FileWriteState.AddFileWriteStateRow(iconsfile);

            // The plugins file is written first; if the icons write then fails, only one file
            // carries the mark and the success check still reports false.
            PluginInforDataset.WriteXml(PluginsInforFileFullName, System.Data.XmlWriteMode.WriteSchema);
            IconsInforDataset.WriteXml(IconsInforFileFullName, System.Data.XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Gets plugins information.
        /// </summary>
        /// <returns>
        /// List of plugins information table
        /// </returns>
        public PluginsInfor.PlugInInforDataTable GetPluginsInfor()
        {
            // The typed dataset normally creates its tables in its constructor, so callers get an
            // empty table rather than null when no file was read.
            if (PluginInforDataset.PlugInInfor != null)
            {
                return PluginInforDataset.PlugInInfor;
            }
            return null;
        }


        /// <summary>
        /// Returns null when the table is missing or any row cannot give its Name, for example a
        /// typed row throwing on a DBNull column; otherwise returns every name, duplicates
        /// included.
        /// </summary>
        public List<String> GetPluginNames()
        {
            List<String> pluginNames = null;
            PluginsInfor.PlugInInforDataTable pluginInfo = GetPluginsInfor();
            if (pluginInfo != null)
            {
                pluginNames = new List<String>();
                foreach (PluginsInfor.PlugInInforRow row in pluginInfo.Rows)
                {
                    try
                    {
                        pluginNames.Add(row.Name);
                    }
                    catch (Exception ex)
                    {
                        Framework.UTrace.TraceOut.Error(ex);
                        // A single bad row discards the whole list, so callers never receive a
                        // partial list.
                        return null;
                    }
                }
                return pluginNames;
            }
            return null;
        }

        /// <summary>
        /// Gets plugin information
        /// </summary>
        /// <returns>
        /// the plugin
        /// </returns>
        public PluginsInfor.PlugInInforRow GetPluginInfor(string pluginKey)
        {
            if (PluginInforDataset.PlugInInfor != null)
            {
                // Keys go into a quoted filter literal, so quotes are escaped; when several rows
                // share a key, the first match in Select order wins.
                PluginsInfor.PlugInInforRow[] plugins = (PluginsInfor.PlugInInforRow[])PluginInforDataset.PlugInInfor.Select("Key = '" + EscapeFilterValue(pluginKey) + "'");
                if (plugins.Length > 0)
                {
                    return plugins[0];
                }
               
            }
            return null;

        }

        /// <summary>
        /// Gets the version information via plugin's name.
        /// </summary>
        /// <returns>
        /// plugin version
        /// </returns>
        public string GetPluginVersion(string pluginName)
        {
            if (PluginInforDataset.PlugInInfor != null)
            {
                // Looks the plugin up by Name, not Key; with duplicate names only the first
                // match's version is returned.
                PluginsInfor.PlugInInforRow[] plugins = (PluginsInfor.PlugInInforRow[])PluginInforDataset.PlugInInfor.Select("Name = '" + EscapeFilterValue(pluginName) + "'");
                if (plugins.Length > 0)
                {
                    return plugins[0].Version;
                }

            }
            return null;

        }

        /// <summary>
        /// Gets tasks information via a plugin's key
        /// </summary>
        /// <returns>
        /// tasks information list
        /// </returns>
        public PluginsInfor.TaskInforRow[] GetTasksInfor(string pluginKey)
        {
            if (PluginInforDataset.TaskInfor != null)
            {
                // Returns an empty array, not null, when the plugin has no tasks; null only when
                // the table is missing.
                PluginsInfor.TaskInforRow[] taskInfors = (PluginsInfor.TaskInforRow[])PluginInforDataset.TaskInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "'");
                return taskInfors;
            }
            return null;
        }

        /// <summary>
        /// Gets task information
        /// </summary>
        /// <returns>
        /// the task's information 
        /// </returns>
        public PluginsInfor.TaskInforRow GetTaskInfor(string taskKey)
        {
            if (PluginInforDataset.TaskInfor != null)
            {
                PluginsInfor.TaskInforRow[] taskInfors = (PluginsInfor.TaskInforRow[])PluginInforDataset.TaskInfor.Select("Key = '" + EscapeFilterValue(taskKey) + "'");
                if (null != taskInfors && taskInfors.Length > 0)
                {
                    return taskInfors[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Gets FileAssociations Info by taskKey and pluginKey
        /// </summary>
        /// <returns>
        /// list of file associations information table
        /// </returns>
        public PluginsInfor.FileAssociationRow[] GetFileAssociationsInfor(string pluginKey,string taskKey)
        {
            if (PluginInforDataset.FileAssociation != null)
            {
                // Both keys must match; an empty result becomes null here, unlike the task and
                // service list lookups.
                PluginsInfor.FileAssociationRow[] fileAssociations = (PluginsInfor.FileAssociationRow[])PluginInforDataset.FileAssociation.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and TaskKey = '" + EscapeFilterValue(taskKey) + "'");
                if (fileAssociations.Length > 0)
                {
                    return fileAssociations;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets service information via a plugin's key
        /// </summary>
        /// <returns>
        /// service' information list
        /// </returns>
        public PluginsInfor.ServiceInforRow[] GetServicesInfor(string pluginKey)
        {
            if (PluginInforDataset.ServiceInfor != null)
            {
                // As with tasks, no matches give an empty array.
                PluginsInfor.ServiceInforRow[] serviceInfors = (PluginsInfor.ServiceInforRow[])PluginInforDataset.ServiceInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "'");
                return serviceInfors;
            }
            return null;
        }

        /// <summary>
        /// Gets service information via a service's key
        /// </summary>
        /// <returns>
        /// service's information
        /// </returns>
        public PluginsInfor.ServiceInforRow GetServicesInfoByKey(string serviceKey)
        {
            if (PluginInforDataset.ServiceInfor != null)
            {
                PluginsInfor.ServiceInforRow[] serviceInfors = (PluginsInfor.ServiceInforRow[])PluginInforDataset.ServiceInfor.Select("Key = '" + EscapeFilterValue(serviceKey) + "'");
                if (null != serviceInfors && serviceInfors.Length > 0)
                {
                    return serviceInfors[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Get task's icon information via a plugin's key and task's key
        /// </summary>
        /// <returns>
        /// the task's icon information
        /// </returns>
        public IconsInfor.TaskIconsInforRow GetTaskInconInfor(string pluginKey,string taskKey)
        {
            if (IconsInforDataset.TaskIconsInfor != null)
            {
                // Icon rows are matched by TaskKey, while the task-type tables below match their
                // own Key column.
                IconsInfor.TaskIconsInforRow[] taskIconsInfor = (IconsInfor.TaskIconsInforRow[])IconsInforDataset.TaskIconsInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and TaskKey = '" + EscapeFilterValue(taskKey) + "'");
                if (taskIconsInfor.Length > 0)
                {
                    return taskIconsInfor[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Get ContentTask's information via a plugin's key and task's key
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <param name="taskKey"></param>
        /// <returns></returns>
        public PluginsInfor.ContentTaskInforRow GetContentTaskInfor(string pluginKey, string taskKey)
        {
            if (PluginInforDataset.ContentTaskInfor != null)
            {
                PluginsInfor.ContentTaskInforRow[] contentTaskInfor = (PluginsInfor.ContentTaskInforRow[])PluginInforDataset.ContentTaskInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and Key = '" + EscapeFilterValue(taskKey) + "'");
                if (contentTaskInfor.Length > 0)
                {
                    return contentTaskInfor[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Get OptionTask' information via a plugin's key and task's key
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public PluginsInfor.OptionTaskInforRow GetOptionTaskInfo(string pluginKey, string key)
        {
            if (PluginInforDataset.OptionTaskInfor != null)
            {
                PluginsInfor.OptionTaskInforRow[] infor = (PluginsInfor.OptionTaskInforRow[])PluginInforDataset.OptionTaskInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and Key = '" + EscapeFilterValue(key) + "'");
                if (infor.Length > 0)
                {
                    return infor[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Get EmbeddedTask's information via a plugin's key and key
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <param name="taskKey"></param>
        /// <returns></returns>
        public PluginsInfor.EmbeddedTaskInforRow GetEmbeddedTaskInfor(string pluginKey, string taskKey)
        {
            if (PluginInforDataset.EmbeddedTaskInfor != null)
            {
                PluginsInfor.EmbeddedTaskInforRow[] infor = (PluginsInfor.EmbeddedTaskInforRow[])PluginInforDataset.EmbeddedTaskInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and Key = '" + EscapeFilterValue(taskKey) + "'");
                if (infor.Length > 0)
                {
                    return infor[0];
                }
            }
            return null;
        }


        /// <summary>
        /// Get MenuTask' information via a plugin's key and task's key
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <param name="taskKey"></param>
        /// <returns></returns>
        public PluginsInfor.MenuTaskInforRow GetMenuTaskInfor(string pluginKey, string taskKey)
        {
            if (PluginInforDataset.MenuTaskInfor != null)
            {
                PluginsInfor.MenuTaskInforRow[] infor = (PluginsInfor.MenuTaskInforRow[])PluginInforDataset.MenuTaskInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and Key = '" + EscapeFilterValue(taskKey) + "'");
                if (infor.Length > 0)
                {
                    return infor[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Get GuidePageTask's information via a plugin's key and task's key
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <param name="taskKey"></param>
        /// <returns></returns>
        public PluginsInfor.GuidePageTaskInforRow GetGuidePageTaskInfor(string pluginKey, string taskKey)
        {
            if (PluginInforDataset.GuidePageTaskInfor != null)
            {
                PluginsInfor.GuidePageTaskInforRow[] infor = (PluginsInfor.GuidePageTaskInforRow[])PluginInforDataset.GuidePageTaskInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and Key = '" + EscapeFilterValue(taskKey) + "'");
                if (infor.Length > 0)
                {
                    return infor[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Get GuidePageTask's icon information via a plugin's key and task's key
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <param name="taskKey"></param>
        /// <returns></returns>
        public IconsInfor.GuidePageTaskIconsInforRow GetGuidePageTaskInconInfor(string pluginKey, string taskKey)
        {
            if (IconsInforDataset.GuidePageTaskIconsInfor != null)
            {
                IconsInfor.GuidePageTaskIconsInforRow[] taskIconsInfor = (IconsInfor.GuidePageTaskIconsInforRow[])IconsInforDataset.GuidePageTaskIconsInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and TaskKey = '" + EscapeFilterValue(taskKey) + "'");
                if (taskIconsInfor.Length > 0)
                {
                    return taskIconsInfor[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Get LauncherTask' information via a plugin's key and task's key
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <param name="taskKey"></param>
        /// <returns></returns>
        public PluginsInfor.LauncherTaskInforRow GetLauncherTaskInfor(string pluginKey, string taskKey)
        {
            if (PluginInforDataset.LauncherTaskInfor != null)
            {
                PluginsInfor.LauncherTaskInforRow[] infor = (PluginsInfor.LauncherTaskInforRow[])PluginInforDataset.LauncherTaskInfor.Select("PluginKey = '" + EscapeFilterValue(pluginKey) + "' and Key = '" + EscapeFilterValue(taskKey) + "'");
                if (infor.Length > 0)
                {
                    return infor[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Escapes a value placed inside a quoted DataTable filter literal
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Doubles single quotes, so "O'Neil" becomes "O''Neil" inside the filter literal; null
            // passes through and concatenates as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }
    }


}
