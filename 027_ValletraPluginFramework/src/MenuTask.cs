/*
 * Defines a task whose sub-menu entries are held in an observable collection of string-keyed
 * pairs, and passes every change to that collection on through its own event. The constructor
 * attaches a private handler to the initial collection, so any add, remove, replace, move or reset
 * raises OnSubMenuItemsChanged with this task and the current collection. Assigning a whole new
 * collection moves the handler to it and raises the event once. The task also carries a display
 * option and virtual hooks that by default report it as shown and do nothing.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace Valletra.PluginFramework
{
    public class MenuTask : Task
    {
        /// <summary>
        /// The field initializer has already created the collection by the time this body runs, so
        /// the subscription always has a target.
        /// </summary>
        public MenuTask()
        {
            SubMenuItems.CollectionChanged
                += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
                    _SubMenuItems_CollectionChanged);
        }

        void _SubMenuItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (OnSubMenuItemsChanged != null)
                OnSubMenuItemsChanged(this, this.SubMenuItems);
        }

        /// <summary>
        /// Always is the first member, so a new task reports Always until it is set; the loader
        /// stores the value as a short, so DropDown is saved as 2.
        /// </summary>
        public enum DisplayOption {Always, Query, DropDown, ShowSeparator};

        public delegate void SubMenuItemsChangedDelegate(MenuTask menuTask, ObservableCollection<KeyValuePair<string, object>> subMenuItems);

        public virtual bool OnQueryDisplay()
        {
            return true;
        }

        public virtual void Initialize(object parameter)
        {
        }

        public virtual void Execute()
        {
        }

        public virtual void Cleanup()
        {
        }

        public DisplayOption DisplayOptions
        {
            get
            {
                return _DisplayOption;
            }

            set
            {
                _DisplayOption = value;
            }
        }

        public event SubMenuItemsChangedDelegate OnSubMenuItemsChanged;

        /// <summary>
        /// Menu item view will bind itself to this collection, and responds
        /// to collection change automatically
        /// </summary>
        public ObservableCollection<KeyValuePair<string, object>> SubMenuItems
        {
            get
            {
                return _SubMenuItems;
            }

            // Removing a freshly built delegate still detaches the old handler, because delegates
            // compare equal by target and method. The new value must be non-null, since the
            // handler is attached to it right away.
            set
            {
                // Remove my responder
                _SubMenuItems.CollectionChanged -=
                    new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
                        _SubMenuItems_CollectionChanged);

                _SubMenuItems = value;

                // restore my responder
                _SubMenuItems.CollectionChanged +=
                    new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
                    _SubMenuItems_CollectionChanged);

                // Everyone to respond
                if (OnSubMenuItemsChanged != null)
                    OnSubMenuItemsChanged(this, this.SubMenuItems);
            }
        }

        private ObservableCollection<KeyValuePair<string, object>> _SubMenuItems =
            new ObservableCollection<KeyValuePair<string, object>>();
        private DisplayOption _DisplayOption;
    }
}
