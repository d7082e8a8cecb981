using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Microsoft.Win32;
using System.Data;
using Valletra.PluginFramework.InforDatasets;

namespace Valletra.PluginFramework
{
    public class Plugin : UserControl
    {
        /// <summary>
        /// The list properties have no setters, so these lists are the only instances; items are
        /// added to them through the getters, and SavePluginInformation walks them when a plugin is
        /// saved.
        /// </summary>
        public Plugin()
        {
            _TaskItems = new List<Task>();
            _ServiceItems = new List<Service>();
            _OptionItems = new List<OptionTask>();
            _CustomCategories = new List<Category>();
        }

        /// <summary>
        /// Item controls that show a plugin directly display this text, which falls back to the
        /// assembly's full name when no name was set.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Get Plugin Build Info
        /// </summary>
        public string Build
        {
            // The value is cached only once it is non-empty. If the registry has no BuildNumber,
            // the result stays empty and the next get reads the registry again; assigning an empty
            // string also forces a re-read.
            get
            {
                if (String.IsNullOrEmpty(_Build))
                {
                    // Without a registry path from the plugin manager, no lookup happens and the
                    // build stays empty.
                    string subKey = PluginMgr.Current.PluginRegistryKey;
                    if (!String.IsNullOrEmpty(subKey))
                    {
                        RegistryKey RK = Registry.LocalMachine.OpenSubKey(subKey);
                        if (RK != null)
                        {
                            // The doubled braces in the format string are literal braces, so a Key
                            // of "abc" opens the subkey named "{abc}".
                            RegistryKey RKSub =
                                RK.OpenSubKey(String.Format("{{{0}}}", Key));
                            if (RKSub != null)
                            {
                                string build =
                                    RKSub.GetValue("BuildNumber") as string;
                                string OEM =
                                    RKSub.GetValue("BuildOEM") as string;
                                // BuildOEM is used only alongside a build number: "512" with "X"
                                // gives "512, X", "512" alone gives "512", and an OEM value
                                // without a build number is ignored.
                                if (!String.IsNullOrEmpty(build))
                                {
                                    _Build = build;
                                    if (!String.IsNullOrEmpty(OEM))
                                        _Build = String.Format("{0}, {1}",
                                            build, OEM);
                                }
                                RKSub.Close();
                            }
                            RK.Close();
                        }
                    }
                }

                return _Build;
            }

            set
            {
                _Build = value;
            }
        }

        /// <summary>
        /// Get Plugin Version
        /// </summary>
        public string Version
        {
            // Read from the file version resource of the assembly file that defines the concrete
            // plugin type, then cached; assigning an empty string makes the next get read the file
            // again.
            get
            {
                if (String.IsNullOrEmpty(_Version))
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(
                        this.GetType().Assembly.Location);

                    _Version = v.FileVersion.Trim();
                }

                return _Version;
            }

            set
            {
                _Version = value;
            }
        }

        /// <summary>
        /// Plugin Name
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (String.IsNullOrEmpty(_Name))
                {
                    _Name = this.GetType().Assembly.FullName;
                }

                return _Name;
            }

            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Copyright Information
        /// </summary>
        public string Copyright
        {
            // Comes from the same file version resource as Version, trimmed and cached until it is
            // set to an empty string.
            get
            {
                if (String.IsNullOrEmpty(_Copyright))
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(
                        this.GetType().Assembly.Location);

                    _Copyright = v.LegalCopyright.Trim();
                }

                return _Copyright;
            }

            set
            {
                _Copyright = value;
            }
        }


        /// <summary>
        /// A unique guid for this plugin
        /// </summary>
        public string Key
        {
            // This key is used twice: wrapped in braces, it names the registry subkey that Build
            // reads, and it is the PluginKey column of every row that the save methods write for
            // this plugin.
            get
            {
                return _Key;
            }

            set
            {
                _Key = value;
            }
        }

        /// <summary>
        /// All tasks this plugin supports.
        /// </summary>
        public List<Task> TaskItems
        {
            get
            {
                return _TaskItems;
            }
        }

        /// <summary>
        /// All options task this plugin supports
        /// </summary>
        public List<OptionTask> OptionItems
        {
            get
            {
                return _OptionItems;
            }
        }

        /// <summary>
        /// All the services this plugin supports.
        /// </summary>
        public List<Service> ServiceItems
        {
            get
            {
                return _ServiceItems;
            }
        }

        /// <summary>
        /// custom categories
        /// </summary>
        public List<Category> CustomCategories
        {
            get
            {
                return _CustomCategories;
            }
        }

        /// <summary>
        /// keep the data for plugins
        /// </summary>
        public static PluginsInfor PluginsInforDataset
        {
            // Created on first access and shared by every plugin, so rows from successive saving
            // loads pile up in the same tables until they are written out.
            get
            {
                if (_PluginsInforDataset == null)
                {
                    _PluginsInforDataset = new PluginsInfor();
                }

                return _PluginsInforDataset;
            }
        }

        /// <summary>
        /// keep the data for icons
        /// </summary>
        public static IconsInfor IconsInforDataset
        {
            // The icon dataset follows the same pattern as the plugin dataset and is written to
            // its own file.
            get
            {
                if (_IconsInforDataset == null)
                {
                    _IconsInforDataset = new IconsInfor();
                }

                return _IconsInforDataset;
            }
        }

        /// <summary>
        /// Loads up a plugin at run-time. The plugin must expose
        /// one class which has the PluginClassType attribute set on it.
        /// </summary>
        /// <param name="assemblyPath">The full path to the plugin file. Full 
        /// path must be known if not in app directory</param>
        /// <returns>An instance of a class fulfilling the Plugin 
        /// interface or null if the class specified in the assembly is not a Plugin</returns>
        public static Plugin Load(string assemblyPath)
        {
            // Loads and creates the plugin without adding any rows to the shared datasets.
            return Load(assemblyPath, false);
        }

        /// <summary>
        /// Loads up a plugin at run-time. The plugin must expose
        /// one class which has the PluginClassType attribute set on it.
        /// </summary>
        /// <param name="assemblyPath">The full path to the plugin file. Full 
        /// path must be known if not in app directory</param>
        /// <param name="savePluginInfor">save plugin infor or not</param>
        /// <returns>An instance of a class fulfilling the Plugin 
        /// interface or null if the class specified in the assembly is not a Plugin</returns>
        public static Plugin Load(string assemblyPath, bool savePluginInfor)
        {
            // p stays null unless an instance is created and the whole load, including any saving,
            // finishes without an exception.
            Plugin p = null;

            try
            {
                // LoadFile loads the assembly from exactly this path.
                Assembly asm = Assembly.LoadFile(assemblyPath);

                // Look for a class in the assembly that supports
                // PluginClassAttribute

                object[] attribObjects = asm.GetCustomAttributes(false);
                // Checking the attributes with false reads only those declared on the assembly
                // itself; the flag tells a missing attribute apart from a failed creation.
                bool foundPluginClass = false;

                foreach (object obj in attribObjects)
                {
                    if (obj is PluginClassType)
                    {
                        foundPluginClass = true;
                        // The first PluginClassType attribute found decides the outcome, because
                        // both branches below leave the loop. The type is created by its full
                        // name, and the as cast yields null if that type is not a Plugin.
                        PluginClassType pca = obj as PluginClassType;

                        // Create the instance
                        p = asm.CreateInstance(pca.PluginType.FullName) as Plugin;

                        // Without saving, the loop ends here with the new instance and the shared
                        // datasets are left untouched.
                        if (!savePluginInfor)
                            break;

                        //save plugin attribute infor into information files
                        FileInfo fi = new FileInfo(assemblyPath);
                        // Each saving load replaces this shared object, and
                        // SavePluginsInforIntoFiles takes its file paths from whichever one was
                        // created last.
                        _PluginInfor = new PluginInformation();
                        // The plugin's name is the file name without its last extension:
                        // "Tools.Report.dll" becomes "Tools.Report".
                        SavePluginInformation(fi.Name.Substring(0, fi.Name.LastIndexOf(".")), p);

                        break;
                    }
                }

                // This is logged only when no attribute matched; p is then still null.
                if (!foundPluginClass)
                    Framework.UTrace.TraceOut.Error(
                        "Failed to load plugin: \"{0}\" (Could not find attribute of type PluginClassType. " +
                        "Perhaps wrong version of RcFramework or RxCommonUI?)", assemblyPath);
            }
            catch (Exception ex)
            {
                // Any failure in loading, creating or saving ends here, so callers never see an
                // exception and only get null.
                Framework.UTrace.TraceOut.Error(
                    "Failed to load plugin: \"{0}\" (Exception generated follows)", assemblyPath);
                Framework.UTrace.TraceOut.Error(ex);

                // A constructor that throws during CreateInstance arrives wrapped in an outer
                // exception, so the inner one is logged as well to show the real cause.
                if (ex.InnerException != null)
                    Framework.UTrace.TraceOut.Error(ex.InnerException);

                // This discards an instance that was created before a later step threw, such as
                // saving its information.
                p = null;
            }

            return p;
        }

        /// <summary>
        /// Save plugin infor into the plugins information file
        /// </summary>
        /// <param name="pluginName">pluginName</param>
        /// <param name="pluginItem">pluginItem</param>
        private static void SavePluginInformation(string pluginName, Plugin pluginItem)
        {
            // Every row written here and in the helpers carries the plugin's key, which is how the
            // separate tables of both datasets are tied back to one plugin.
            Framework.UTrace.TraceOut.Info("Begin to add attributes of plugin named {0} into plugins information files.", pluginName);

            //material of plugins
            PluginsInfor.PlugInInforDataTable plugins = PluginsInforDataset.PlugInInfor;
            // Reading these tables through the static properties also creates both datasets. This
            // matters because the helpers below receive the backing fields by ref, since a
            // property cannot be passed by ref.
            PluginsInfor.PlugInInforRow plugin;
            PluginsInfor.GuidePageTaskInforDataTable guidePageTasks = PluginsInforDataset.GuidePageTaskInfor;
            IconsInfor.GuidePageTaskIconsInforDataTable guidePageTaskIcons = IconsInforDataset.GuidePageTaskIconsInfor;
            PluginsInfor.CustomcategoriesInforDataTable customCategories = PluginsInforDataset.CustomcategoriesInfor;
            PluginsInfor.MenuTaskInforDataTable menuTasks = PluginsInforDataset.MenuTaskInfor;

            //write Attributes of Plugin
            PngBitmapEncoder pbe = new PngBitmapEncoder();
            MemoryStream ms = new MemoryStream();
            string pluginKey = pluginItem.Key;
            if (pluginItem != null)
            {
                // Reading Build and Version at this point can hit the registry and the assembly
                // file, because both are computed lazily.
                plugin = plugins.NewPlugInInforRow();
                plugin.Build = pluginItem.Build;
                plugin.CopyRight = pluginItem.Copyright;
                plugin.DisplayName = pluginItem.DisplayName;

                // The flag records only whether the plugin class implements
                // IReadOnlySettingsProvider.
                IReadOnlySettingsProvider irsp = pluginItem as IReadOnlySettingsProvider;
                if (irsp != null)
                    plugin.HasReadOnlySettings = true;
                else
                    plugin.HasReadOnlySettings = false;
                plugin.Key = pluginKey;
                // Name holds the file-derived name from Load, while DisplayName holds the property
                // value, which may differ.
                plugin.Name = pluginName;
                plugin.Version = pluginItem.Version;
                plugins.AddPlugInInforRow(plugin);
            }

            // Save a list of custom categories
            foreach (Category c in pluginItem.CustomCategories)
            {
                // Only each category's key is stored, so one plugin contributes one row per custom
                // category.
                PluginsInfor.CustomcategoriesInforRow customCategory = customCategories.NewCustomcategoriesInforRow();
                customCategory.CategoryKey = c.Key;
                customCategory.PluginKey = pluginItem.Key;
                customCategories.AddCustomcategoriesInforRow(customCategory);
            }

            //Save Task(s) 
            foreach (Task t in pluginItem.TaskItems)
            {
                // Each task first gets a general task row from SaveTaskInformation, then extra
                // rows from each type check below that it matches.
                if (t != null)
                {
                    if (t != null)
                    {
                        // A content task without a class assembly is given the plugin's own
                        // assembly before its row is written, so its row can record the assembly's
                        // file name.
                        ContentTask ct = t as ContentTask;
                        if (ct != null)
                        {
                            if ((ct as ContentTask).ClassAssembly == null)
                                (ct as ContentTask).ClassAssembly = pluginItem.GetType().Assembly;
                        }
                    }

                    // The static fields themselves are passed by ref, and they are non-null here
                    // because the table reads above created them.
                    SaveTaskInformation(pluginName, pluginItem, t, ref _PluginsInforDataset, ref _IconsInforDataset);

                    // These checks are separate ifs rather than an else chain, so a task that
                    // matches more than one type gets rows from each matching helper.
                    if (t is EmbeddedTask)
                    {
                        SaveContentTaskInformation(pluginKey, t as ContentTask, ref _PluginsInforDataset);
                        SaveEmbeddedTaskInformation(pluginKey, t as EmbeddedTask, ref _PluginsInforDataset);
                    }

                    if (t is GuidePageTask)
                    {
                        SaveContentTaskInformation(pluginKey, t as ContentTask, ref _PluginsInforDataset);

                        SaveGuidePageTaskInformation(pluginKey, t as GuidePageTask, ref _PluginsInforDataset, ref _IconsInforDataset);
                    }

                    if (t is LauncherTask)
                    {
                        SaveLauncherTaskInformation(pluginKey, t as LauncherTask, ref _PluginsInforDataset);
                    }

                    if (t is MenuTask)
                    {
                        SaveMenuTaskInformation(pluginKey, t as MenuTask, ref _PluginsInforDataset);
                    }
                }
            }

            // Step 3: Do the same thing with OptionTasks (tasks on the "Options" page)
            foreach (OptionTask ot in pluginItem.OptionItems)
            {
                // Every option task gets three rows: a general task row, a content row and an
                // option row. The same class-assembly default as above is applied first.
                if (ot != null)
                {
                    ContentTask ct = ot as ContentTask;
                    if (ct != null)
                    {
                        if ((ct as ContentTask).ClassAssembly == null)
                            (ct as ContentTask).ClassAssembly = pluginItem.GetType().Assembly;
                    }

                    SaveTaskInformation(pluginName, pluginItem, ot, ref _PluginsInforDataset, ref _IconsInforDataset);
                    SaveContentTaskInformation(pluginKey, ot as ContentTask, ref _PluginsInforDataset);
                    SaveOptionTaskInformation(pluginKey, ot as OptionTask, ref _PluginsInforDataset);
                }
            }


            //Save Service(s) 
            foreach (Service s in pluginItem.ServiceItems)
            {
                // Services get the same class-assembly default as content tasks, and then one
                // service row each.
                if (s != null)
                {
                    if (s != null)
                    {
                        if (s != null)
                        {
                            if ((s as Service).ClassAssembly == null)
                                (s as Service).ClassAssembly = pluginItem.GetType().Assembly;
                        }
                    }

                    SaveServiceInformation(pluginKey, s, ref _PluginsInforDataset);
                }
            }

            Framework.UTrace.TraceOut.Info("End to add attributes of plugin named {0} into plugins information files.", pluginName);
        }

        /// <summary>
        /// Save Plugins information into the plugins and icons information files
        /// </summary>
        public static void SavePluginsInforIntoFiles()
        {
            // Call this once the saving loads are done; it writes whatever rows the shared
            // datasets hold at that moment.
            Framework.UTrace.TraceOut.Info("Begin to save attributes of all plugins into plugins information files.");
            // Only a saving load sets _PluginInfor, so a scan that found no plugin has none yet.
            if (_PluginInfor == null) _PluginInfor = new PluginInformation();
            // WriteSchema puts the table schema into each file next to the data, so the typed
            // tables can be restored from the file alone; existing files are overwritten.
            PluginsInforDataset.WriteXml(_PluginInfor.PluginsInforFileFullName, XmlWriteMode.WriteSchema);
            IconsInforDataset.WriteXml(_PluginInfor.IconsInforFileFullName, XmlWriteMode.WriteSchema);
            Framework.UTrace.TraceOut.Info("End to save attributes of all plugins into plugins information files.");
        }

        /// <summary>
        /// Save task relevant Attributes into pluginsInformation anmd iconsInformation
        /// </summary>
        /// <param name="pluginName">pluginName</param>
        /// <param name="pluginItem">pluginItem</param>
        /// <param name="taskItem">taskItem</param>
        /// <param name="pluginsInformation">pluginsInformation</param>
        /// <param name="iconsInformation">iconsInformation</param>
        private static void SaveTaskInformation(string pluginName, Plugin pluginItem, Task taskItem,
            ref PluginsInfor pluginsInformation, ref IconsInfor iconsInformation)
        {
            //material of tasks
            PngBitmapEncoder pbe = new PngBitmapEncoder();
            MemoryStream ms = new MemoryStream();
            // Writes one row per file association, one general task row and, when the task has an
            // icon, one PNG icon row, all keyed by plugin key and task key.
            PluginsInfor.TaskInforDataTable tasks = pluginsInformation.TaskInfor;
            PluginsInfor.TaskInforRow task;
            IconsInfor.TaskIconsInforDataTable taskIcons = iconsInformation.TaskIconsInfor;
            IconsInfor.TaskIconsInforRow taskIcon;
            PluginsInfor.FileAssociationDataTable fileAssoiations = pluginsInformation.FileAssociation;
            PluginsInfor.FileAssociationRow fileAssoiation;

            //write Attributes of task
            foreach (FileAssociation fa in taskItem.FileAssociationList)
            {
                // Null entries in the association list are skipped; each remaining entry ties a
                // file extension and its priority, saved as an int, to this plugin and task.
                if (fa != null)
                {
                    fileAssoiation = fileAssoiations.NewFileAssociationRow();
                    fileAssoiation.Extension = fa.Extension;
                    fileAssoiation.PluginKey = pluginItem.Key;
                    fileAssoiation.Priority = (int)fa.Priority;
                    fileAssoiation.TaskKey = taskItem.Key;
                    fileAssoiations.AddFileAssociationRow(fileAssoiation);
                }
            }

            if (taskItem != null)
            {
                //write Attributes of task
                task = tasks.NewTaskInforRow();
                task.CategoryKey = taskItem.CategoryKey;
                task.CategoryFeaturedTasksPriority = taskItem.CategoryFeaturedTasksPriority;
                task.Description = taskItem.Description;
                task.DisplayName = taskItem.DisplayName;
                // The enum-typed properties are stored as numbers: priorities as int and State as
                // short.
                task.FrequentTasksPriority = ((int)taskItem.FrequentTasksPriority);
                task.IsLauncher = taskItem.IsLauncher;
                task.Key = taskItem.Key;
                task.MenuDisplayName = taskItem.MenuDisplayName;
                task.NeedsAttention = taskItem.NeedsAttention;
                task.PluginKey = pluginItem.Key;
                task.PluginName = pluginName;
                task.Priority = ((int)taskItem.Priority);
                task.ShowInFrequentTasksList = taskItem.ShowInFrequentTasksList;
                task.ShowInMenus = taskItem.ShowInMenus;
                task.State = ((short)taskItem.State);
                // An explicit SubCategoryKey takes precedence; otherwise the key of the
                // SubCategory object is used; if neither is there, the column is never assigned.
                if (taskItem.SubCategoryKey != String.Empty)
                    task.SubCategoryKey = taskItem.SubCategoryKey;
                else if (taskItem.SubCategory != null)
                    task.SubCategoryKey = taskItem.SubCategory.Key;

                // The first match wins, so more derived types must be checked before their base
                // types. An OptionTask is a ContentTask and is caught by the OptionTask test
                // before the ContentTask test; a task that matches none of these types leaves
                // TaskType unassigned.
                if (taskItem is EmbeddedTask)
                    task.TaskType = (int)PluginsInfor.TaskType.EmbeddedTask;
                else if (taskItem is OptionTask)
                    task.TaskType = (int)PluginsInfor.TaskType.OptionTask;
                else if (taskItem as MenuTask != null)
                    task.TaskType = (int)PluginsInfor.TaskType.MenuTask;
                else if (taskItem is GuidePageTask)
                    task.TaskType = (int)PluginsInfor.TaskType.GuidePageTask;
                else if (taskItem is ContentTask)
                    task.TaskType = (int)PluginsInfor.TaskType.ContentTask;
                else if (taskItem is LauncherTask)
                    task.TaskType = (int)PluginsInfor.TaskType.LauncherTask;

                task.TrialFeatureName = taskItem.TrialFeatureName;
                tasks.AddTaskInforRow(task);
            }
            // Save the Icon in byte arrays
            if (taskItem.Icon != null)
            {
                // The icon is expected to be an ImageBrush whose image is a BitmapSource; it is
                // encoded as a single PNG frame and kept as a byte array in the icon dataset,
                // separate from the task row.
                taskIcon = taskIcons.NewTaskIconsInforRow();
                pbe = new PngBitmapEncoder();
                ms = new MemoryStream();
                pbe.Frames.Add(BitmapFrame.Create(
                    ((taskItem.Icon as ImageBrush).ImageSource) as BitmapSource));
                pbe.Save(ms);
                ms.Flush();
                taskIcon.Icon = ms.ToArray();
                // The image source's text form is stored as the icon's name next to its bytes.
                taskIcon.IconName = (taskItem.Icon as ImageBrush).ImageSource.ToString();
                taskIcon.PluginKey = pluginItem.Key;
                taskIcon.TaskKey = taskItem.Key;
                taskIcons.AddTaskIconsInforRow(taskIcon);
                ms.Close();
            }
        }

        /// <summary>
        /// Save contentTask relevant Attributes into pluginsInformation
        /// </summary>
        /// <param name="pluginKey">pluginKey</param>
        /// <param name="contentTask">contentTask</param>
        /// <param name="pluginsInformation">pluginsInformation</param>
        private static void SaveContentTaskInformation(string pluginKey, ContentTask contentTask,
            ref PluginsInfor pluginsInformation)
        {
            //material of tasks
            PluginsInfor.ContentTaskInforDataTable contentTasks = pluginsInformation.ContentTaskInfor;

            //write Attributes of task
            if (contentTask != null)
            {
                // Writes one content row per call; callers reach this for embedded, guide-page and
                // option tasks.
                PluginsInfor.ContentTaskInforRow contentTaskRow = contentTasks.NewContentTaskInforRow();
                if (contentTask.ClassAssembly != null)
                {
                    // Only the file name of the assembly is kept: a location of
                    // "C:\Plugins\Report.dll" is stored as "Report.dll".
                    FileInfo fi = new FileInfo(contentTask.ClassAssembly.Location);
                    contentTaskRow.ClassAssemblyLocation = fi.Name;
                }

                contentTaskRow.ClassName = contentTask.ClassName;
                // Without a content URI the column is left unassigned rather than set to an empty
                // string.
                if (contentTask.ContentUri != null)
                    contentTaskRow.ContentUri = contentTask.ContentUri.ToString();
                contentTaskRow.Key = contentTask.Key;
                contentTaskRow.PluginKey = pluginKey;
                contentTaskRow.ProjectSaveEnabled = contentTask.ProjectSaveEnabled;
                contentTasks.AddContentTaskInforRow(contentTaskRow);
            }
        }

        /// <summary>
        /// Save optionTask relevant Attributes into pluginsInformation and iconsInformation
        /// </summary>
        /// <param name="pluginKey">pluginKey</param>
        /// <param name="optionTask">optionTask</param>
        /// <param name="pluginsInformation">pluginsInformation</param>
        private static void SaveOptionTaskInformation(string pluginKey, OptionTask optionTask,
            ref PluginsInfor pluginsInformation)
        {
            //material of tasks
            PluginsInfor.OptionTaskInforDataTable optionTasks = pluginsInformation.OptionTaskInfor;

            //write Attributes of task
            if (optionTask != null)
            {
                PluginsInfor.OptionTaskInforRow optionTaskRow = optionTasks.NewOptionTaskInforRow();
                optionTaskRow.Key = optionTask.Key;
                optionTaskRow.PluginKey = pluginKey;

                // The keys are joined with semicolons in list order, so ["a", "b", "c"] becomes
                // "a;b;c". Because the test checks whether the result so far is empty, ["", "b"]
                // gives "b" and ["a", "", "b"] gives "a;;b".
                string taskKeys = String.Empty;
                foreach (string str in optionTask.TaskKeys)
                {
                    if (String.IsNullOrEmpty(taskKeys))
                        taskKeys = str;
                    else
                        taskKeys = taskKeys + ";" + str;
                }
                // An empty list, or one that joins to an empty string, leaves the column
                // unassigned.
                if (!String.IsNullOrEmpty(taskKeys))
                    optionTaskRow.TaskKeys = taskKeys;

                optionTasks.AddOptionTaskInforRow(optionTaskRow);
            }
        }

        /// <summary>
        /// Save embeddedTask relevant Attributes into pluginsInformation and iconsInformation
        /// </summary>
        /// <param name="pluginKey">pluginKey</param>
        /// <param name="embeddedTask">embeddedTask</param>
        /// <param name="pluginsInformation">pluginsInformation</param>
        private static void SaveEmbeddedTaskInformation(string pluginKey, EmbeddedTask embeddedTask,
            ref PluginsInfor pluginsInformation)
        {
            //material of tasks
            PluginsInfor.EmbeddedTaskInforDataTable embeddedTasks = pluginsInformation.EmbeddedTaskInfor;

            //write Attributes of task
            if (embeddedTask != null)
            {
                // Copies the embedded task's settings into one row linked by plugin key and task
                // key.
                PluginsInfor.EmbeddedTaskInforRow embeddedTaskRow = embeddedTasks.NewEmbeddedTaskInforRow();
                embeddedTaskRow.AddToActiveList = embeddedTask.AddToActiveList;
                embeddedTaskRow.BusyText = embeddedTask.BusyText;
                // CreateKind goes through int before short, so the stored value is the enum's
                // number.
                embeddedTaskRow.CreateKind = (short)(int)embeddedTask.CreateKind;
                embeddedTaskRow.Key = embeddedTask.Key;
                embeddedTaskRow.LongName = embeddedTask.LongName;
                embeddedTaskRow.PluginKey = pluginKey;
                embeddedTasks.AddEmbeddedTaskInforRow(embeddedTaskRow);
            }
        }

        /// <summary>
        /// Save service relevant Attributes into pluginsInformation
        /// </summary>
        /// <param name="pluginKey">pluginKey</param>
        /// <param name="service">service</param>
        /// <param name="pluginsInformation">pluginsInformation</param>
        private static void SaveServiceInformation(string pluginKey, Service service,
            ref PluginsInfor pluginsInformation)
        {
            //material of tasks
            PluginsInfor.ServiceInforDataTable services = pluginsInformation.ServiceInfor;

            //write Attributes of task
            if (service != null)
            {
                // Copies the service's class, key, start state and startup kind into one row
                // linked to the plugin.
                PluginsInfor.ServiceInforRow serviceRow = services.NewServiceInforRow();
                if (service.ClassAssembly != null)
                {
                    // As with content tasks, only the file name of the assembly's location is
                    // stored.
                    FileInfo fi = new FileInfo(service.ClassAssembly.Location);
                    serviceRow.ClassAssemblyLocation = fi.Name;
                }
                serviceRow.ClassName = service.ClassName;
                serviceRow.IsStarted = service.IsStarted;
                serviceRow.Key = service.Key;
                serviceRow.PluginKey = pluginKey;
                // StartupKind is saved as its numeric value cast to short.
                serviceRow.StartupKind = (short)service.StartupKind;
                services.AddServiceInforRow(serviceRow);
            }
        }

        /// <summary>
        /// Save guidePageTask relevant Attributes into pluginsInformation and iconsInformation
        /// </summary>
        /// <param name="pluginKey">pluginKey</param>
        /// <param name="guidePageTask">guidePageTask</param>
        /// <param name="pluginsInformation">pluginsInformation</param>
        /// <param name="iconsInformation">iconsInformation</param>
        private static void SaveGuidePageTaskInformation(string pluginKey, GuidePageTask guidePageTask,
            ref PluginsInfor pluginsInformation, ref IconsInfor iconsInformation)
        {
            //material of tasks
            PngBitmapEncoder pbe = new PngBitmapEncoder();
            MemoryStream ms = new MemoryStream();
            PluginsInfor.GuidePageTaskInforDataTable guidePageTasks = pluginsInformation.GuidePageTaskInfor;
            PluginsInfor.GuidePageTaskInforRow guidePageTaskRow;
            IconsInfor.GuidePageTaskIconsInforDataTable guidePageTaskIcons = iconsInformation.GuidePageTaskIconsInfor;

            //write Attributes of task
            if (guidePageTask != null)
            {
                // Writes a guide-page row with help file and topic, plus an icon row in the
                // separate guide-page icon table when the task has an icon.
                guidePageTaskRow = guidePageTasks.NewGuidePageTaskInforRow();
                guidePageTaskRow.Description = guidePageTask.Description;
                guidePageTaskRow.DisplayName = guidePageTask.DisplayName;
                guidePageTaskRow.HelpFile = guidePageTask.HelpFile;
                guidePageTaskRow.HelpTopic = guidePageTask.HelpTopic;
                guidePageTaskRow.Key = guidePageTask.Key;
                guidePageTaskRow.PluginKey = pluginKey;
                guidePageTasks.AddGuidePageTaskInforRow(guidePageTaskRow);

                if (guidePageTask.Icon != null)
                {
                    // Encoding works as in SaveTaskInformation: an ImageBrush whose image is a
                    // BitmapSource becomes PNG bytes keyed by plugin key and task key.
                    IconsInfor.GuidePageTaskIconsInforRow guidePageTaskIcon = guidePageTaskIcons.NewGuidePageTaskIconsInforRow();
                    pbe = new PngBitmapEncoder();
                    ms = new MemoryStream();
                    pbe.Frames.Add(BitmapFrame.Create(
                        ((guidePageTask.Icon as ImageBrush).ImageSource) as BitmapSource));
                    pbe.Save(ms);
                    ms.Flush();
                    guidePageTaskIcon.Icon = ms.ToArray();
                    guidePageTaskIcon.IconName = (guidePageTask.Icon as ImageBrush).ImageSource.ToString();
                    guidePageTaskIcon.PluginKey = pluginKey;
                    guidePageTaskIcon.TaskKey = guidePageTask.Key;
                    guidePageTaskIcons.AddGuidePageTaskIconsInforRow(guidePageTaskIcon);
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// Save launcherTask relevant Attributes into pluginsInformation
        /// </summary>
        /// <param name="pluginKey">pluginKey</param>
        /// <param name="launcherTask">launcherTask</param>
        /// <param name="pluginsInformation">pluginsInformation</param>
        private static void SaveLauncherTaskInformation(string pluginKey, LauncherTask launcherTask,
            ref PluginsInfor pluginsInformation)
        {
            //material of tasks
            PluginsInfor.LauncherTaskInforDataTable launcherTasks = pluginsInformation.LauncherTaskInfor;

            //write Attributes of task
            if (launcherTask != null)
            {
                // Launch path and arguments are copied as they are; a launcher task that never set
                // them stores empty strings.
                PluginsInfor.LauncherTaskInforRow launcherTaskRow = launcherTasks.NewLauncherTaskInforRow();
                launcherTaskRow.CommandLineArguments = launcherTask.CommandLineArguments;
                launcherTaskRow.Key = launcherTask.Key;
                launcherTaskRow.LaunchPath = launcherTask.LaunchPath;
                launcherTaskRow.PluginKey = pluginKey;
                launcherTasks.AddLauncherTaskInforRow(launcherTaskRow);
            }
        }

        /// <summary>
        /// Save menuTask relevant Attributes into pluginsInformation
        /// </summary>
        /// <param name="pluginKey">pluginKey</param>
        /// <param name="menuTask">menuTask</param>
        /// <param name="pluginsInformation">pluginsInformation</param>
        private static void SaveMenuTaskInformation(string pluginKey, MenuTask menuTask,
            ref PluginsInfor pluginsInformation)
        {
            //material of tasks
            PluginsInfor.MenuTaskInforDataTable menuTasks = pluginsInformation.MenuTaskInfor;

            //write Attributes of task
            if (menuTask != null)
            {
                // The display option is stored by its enum number, e.g. Query becomes 1.
                PluginsInfor.MenuTaskInforRow menuTaskRow = menuTasks.NewMenuTaskInforRow();
                menuTaskRow.DisplayOptions = (short)menuTask.DisplayOptions;
                menuTaskRow.Key = menuTask.Key;
                menuTaskRow.PluginKey = pluginKey;
                menuTasks.AddMenuTaskInforRow(menuTaskRow);
            }
        }

        /// <summary>
        /// No default is given, so a plugin that never sets its key writes null plugin keys into
        /// every row.
        /// </summary>
        private string _Key;

        private List<Task> _TaskItems;

        private List<Service> _ServiceItems;

        private List<OptionTask> _OptionItems;

        private List<Category> _CustomCategories;

        /// <summary>
        /// Set only by a saving load; it supplies the file paths used when the datasets are
        /// written.
        /// </summary>
        private static PluginInformation _PluginInfor;

        private static PluginsInfor _PluginsInforDataset;

        private static IconsInfor _IconsInforDataset;

        /// <summary>
        /// Each of these starts empty, and an empty value tells the matching getter to compute and
        /// cache the value on its next read.
        /// </summary>
        private string _Name = string.Empty;

        private string _Copyright = string.Empty;

        private string _Build = string.Empty;

        private string _Version = string.Empty;
    }
}
