// The rest of the typed DataSet IconsInfor: task icons as PNG bytes, kept apart from
// PluginsInfor, with its own write-state mark.
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Data;
using System.Diagnostics;

namespace Valletra.PluginFramework.InforDatasets
{
    public partial class IconsInfor : DataSet
    {
        private FileWriteStateDataTable tableFileWriteState;
        private TaskIconsInforDataTable tableTaskIconsInfor;
        private GuidePageTaskIconsInforDataTable tableGuidePageTaskIconsInfor;

        [DebuggerNonUserCode]
        public IconsInfor()
        {
            BeginInit();
            DataSetName = "IconsInfor";
            Namespace = "http://tempuri.org/IconsInfor.xsd";
            Tables.Add(tableFileWriteState = new FileWriteStateDataTable());
            Tables.Add(tableTaskIconsInfor = new TaskIconsInforDataTable());
            Tables.Add(tableGuidePageTaskIconsInfor = new GuidePageTaskIconsInforDataTable());
            EndInit();
        }

        public FileWriteStateDataTable FileWriteState { get { return tableFileWriteState; } }
        public TaskIconsInforDataTable TaskIconsInfor { get { return tableTaskIconsInfor; } }
        public GuidePageTaskIconsInforDataTable GuidePageTaskIconsInfor { get { return tableGuidePageTaskIconsInfor; } }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FileWriteStateDataTable : DataTable
        {
            private DataColumn columnIsSuccessWriteFile;

            [DebuggerNonUserCode]
            public FileWriteStateDataTable()
            {
                TableName = "FileWriteState";
                BeginInit();
                Columns.Add(columnIsSuccessWriteFile = new DataColumn("IsSuccessWriteFile", typeof(bool), null, MappingType.Element));
                EndInit();
            }

            public DataColumn IsSuccessWriteFileColumn { get { return columnIsSuccessWriteFile; } }

            public FileWriteStateRow NewFileWriteStateRow() { return (FileWriteStateRow)NewRow(); }
            public void AddFileWriteStateRow(FileWriteStateRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FileWriteStateRow(builder); }
            protected override Type GetRowType() { return typeof(FileWriteStateRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TaskIconsInforDataTable : DataTable
        {
            private DataColumn columnIcon;
            private DataColumn columnIconName;
            private DataColumn columnPluginKey;
            private DataColumn columnTaskKey;

            [DebuggerNonUserCode]
            public TaskIconsInforDataTable()
            {
                TableName = "TaskIconsInfor";
                BeginInit();
                Columns.Add(columnIcon = new DataColumn("Icon", typeof(byte[]), null, MappingType.Element));
                Columns.Add(columnIconName = new DataColumn("IconName", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnTaskKey = new DataColumn("TaskKey", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn IconColumn { get { return columnIcon; } }
            public DataColumn IconNameColumn { get { return columnIconName; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }
            public DataColumn TaskKeyColumn { get { return columnTaskKey; } }

            public TaskIconsInforRow NewTaskIconsInforRow() { return (TaskIconsInforRow)NewRow(); }
            public void AddTaskIconsInforRow(TaskIconsInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TaskIconsInforRow(builder); }
            protected override Type GetRowType() { return typeof(TaskIconsInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class GuidePageTaskIconsInforDataTable : DataTable
        {
            private DataColumn columnIcon;
            private DataColumn columnIconName;
            private DataColumn columnPluginKey;
            private DataColumn columnTaskKey;

            [DebuggerNonUserCode]
            public GuidePageTaskIconsInforDataTable()
            {
                TableName = "GuidePageTaskIconsInfor";
                BeginInit();
                Columns.Add(columnIcon = new DataColumn("Icon", typeof(byte[]), null, MappingType.Element));
                Columns.Add(columnIconName = new DataColumn("IconName", typeof(string), null, MappingType.Element));
                Columns.Add(columnPluginKey = new DataColumn("PluginKey", typeof(string), null, MappingType.Element));
                Columns.Add(columnTaskKey = new DataColumn("TaskKey", typeof(string), null, MappingType.Element));
                EndInit();
            }

            public DataColumn IconColumn { get { return columnIcon; } }
            public DataColumn IconNameColumn { get { return columnIconName; } }
            public DataColumn PluginKeyColumn { get { return columnPluginKey; } }
            public DataColumn TaskKeyColumn { get { return columnTaskKey; } }

            public GuidePageTaskIconsInforRow NewGuidePageTaskIconsInforRow() { return (GuidePageTaskIconsInforRow)NewRow(); }
            public void AddGuidePageTaskIconsInforRow(GuidePageTaskIconsInforRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new GuidePageTaskIconsInforRow(builder); }
            protected override Type GetRowType() { return typeof(GuidePageTaskIconsInforRow); }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FileWriteStateRow : DataRow
        {
            private FileWriteStateDataTable tableFileWriteState;

            [DebuggerNonUserCode]
            internal FileWriteStateRow(DataRowBuilder rb) : base(rb)
            {
                tableFileWriteState = (FileWriteStateDataTable)Table;
            }

            [DebuggerNonUserCode]
            public bool IsSuccessWriteFile
            {
                get
                {
                    try
                    {
                        return (bool)this[tableFileWriteState.IsSuccessWriteFileColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'IsSuccessWriteFile' in table 'FileWriteState' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableFileWriteState.IsSuccessWriteFileColumn] = value;
                }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TaskIconsInforRow : DataRow
        {
            private TaskIconsInforDataTable tableTaskIconsInfor;

            [DebuggerNonUserCode]
            internal TaskIconsInforRow(DataRowBuilder rb) : base(rb)
            {
                tableTaskIconsInfor = (TaskIconsInforDataTable)Table;
            }

            [DebuggerNonUserCode]
            public byte[] Icon
            {
                get
                {
                    try
                    {
                        return (byte[])this[tableTaskIconsInfor.IconColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'Icon' in table 'TaskIconsInfor' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableTaskIconsInfor.IconColumn] = value;
                }
            }

            [DebuggerNonUserCode]
            public string IconName
            {
                get
                {
                    try
                    {
                        return (string)this[tableTaskIconsInfor.IconNameColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'IconName' in table 'TaskIconsInfor' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableTaskIconsInfor.IconNameColumn] = value;
                }
            }

            [DebuggerNonUserCode]
            public string PluginKey
            {
                get
                {
                    try
                    {
                        return (string)this[tableTaskIconsInfor.PluginKeyColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'PluginKey' in table 'TaskIconsInfor' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableTaskIconsInfor.PluginKeyColumn] = value;
                }
            }

            [DebuggerNonUserCode]
            public string TaskKey
            {
                get
                {
                    try
                    {
                        return (string)this[tableTaskIconsInfor.TaskKeyColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'TaskKey' in table 'TaskIconsInfor' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableTaskIconsInfor.TaskKeyColumn] = value;
                }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class GuidePageTaskIconsInforRow : DataRow
        {
            private GuidePageTaskIconsInforDataTable tableGuidePageTaskIconsInfor;

            [DebuggerNonUserCode]
            internal GuidePageTaskIconsInforRow(DataRowBuilder rb) : base(rb)
            {
                tableGuidePageTaskIconsInfor = (GuidePageTaskIconsInforDataTable)Table;
            }

            [DebuggerNonUserCode]
            public byte[] Icon
            {
                get
                {
                    try
                    {
                        return (byte[])this[tableGuidePageTaskIconsInfor.IconColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'Icon' in table 'GuidePageTaskIconsInfor' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableGuidePageTaskIconsInfor.IconColumn] = value;
                }
            }

            [DebuggerNonUserCode]
            public string IconName
            {
                get
                {
                    try
                    {
                        return (string)this[tableGuidePageTaskIconsInfor.IconNameColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'IconName' in table 'GuidePageTaskIconsInfor' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableGuidePageTaskIconsInfor.IconNameColumn] = value;
                }
            }

            [DebuggerNonUserCode]
            public string PluginKey
            {
                get
                {
                    try
                    {
                        return (string)this[tableGuidePageTaskIconsInfor.PluginKeyColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'PluginKey' in table 'GuidePageTaskIconsInfor' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableGuidePageTaskIconsInfor.PluginKeyColumn] = value;
                }
            }

            [DebuggerNonUserCode]
            public string TaskKey
            {
                get
                {
                    try
                    {
                        return (string)this[tableGuidePageTaskIconsInfor.TaskKeyColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'TaskKey' in table 'GuidePageTaskIconsInfor' is DBNull.", e);
                    }
                }
                set
                {
                    this[tableGuidePageTaskIconsInfor.TaskKeyColumn] = value;
                }
            }
        }
    }
}
