using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Collections.Specialized;

namespace RcAudio
{
    /// <summary>
    /// Wraps a ICollection of items and forwards calls to them on the specified dispatcher.
    /// It also bubbles up the INotifyCollectionChanged events originating from the
    /// UnderlyingCollection.CollectionChanged event, so clients can bind the to this instance.
    /// </summary>
    /// <typeparam name="TCollection">The type of ICollection to wrap.</typeparam>
    /// <typeparam name="TItem">The type that the ICollection holds.</typeparam>
    public class DispatchingCollection<TCollection, TItem> :
        ICollection<TItem>,
        INotifyCollectionChanged
        where TCollection : ICollection<TItem>, INotifyCollectionChanged
    {
        #region Private Members
        /// <summary>
        /// The Dispatcher instance to synchronize all calls to the UnderlyingCollection.
        /// </summary>
        readonly Dispatcher _dispatcher;

        /// <summary>
        /// The ICollection of items to wrap.
        /// </summary>
        readonly TCollection _underlyingCollection;

        /// <summary>
        /// Represents the CollectionChanged event.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs a new DispatchingCollection.
        /// </summary>
        /// <param name="underlyingCollection">The ICollection to wrap.</param>
        /// <param name="dispatcher">
        /// The instance of Dispatcher to dispatch all calls
        /// to UnderlyingCollection on.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// underlyingCollection is null or
        /// dispatcher is null.
        /// </exception>
        public DispatchingCollection(
            TCollection underlyingCollection,
            Dispatcher dispatcher)
        {
            // Both arguments are checked before the event is hooked, so no handler is attached on
            // a failed construction.
            if (underlyingCollection == null)
                throw new ArgumentNullException("underlyingCollection");
            if (dispatcher == null)
                throw new ArgumentNullException("dispatcher");

            _underlyingCollection = underlyingCollection;
            _dispatcher = dispatcher;

            ((INotifyCollectionChanged)_underlyingCollection).CollectionChanged +=
                new NotifyCollectionChangedEventHandler(
                    (sender, e) =>
                    {
                        OnCollectionChanged(e);
                    });
        }
        #endregion

        #region UnderlyingCollection Property
        /// <summary>
        /// The TCollection (ICollection) that is being wrapped.
        /// </summary>
        public TCollection UnderlyingCollection
        {
            get
            {
                return _underlyingCollection;
            }
        }
        #endregion

        #region Dispatcher Property
        /// <summary>
        /// The Dispatcher instance being used to dispatch calls to UnderlyingCollection.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get
            {
                return _dispatcher;
            }
        }
        #endregion

        #region ICollection Implementation - Dispatches calls to UnderlyingCollection

        #region Count
        /// <summary>
        /// Reads such as Count, Contains, CopyTo and enumeration run on the calling thread without
        /// going through the dispatcher; only Add, Clear and Remove are marshalled.
        /// </summary>
        public int Count
        {
            get
            {
                TCollection me = _underlyingCollection;
                return me.Count;
            }
        }
        #endregion

        #region IsReadOnly
        public bool IsReadOnly
        {
            get
            {
                TCollection me = _underlyingCollection;
                return me.IsReadOnly;
            }
        }
        #endregion

        #region Add
        private delegate void AddHandler(TItem item);
        public void Add(TItem item)
        {
            // Off the dispatcher thread the call is re-entered synchronously through Invoke at
            // Send priority, so the caller blocks until the add is done.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new AddHandler(Add), item);
                return;
            }
            TCollection me = _underlyingCollection;
            me.Add(item);
        }

        #endregion

        #region Clear
        private delegate void ClearHandler();
        public void Clear()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new ClearHandler(Clear));
                return;
            }
            TCollection me = _underlyingCollection;
            me.Clear();
        }
        #endregion

        #region Contains
        public bool Contains(TItem item)
        {
            TCollection me = _underlyingCollection;
            return me.Contains(item);
        }
        #endregion

        #region CopyTo

        public void CopyTo(TItem[] array, int arrayIndex)
        {
            TCollection me = _underlyingCollection;
            me.CopyTo(array, arrayIndex);
        }

        #endregion

        #region Remove
        private delegate bool RemoveHandler(TItem item);
        public bool Remove(TItem item)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // Invoke returns object, so the Remove result is unboxed back to bool.
                return (bool)this.Dispatcher.Invoke(DispatcherPriority.Send, new RemoveHandler(Remove), item);
            }
            TCollection me = _underlyingCollection;
            return me.Remove(item);
        }

        #endregion

        #region GetEnumerator
        public IEnumerator<TItem> GetEnumerator()
        {
            TCollection me = _underlyingCollection;
            return me.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((ICollection)_underlyingCollection).GetEnumerator();
        }
        #endregion

        #endregion

        #region Events Bubbled Up from UnderlyingCollection - Dispatches To Helpers

        #region OnCollectionChanged
        private delegate void OnCollectionChangedHandler(NotifyCollectionChangedEventArgs e);
        /// <summary>
        /// Raised on the dispatcher thread so WPF bindings listening to this wrapper always see
        /// changes on their own thread.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_dispatcher.CheckAccess())
            {
                // Checking for null first means a change with no subscribers is simply dropped.
                if (CollectionChanged != null)
                {
                    CollectionChanged(this, e);
                }
            }
            else
            {
                _dispatcher.Invoke(DispatcherPriority.Send, new OnCollectionChangedHandler(OnCollectionChanged), e);
            }
        }
        #endregion

        #endregion

    }

}
