// The rest of the typed DataSet PluginsInfor: the DataSet body, its task types and its
// DataTable classes. The row classes, row-change events and delegates are in PluginsInfor.Designer.cs, .2 and .3.
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Data;
using System.Diagnostics;

namespace Valletra.PluginFramework.InforDatasets
{
    public partial class PluginsInfor : DataSet
    {
        /// <summary>
        /// Kind of task, stored in TaskInfor.TaskType.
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

        private PlugInInforDataTable tablePlugInInfor;
        private TaskInforDataTable tableTaskInfor;
        private FileAssociationDataTable tableFileAssociation;
        private GuidePageTaskInforDataTable tableGuidePageTaskInfor;
        private ContentTaskInforDataTable tableContentTaskInfor;
        private EmbeddedTaskInforDataTable tableEmbeddedTaskInfor;
        private OptionTaskInforDataTable tableOptionTaskInfor;
        private ServiceInforDataTable tableServiceInfor;
        private LauncherTaskInforDataTable tableLauncherTaskInfor;
        private CustomcategoriesInforDataTable tableCustomcategoriesInfor;
        private MenuTaskInforDataTable tableMenuTaskInfor;
        private FileWriteStateDataTable tableFileWriteState;

        [DebuggerNonUserCode]
        public PluginsInfor()
        {
            BeginInit();
            DataSetName = "PluginsInfor";
            Namespace = "http://tempuri.org/PluginsInfor.xsd";
            Tables.Add(tablePlugInInfor = new PlugInInforDataTable());
            Tables.Add(tableTaskInfor = new TaskInforDataTable());
            Tables.Add(tableFileAssociation = new FileAssociationDataTable());
            Tables.Add(tableGuidePageTaskInfor = new GuidePageTaskInforDataTable());
            Tables.Add(tableContentTaskInfor = new ContentTaskInforDataTable());
            Tables.Add(tableEmbeddedTaskInfor = new EmbeddedTaskInforDataTable());
            Tables.Add(tableOptionTaskInfor = new OptionTaskInforDataTable());
            Tables.Add(tableServiceInfor = new ServiceInforDataTable());
            Tables.Add(tableLauncherTaskInfor = new LauncherTaskInforDataTable());
            Tables.Add(tableCustomcategoriesInfor = new CustomcategoriesInforDataTable());
            Tables.Add(tableMenuTaskInfor = new MenuTaskInforDataTable());
            Tables.Add(tableFileWriteState = new FileWriteStateDataTable());
            EndInit();
        }

        public PlugInInforDataTable PlugInInfor { get { return tablePlugInInfor; } }
        public TaskInforDataTable TaskInfor { get { return tableTaskInfor; } }
        public FileAssociationDataTable FileAssociation { get { return tableFileAssociation; } }
        public GuidePageTaskInforDataTable GuidePageTaskInfor { get { return tableGuidePageTaskInfor; } }
        public ContentTaskInforDataTable ContentTaskInfor { get { return tableContentTaskInfor; } }
        public EmbeddedTaskInforDataTable EmbeddedTaskInfor { get { return tableEmbeddedTaskInfor; } }
        public OptionTaskInforDataTable OptionTaskInfor { get { return tableOptionTaskInfor; } }
        public ServiceInforDataTable ServiceInfor { get { return tableServiceInfor; } }
        public LauncherTaskInforDataTable LauncherTaskInfor { get { return tableLauncherTaskInfor; } }
        public CustomcategoriesInforDataTable CustomcategoriesInfor { get { return tableCustomcategoriesInfor; } }
        public MenuTaskInforDataTable MenuTaskInfor { get { return tableMenuTaskInfor; } }
        public FileWriteStateDataTable FileWriteState { get { return tableFileWriteState; } }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PlugInInforDataTable : DataTable
        {
            private DataColumn columnBuild;
            private DataColumn columnCopyRight;
            private DataColumn columnDisplayName;
            private DataColumn columnHasReadOnlySettings;
            private DataColumn columnKey;
            private DataColumn columnName;
            private DataColumn columnVersion;

            [DebuggerNonUserCode]
            public PlugInInforDataTable()
            {
                TableName = "PlugInInfor";
                BeginInit();
                Columns.Add(columnBuild = new DataColumn("Build", typeof(string), null, MappingType.Element));
                Columns.Add(columnCopyRight = new DataColumn("CopyRight", typeof(string), null, MappingType.Element));
                Columns.Add(columnDisplayName = new DataColumn("DisplayName", typeof(string), null, MappingType.Element));
                Columns.Add(columnHasReadOnlySettings = new DataColumn("HasReadOnlySettings", typeof(bool), null, MappingType.Element));
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnName = new DataColumn("Name", typeof(string), null, MappingType.Element));
                Columns.Add(columnVersion = new DataColumn("Version", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn BuildColumn { get { return columnBuild; } }
            public DataColumn CopyRightColumn { get { return columnCopyRight; } }
            public DataColumn DisplayNameColumn { get { return columnDisplayName; } }
            public DataColumn HasReadOnlySettingsColumn { get { return columnHasReadOnlySettings; } }
            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn VersionColumn { get { return columnVersion; } }

            public PlugInInforRow NewPlugInInforRow() { return (PlugInInforRow)NewRow(); }
            public void AddPlugInInforRow(PlugInInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PlugInInforRow(builder); }
            protected override Type GetRowType() { return typeof(PlugInInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TaskInforDataTable : DataTable
        {
            private DataColumn columnCategoryFeaturedTasksPriority;
            private DataColumn columnCategoryKey;
            private DataColumn columnDescription;
            private DataColumn columnDisplayName;
            private DataColumn columnFrequentTasksPriority;
            private DataColumn columnIsLauncher;
            private DataColumn columnKey;
            private DataColumn columnMenuDisplayName;
            private DataColumn columnNeedsAttention;
            private DataColumn columnPluginKey;
            private DataColumn columnPluginName;
            private DataColumn columnPriority;
            private DataColumn columnShowInFrequentTasksList;
            private DataColumn columnShowInMenus;
            private DataColumn columnState;
            private DataColumn columnSubCategoryKey;
            private DataColumn columnTaskType;
            private DataColumn columnTrialFeatureName;

            [DebuggerNonUserCode]
            public TaskInforDataTable()
            {
                TableName = "TaskInfor";
                BeginInit();
                Columns.Add(columnCategoryFeaturedTasksPriority = new DataColumn("CategoryFeaturedTasksPriority", typeof(uint), null, MappingType.Element));
                Columns.Add(columnCategoryKey = new DataColumn("CategoryKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnDescription = new DataColumn("Description", typeof(string), null, MappingType.Element));
                Columns.Add(columnDisplayName = new DataColumn("DisplayName", typeof(string), null, MappingType.Element));
                Columns.Add(columnFrequentTasksPriority = new DataColumn("FrequentTasksPriority", typeof(int), null, MappingType.Element));
                Columns.Add(columnIsLauncher = new DataColumn("IsLauncher", typeof(bool), null, MappingType.Element));
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnMenuDisplayName = new DataColumn("MenuDisplayName", typeof(string), null, MappingType.Element));
                Columns.Add(columnNeedsAttention = new DataColumn("NeedsAttention", typeof(bool), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginName = new DataColumn("PluginName", typeof(string), null, MappingType.Element));
                Columns.Add(columnPriority = new DataColumn("Priority", typeof(int), null, MappingType.Element));
                Columns.Add(columnShowInFrequentTasksList = new DataColumn("ShowInFrequentTasksList", typeof(bool), null, MappingType.Element));
                Columns.Add(columnShowInMenus = new DataColumn("ShowInMenus", typeof(bool), null, MappingType.Element));
                Columns.Add(columnState = new DataColumn("State", typeof(short), null, MappingType.Element));
                Columns.Add(columnSubCategoryKey = new DataColumn("SubCategoryKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnTaskType = new DataColumn("TaskType", typeof(short), null, MappingType.Element));
                Columns.Add(columnTrialFeatureName = new DataColumn("TrialFeatureName", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn CategoryFeaturedTasksPriorityColumn { get { return columnCategoryFeaturedTasksPriority; } }
            public DataColumn CategoryKeyColumn { get { return columnCategoryKey; } }
            public DataColumn DescriptionColumn { get { return columnDescription; } }
            public DataColumn DisplayNameColumn { get { return columnDisplayName; } }
            public DataColumn FrequentTasksPriorityColumn { get { return columnFrequentTasksPriority; } }
            public DataColumn IsLauncherColumn { get { return columnIsLauncher; } }
            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn MenuDisplayNameColumn { get { return columnMenuDisplayName; } }
            public DataColumn NeedsAttentionColumn { get { return columnNeedsAttention; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }
            public DataColumn PluginNameColumn { get { return columnPluginName; } }
            public DataColumn PriorityColumn { get { return columnPriority; } }
            public DataColumn ShowInFrequentTasksListColumn { get { return columnShowInFrequentTasksList; } }
            public DataColumn ShowInMenusColumn { get { return columnShowInMenus; } }
            public DataColumn StateColumn { get { return columnState; } }
            public DataColumn SubCategoryKeyColumn { get { return columnSubCategoryKey; } }
            public DataColumn TaskTypeColumn { get { return columnTaskType; } }
            public DataColumn TrialFeatureNameColumn { get { return columnTrialFeatureName; } }

            public TaskInforRow NewTaskInforRow() { return (TaskInforRow)NewRow(); }
            public void AddTaskInforRow(TaskInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TaskInforRow(builder); }
            protected override Type GetRowType() { return typeof(TaskInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FileAssociationDataTable : DataTable
        {
            private DataColumn columnExtension;
            private DataColumn columnPluginKey;
            private DataColumn columnPriority;
            private DataColumn columnTaskKey;

            [DebuggerNonUserCode]
            public FileAssociationDataTable()
            {
                TableName = "FileAssociation";
                BeginInit();
                Columns.Add(columnExtension = new DataColumn("Extension", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnPriority = new DataColumn("Priority", typeof(int), null, MappingType.Element));
                Columns.Add(columnTaskKey = new DataColumn("TaskKey", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn ExtensionColumn { get { return columnExtension; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }
            public DataColumn PriorityColumn { get { return columnPriority; } }
            public DataColumn TaskKeyColumn { get { return columnTaskKey; } }

            public FileAssociationRow NewFileAssociationRow() { return (FileAssociationRow)NewRow(); }
            public void AddFileAssociationRow(FileAssociationRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FileAssociationRow(builder); }
            protected override Type GetRowType() { return typeof(FileAssociationRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class GuidePageTaskInforDataTable : DataTable
        {
            private DataColumn columnDescription;
            private DataColumn columnDisplayName;
            private DataColumn columnHelpFile;
            private DataColumn columnHelpTopic;
            private DataColumn columnIsSubCategory;
            private DataColumn columnKey;
            private DataColumn columnParentKey;
            private DataColumn columnPluginKey;

            [DebuggerNonUserCode]
            public GuidePageTaskInforDataTable()
            {
                TableName = "GuidePageTaskInfor";
                BeginInit();
                Columns.Add(columnDescription = new DataColumn("Description", typeof(string), null, MappingType.Element));
                Columns.Add(columnDisplayName = new DataColumn("DisplayName", typeof(string), null, MappingType.Element));
                Columns.Add(columnHelpFile = new DataColumn("HelpFile", typeof(string), null, MappingType.Element));
                Columns.Add(columnHelpTopic = new DataColumn("HelpTopic", typeof(string), null, MappingType.Element));
                Columns.Add(columnIsSubCategory = new DataColumn("IsSubCategory", typeof(bool), null, MappingType.Element));
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnParentKey = new DataColumn("ParentKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn DescriptionColumn { get { return columnDescription; } }
            public DataColumn DisplayNameColumn { get { return columnDisplayName; } }
            public DataColumn HelpFileColumn { get { return columnHelpFile; } }
            public DataColumn HelpTopicColumn { get { return columnHelpTopic; } }
            public DataColumn IsSubCategoryColumn { get { return columnIsSubCategory; } }
            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn ParentKeyColumn { get { return columnParentKey; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }

            public GuidePageTaskInforRow NewGuidePageTaskInforRow() { return (GuidePageTaskInforRow)NewRow(); }
            public void AddGuidePageTaskInforRow(GuidePageTaskInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new GuidePageTaskInforRow(builder); }
            protected override Type GetRowType() { return typeof(GuidePageTaskInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ContentTaskInforDataTable : DataTable
        {
            private DataColumn columnClassAssemblyLocation;
            private DataColumn columnClassName;
            private DataColumn columnContentUri;
            private DataColumn columnKey;
            private DataColumn columnPluginKey;
            private DataColumn columnProjectSaveEnabled;

            [DebuggerNonUserCode]
            public ContentTaskInforDataTable()
            {
                TableName = "ContentTaskInfor";
                BeginInit();
                Columns.Add(columnClassAssemblyLocation = new DataColumn("ClassAssemblyLocation", typeof(string), null, MappingType.Element));
                Columns.Add(columnClassName = new DataColumn("ClassName", typeof(string), null, MappingType.Element));
                Columns.Add(columnContentUri = new DataColumn("ContentUri", typeof(string), null, MappingType.Element));
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnProjectSaveEnabled = new DataColumn("ProjectSaveEnabled", typeof(bool), null, MappingType.Element));
                EndInit();
            }

            public DataColumn ClassAssemblyLocationColumn { get { return columnClassAssemblyLocation; } }
            public DataColumn ClassNameColumn { get { return columnClassName; } }
            public DataColumn ContentUriColumn { get { return columnContentUri; } }
            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }
            public DataColumn ProjectSaveEnabledColumn { get { return columnProjectSaveEnabled; } }

            public ContentTaskInforRow NewContentTaskInforRow() { return (ContentTaskInforRow)NewRow(); }
            public void AddContentTaskInforRow(ContentTaskInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ContentTaskInforRow(builder); }
            protected override Type GetRowType() { return typeof(ContentTaskInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class EmbeddedTaskInforDataTable : DataTable
        {
            private DataColumn columnAddToActiveList;
            private DataColumn columnBusyText;
            private DataColumn columnCreateKind;
            private DataColumn columnKey;
            private DataColumn columnLongName;
            private DataColumn columnPluginKey;

            [DebuggerNonUserCode]
            public EmbeddedTaskInforDataTable()
            {
                TableName = "EmbeddedTaskInfor";
                BeginInit();
                Columns.Add(columnAddToActiveList = new DataColumn("AddToActiveList", typeof(bool), null, MappingType.Element));
                Columns.Add(columnBusyText = new DataColumn("BusyText", typeof(string), null, MappingType.Element));
                Columns.Add(columnCreateKind = new DataColumn("CreateKind", typeof(short), null, MappingType.Element));
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnLongName = new DataColumn("LongName", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn AddToActiveListColumn { get { return columnAddToActiveList; } }
            public DataColumn BusyTextColumn { get { return columnBusyText; } }
            public DataColumn CreateKindColumn { get { return columnCreateKind; } }
            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn LongNameColumn { get { return columnLongName; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }

            public EmbeddedTaskInforRow NewEmbeddedTaskInforRow() { return (EmbeddedTaskInforRow)NewRow(); }
            public void AddEmbeddedTaskInforRow(EmbeddedTaskInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EmbeddedTaskInforRow(builder); }
            protected override Type GetRowType() { return typeof(EmbeddedTaskInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class OptionTaskInforDataTable : DataTable
        {
            private DataColumn columnKey;
            private DataColumn columnPluginKey;
            private DataColumn columnTaskKeys;

            [DebuggerNonUserCode]
            public OptionTaskInforDataTable()
            {
                TableName = "OptionTaskInfor";
                BeginInit();
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnTaskKeys = new DataColumn("TaskKeys", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }
            public DataColumn TaskKeysColumn { get { return columnTaskKeys; } }

            public OptionTaskInforRow NewOptionTaskInforRow() { return (OptionTaskInforRow)NewRow(); }
            public void AddOptionTaskInforRow(OptionTaskInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new OptionTaskInforRow(builder); }
            protected override Type GetRowType() { return typeof(OptionTaskInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ServiceInforDataTable : DataTable
        {
            private DataColumn columnClassAssemblyLocation;
            private DataColumn columnClassName;
            private DataColumn columnIsStarted;
            private DataColumn columnKey;
            private DataColumn columnPluginKey;
            private DataColumn columnStartupKind;

            [DebuggerNonUserCode]
            public ServiceInforDataTable()
            {
                TableName = "ServiceInfor";
                BeginInit();
                Columns.Add(columnClassAssemblyLocation = new DataColumn("ClassAssemblyLocation", typeof(string), null, MappingType.Element));
                Columns.Add(columnClassName = new DataColumn("ClassName", typeof(string), null, MappingType.Element));
                Columns.Add(columnIsStarted = new DataColumn("IsStarted", typeof(bool), null, MappingType.Element));
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnStartupKind = new DataColumn("StartupKind", typeof(short), null, MappingType.Element));
                EndInit();
            }

            public DataColumn ClassAssemblyLocationColumn { get { return columnClassAssemblyLocation; } }
            public DataColumn ClassNameColumn { get { return columnClassName; } }
            public DataColumn IsStartedColumn { get { return columnIsStarted; } }
            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }
            public DataColumn StartupKindColumn { get { return columnStartupKind; } }

            public ServiceInforRow NewServiceInforRow() { return (ServiceInforRow)NewRow(); }
            public void AddServiceInforRow(ServiceInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ServiceInforRow(builder); }
            protected override Type GetRowType() { return typeof(ServiceInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class LauncherTaskInforDataTable : DataTable
        {
            private DataColumn columnCommandLineArguments;
            private DataColumn columnKey;
            private DataColumn columnLaunchPath;
            private DataColumn columnPluginKey;

            [DebuggerNonUserCode]
            public LauncherTaskInforDataTable()
            {
                TableName = "LauncherTaskInfor";
                BeginInit();
                Columns.Add(columnCommandLineArguments = new DataColumn("CommandLineArguments", typeof(string), null, MappingType.Element));
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnLaunchPath = new DataColumn("LaunchPath", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn CommandLineArgumentsColumn { get { return columnCommandLineArguments; } }
            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn LaunchPathColumn { get { return columnLaunchPath; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }

            public LauncherTaskInforRow NewLauncherTaskInforRow() { return (LauncherTaskInforRow)NewRow(); }
            public void AddLauncherTaskInforRow(LauncherTaskInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LauncherTaskInforRow(builder); }
            protected override Type GetRowType() { return typeof(LauncherTaskInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CustomcategoriesInforDataTable : DataTable
        {
            private DataColumn columnCategoryKey;
            private DataColumn columnPluginKey;

            [DebuggerNonUserCode]
            public CustomcategoriesInforDataTable()
            {
                TableName = "CustomcategoriesInfor";
                BeginInit();
                Columns.Add(columnCategoryKey = new DataColumn("CategoryKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn CategoryKeyColumn { get { return columnCategoryKey; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }

            public CustomcategoriesInforRow NewCustomcategoriesInforRow() { return (CustomcategoriesInforRow)NewRow(); }
            public void AddCustomcategoriesInforRow(CustomcategoriesInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CustomcategoriesInforRow(builder); }
            protected override Type GetRowType() { return typeof(CustomcategoriesInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class MenuTaskInforDataTable : DataTable
        {
            private DataColumn columnDisplayOptions;
            private DataColumn columnKey;
            private DataColumn columnPluginKey;

            [DebuggerNonUserCode]
            public MenuTaskInforDataTable()
            {
                TableName = "MenuTaskInfor";
                BeginInit();
                Columns.Add(columnDisplayOptions = new DataColumn("DisplayOptions", typeof(short), null, MappingType.Element));
                Columns.Add(columnKey = new DataColumn("Key", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn DisplayOptionsColumn { get { return columnDisplayOptions; } }
            public DataColumn KeyColumn { get { return columnKey; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }

            public MenuTaskInforRow NewMenuTaskInforRow() { return (MenuTaskInforRow)NewRow(); }
            public void AddMenuTaskInforRow(MenuTaskInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MenuTaskInforRow(builder); }
            protected override Type GetRowType() { return typeof(MenuTaskInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class FileWriteStateDataTable
        {
            private DataColumn columnIsSuccessWriteFile;
            private FileWriteStateRowChangeEventHandler ch, cg, cj, ci;

            [DebuggerNonUserCode]
            public FileWriteStateDataTable()
            {
                TableName = "FileWriteState";
                BeginInit();
                Columns.Add(columnIsSuccessWriteFile = new DataColumn("IsSuccessWriteFile", typeof(bool), null, MappingType.Element));
                EndInit();
            }

            public event FileWriteStateRowChangeEventHandler FileWriteStateRowChanging { add { cg += value; } remove { cg -= value; } }
            public event FileWriteStateRowChangeEventHandler FileWriteStateRowChanged { add { ch += value; } remove { ch -= value; } }
            public event FileWriteStateRowChangeEventHandler FileWriteStateRowDeleting { add { ci += value; } remove { ci -= value; } }
            public event FileWriteStateRowChangeEventHandler FileWriteStateRowDeleted { add { cj += value; } remove { cj -= value; } }

            public DataColumn IsSuccessWriteFileColumn { get { return columnIsSuccessWriteFile; } }

            public FileWriteStateRow NewFileWriteStateRow() { return (FileWriteStateRow)NewRow(); }
            public void AddFileWriteStateRow(FileWriteStateRow row) { Rows.Add(row); }
            public virtual IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FileWriteStateRow(builder); }
            protected override Type GetRowType() { return typeof(FileWriteStateRow); }
        }
    }
}
