/*
 * Keeps an observable list of tasks that can be looked up by key and exposed read-only. Each
 * task's property changes are turned into collection replace notifications, so bound lists
 * refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Valletra.PluginFramework
{
    public class Tasks : ObservableCollection<Task>
    {
        ReadOnlyObservableCollection<Task> _ReadonlyTasks;
        /// <summary>
        /// Linear search that returns the first task with a matching Key, or null.
        /// </summary>
        public Task this[string taskKey]
        {
            get
            {
                Task task = null;

                foreach (Task t in this)
                {
                    if (t.Key == taskKey)
                    {
                        task = t;
                        break;
                    }
                }

                /*We do not load any task ui, let app load it on demand*/
                return task;
            }
        }

        public ReadOnlyObservableCollection<Task> AsReadonly
        {
            get 
            {
                if (_ReadonlyTasks == null)
                {
                    _ReadonlyTasks = new ReadOnlyObservableCollection<Task>(this);
                }
                return _ReadonlyTasks; 
            }
        }
        /// <summary>
        /// Each inserted task gets a subscription, so its property changes go through
        /// item_PropertyChanged.
        /// </summary>
        protected override void InsertItem(int index, Task item)
        {
            base.InsertItem(index, item);
            item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
        }

        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Task item = sender as Task;
            if (item != null)
            {
                try
                {
                    // Writing the task back to its own index raises a Replace CollectionChanged
                    // event. If the task is no longer in the list, IndexOf returns -1, the setter
                    // throws and the exception is swallowed.
                    this[this.IndexOf(item)] = item;
                }
                catch (Exception)
                {
                    //For some reason, item was not accessible
                }
            }
        }
    }
}
