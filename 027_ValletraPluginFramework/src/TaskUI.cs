/*
 * Provides the WPF content controls that host plug-in content tasks, and an observable collection
 * that holds them. CreateUI builds a control for a ContentTask either from a XAML resource URI or
 * from a class in a plug-in assembly, loading that assembly from disk when needed. It then binds
 * the task to the control. Each control exposes state flags such as Busy and ProjectModified,
 * which raise PropertyChanged for data binding. TaskUIs lets callers look controls up by task or
 * by key.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Framework.UTrace;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;

namespace Valletra.PluginFramework
{
    public class TaskUIs : ObservableCollection<TaskUI>
    {
        ReadOnlyObservableCollection<TaskUI> _ReadonlyCategory;

        /// <summary>
        /// The wrapper is created once and reused. It is a live view, so later additions to and
        /// removals from this collection show through it.
        /// </summary>
        public ReadOnlyObservableCollection<TaskUI> AsReadonly
        {
            get
            {
                if (_ReadonlyCategory == null)
                {
                    _ReadonlyCategory = new ReadOnlyObservableCollection<TaskUI>(this);
                }
                return _ReadonlyCategory;
            }
        }

        /// <summary>
        /// Returns the first control whose TaskInfo equals taskItem under ==, or null when none
        /// does.
        /// </summary>
        public TaskUI Find(ContentTask taskItem)
        {
            TaskUI item = null;
            foreach (TaskUI ui in this)
            {
                if (ui.TaskInfo == taskItem)
                {
                    item = ui;
                    break;
                }
            }

            return item;
        }

        /// <summary>
        /// Returns the first control whose Key equals taskUIKey, or null when none does.
        /// </summary>
        public TaskUI Find(string taskUIKey)
        {
            TaskUI item = null;
            foreach (TaskUI ui in this)
            {
                if (ui.Key == taskUIKey)
                {
                    item = ui;
                    break;
                }
            }

            return item;
        }

    }

    public class TaskUI : ContentControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Sources are tried in order: ContentUri first, then ClassName with an already loaded
        /// ClassAssembly, then ClassName with ClassAssemblyLocation. Any exception is logged and
        /// null is returned. A loaded object that is not a TaskUI also gives null through the as
        /// cast.
        /// </summary>
        public static TaskUI CreateUI(ContentTask contentTask)
        {
            TaskUI item = null;

            try
            {
                if (contentTask.ContentUri != null)
                {
                    item = Application.LoadComponent(contentTask.ContentUri) as TaskUI;
                }
                else
                    if (contentTask.ClassName != null && contentTask.ClassAssembly != null)
                {
                    item = contentTask.ClassAssembly.CreateInstance(contentTask.ClassName) as TaskUI;
                }
                else if (contentTask.ClassName != null && contentTask.ClassAssembly == null && !string.IsNullOrEmpty(contentTask.ClassAssemblyLocation))
                {
                    // For example, with PluginDirectory C:\App\Plugins and location X.dll, the
                    // first path tried is C:\App\Plugins\X.dll and the fallback is C:\App\X.dll.
                    // If PluginDirectory has no backslash, Substring throws and the catch below
                    // logs the error.
                    string path = System.IO.Path.Combine(PluginMgr.Current.PluginDirectory, contentTask.ClassAssemblyLocation);
                    if (!System.IO.File.Exists(path))
                    {
                        path = System.IO.Path.Combine(PluginMgr.Current.PluginDirectory.Substring(0, PluginMgr.Current.PluginDirectory.LastIndexOf('\\')), contentTask.ClassAssemblyLocation);
                    }
                    if (System.IO.File.Exists(path))
                    {
                        // The loaded assembly is stored on the task, so the next CreateUI call for
                        // this task takes the second branch.
                        contentTask.ClassAssembly = System.Reflection.Assembly.LoadFile(path);
                        item = contentTask.ClassAssembly.CreateInstance(contentTask.ClassName) as TaskUI;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceOut.Error(ex);
            }
            if (item != null)
            {
                // Only CreateUI sets TaskInfo, and it notifies listeners so that bindings to
                // TaskInfo update.
                item._TaskInfo = contentTask;
                item.NotifyPropertyChanged("TaskInfo");
            }
            return item;
        }

        private string _ProjectFileName = string.Empty;

        private string _Key = string.Empty;

        private bool _Busy = false;

        private bool _ProjectModified = false;

        private bool _UnableToSaveProject = false;

        protected bool _NeedsAttention = false;

        public delegate void HandleFilesDelegate(string[] files);
        public event HandleFilesDelegate OnHandleFiles;
        /// <summary>
        /// Passes the file list to OnHandleFiles subscribers, and does nothing when there are none.
        /// </summary>
        public void HandleFiles(string[] files)
        {
            if (OnHandleFiles != null)
            {
                OnHandleFiles(files);
            }
        }

        public bool Busy
        {
            get
            {
                return _Busy;
            }
            set
            {
                // Each setter stores the value and raises PropertyChanged even when the value is
                // unchanged.
                _Busy = value;
                NotifyPropertyChanged("Busy");
            }
        }

        public bool ProjectModified
        {
            get
            {
                return _ProjectModified;
            }
            set
            {
                _ProjectModified = value;
                NotifyPropertyChanged("ProjectModified");
            }
        }

        public bool UnableToSaveProject
        {
            get
            {
                return _UnableToSaveProject;
            }
            set
            {
                _UnableToSaveProject = value;
                NotifyPropertyChanged("UnableToSaveProject");
            }
        }

        public string Key
        {
            get { return _Key; }
            set 
            { 
                _Key = value;
                NotifyPropertyChanged("Key");
            }
        }

        public string ProjectFileName
        {
            get { return _ProjectFileName; }
            set
            {
                _ProjectFileName = value;
                NotifyPropertyChanged("ProjectFileName");
            }
        }

        public virtual bool NeedsAttention
        {
            get { return _NeedsAttention; }
            set
            {
                _NeedsAttention = value;
                NotifyPropertyChanged("NeedsAttention");
            }
        }

        /// <summary>
        /// Wraps the inherited Cursor so that a cursor change also raises a change notification.
        /// </summary>
        public System.Windows.Input.Cursor TaskCursor
        {
            get { return this.Cursor; }
            set
            {
                this.Cursor = value;
                NotifyPropertyChanged("TaskCursor");
            }
        }
        ContentTask _TaskInfo;
        public ContentTask TaskInfo { get { return _TaskInfo; } }

        public ConfigurationSection UserConfig
        {
            get
            {
                // The per-user configuration file is reopened on every access, and the section
                // named by the task's PluginKey is returned. This requires TaskInfo, which is set
                // only by CreateUI.
                return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).GetSection(this.TaskInfo.PluginKey);
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// The null check covers the case where no handler is attached.
        /// </summary>
        protected void NotifyPropertyChanged(String strName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strName));
            }
        }

    }
}
