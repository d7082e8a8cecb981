using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;

namespace Valletra.PluginFramework.InforDatasets
{
    public partial class PluginsInfor : DataSet
    {
        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class FileWriteStateRow : DataRow
        {
            private FileWriteStateDataTable tableFileWriteState;

            [DebuggerNonUserCode]
            internal FileWriteStateRow(DataRowBuilder rb) : base(rb)
            {
                tableFileWriteState = (FileWriteStateDataTable)this.Table;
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

            [DebuggerNonUserCode]
            public bool IsIsSuccessWriteFileNull()
            {
                return IsNull(tableFileWriteState.IsSuccessWriteFileColumn);
            }

            [DebuggerNonUserCode]
            public void SetIsSuccessWriteFileNull()
            {
                this[tableFileWriteState.IsSuccessWriteFileColumn] = Convert.DBNull;
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PlugInInforRowChangeEvent : EventArgs
        {
            private PlugInInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public PlugInInforRowChangeEvent(PlugInInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public PlugInInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TaskInforRowChangeEvent : EventArgs
        {
            private TaskInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public TaskInforRowChangeEvent(TaskInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public TaskInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FileAssociationRowChangeEvent : EventArgs
        {
            private FileAssociationRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public FileAssociationRowChangeEvent(FileAssociationRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public FileAssociationRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class GuidePageTaskInforRowChangeEvent : EventArgs
        {
            private GuidePageTaskInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public GuidePageTaskInforRowChangeEvent(GuidePageTaskInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public GuidePageTaskInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ContentTaskInforRowChangeEvent : EventArgs
        {
            private ContentTaskInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public ContentTaskInforRowChangeEvent(ContentTaskInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public ContentTaskInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class EmbeddedTaskInforRowChangeEvent : EventArgs
        {
            private EmbeddedTaskInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public EmbeddedTaskInforRowChangeEvent(EmbeddedTaskInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public EmbeddedTaskInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class OptionTaskInforRowChangeEvent : EventArgs
        {
            private OptionTaskInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public OptionTaskInforRowChangeEvent(OptionTaskInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public OptionTaskInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ServiceInforRowChangeEvent : EventArgs
        {
            private ServiceInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public ServiceInforRowChangeEvent(ServiceInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public ServiceInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class LauncherTaskInforRowChangeEvent : EventArgs
        {
            private LauncherTaskInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public LauncherTaskInforRowChangeEvent(LauncherTaskInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public LauncherTaskInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CustomcategoriesInforRowChangeEvent : EventArgs
        {
            private CustomcategoriesInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public CustomcategoriesInforRowChangeEvent(CustomcategoriesInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public CustomcategoriesInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class MenuTaskInforRowChangeEvent : EventArgs
        {
            private MenuTaskInforRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public MenuTaskInforRowChangeEvent(MenuTaskInforRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public MenuTaskInforRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FileWriteStateRowChangeEvent : EventArgs
        {
            private FileWriteStateRow eventRow;
            private DataRowAction eventAction;

            [DebuggerNonUserCode]
            public FileWriteStateRowChangeEvent(FileWriteStateRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            [DebuggerNonUserCode]
            public FileWriteStateRow Row
            {
                get { return eventRow; }
            }

            [DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return eventAction; }
            }
        }

        public delegate void ContentTaskInforRowChangeEventHandler(object sender, ContentTaskInforRowChangeEvent e);
        public delegate void CustomcategoriesInforRowChangeEventHandler(object sender, CustomcategoriesInforRowChangeEvent e);
        public delegate void EmbeddedTaskInforRowChangeEventHandler(object sender, EmbeddedTaskInforRowChangeEvent e);
        public delegate void FileAssociationRowChangeEventHandler(object sender, FileAssociationRowChangeEvent e);
        public delegate void FileWriteStateRowChangeEventHandler(object sender, FileWriteStateRowChangeEvent e);
        public delegate void GuidePageTaskInforRowChangeEventHandler(object sender, GuidePageTaskInforRowChangeEvent e);
        public delegate void LauncherTaskInforRowChangeEventHandler(object sender, LauncherTaskInforRowChangeEvent e);
        public delegate void MenuTaskInforRowChangeEventHandler(object sender, MenuTaskInforRowChangeEvent e);
        public delegate void OptionTaskInforRowChangeEventHandler(object sender, OptionTaskInforRowChangeEvent e);
        public delegate void PlugInInforRowChangeEventHandler(object sender, PlugInInforRowChangeEvent e);
        public delegate void ServiceInforRowChangeEventHandler(object sender, ServiceInforRowChangeEvent e);
        public delegate void TaskInforRowChangeEventHandler(object sender, TaskInforRowChangeEvent e);
    }
}
