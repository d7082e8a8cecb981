/*
 * Wraps two kinds of COM event subscription as .NET events and declares two COM interfaces whose
 * methods run in the COM object. Each event provider keeps the IConnectionPointContainer it was
 * given. On the first subscription it looks up the connection point for a fixed event interface
 * GUID. Each added handler then gets its own sink helper object, which is advised on that point
 * and kept in a list together with its cookie. The source calls the sink's method, which forwards
 * the call to the stored delegate. Removing a handler unadvises its sink and releases the point
 * once the list is empty, and Dispose or finalization unadvises every sink still in the list.
 */
namespace CPSALBUMCORELib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// Object passed to Advise. ClassInterfaceType.None means COM sees only the implemented event
    /// interface, and the type is hidden in the type library.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _ICPSThumbnailGeneratorEvents_SinkHelper : _ICPSThumbnailGeneratorEvents
    {
        /// <summary>
        /// Delegate of the one subscriber this sink serves. The provider sets it only after Advise
        /// returns, so a callback arriving before that finds null and is dropped.
        /// </summary>
        public _ICPSThumbnailGeneratorEvents_ThumbnailReadyEventHandler
            m_ThumbnailReadyDelegate;
        /// <summary>
        /// Cookie returned by Advise. The provider later passes it to Unadvise to detach exactly
        /// this sink; it stays zero until Advise succeeds.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the event source. It hands all three arguments unchanged to the subscriber's
        /// delegate, or does nothing if no delegate is set.
        /// </summary>
        public void ThumbnailReady(int lRequestID, string bstrThumbMoniker, object varFullImage)
        {
            if (m_ThumbnailReadyDelegate != null)
            {
                m_ThumbnailReadyDelegate(lRequestID, bstrThumbMoniker, varFullImage);
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates sinks; both fields start empty until the
        /// provider fills them.
        /// </summary>
        internal _ICPSThumbnailGeneratorEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ThumbnailReadyDelegate = null;
        }
    }

    internal sealed partial class _ICPSThumbnailGeneratorEvents_EventProvider : _ICPSThumbnailGeneratorEvents_Event, IDisposable
    {
        /// <summary>
        /// Active sinks in subscription order, one per added handler. It is null before the first
        /// add and after the last sink is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet looked up or released by the last removal; add checks this to decide
        /// whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Kept for the provider's lifetime so that Init can look the point up again after a full
        /// release.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Called only from add, under the lock and only while the connection point is null. It
        /// creates a fresh empty list, because any previous list was dropped together with the
        /// point.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid guid = new Guid("B9EEE3C1-9808-4BD6-9653-E5AA416DF908");
            // This ComTypes method returns no HRESULT, so a failure surfaces as an exception: the
            // fields stay unchanged and add's finally still releases the lock.
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ppCP);
            m_ConnectionPoint = (IConnectionPoint)ppCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Explicit accessors give each handler its own COM subscription instead of one combined
        /// multicast delegate.
        /// </summary>
        public event _ICPSThumbnailGeneratorEvents_ThumbnailReadyEventHandler ThumbnailReady
        {
        add
        {
            // Locking on this instance serialises add, remove and ReleaseSinks, so the list and
            // the point change together.
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    // Runs for the first subscriber, and again for the first one after the last
                    // removal released the point.
                    Init();
                }
                _ICPSThumbnailGeneratorEvents_SinkHelper sinkHelper = new
                    _ICPSThumbnailGeneratorEvents_SinkHelper();
                int cookie = 0;
                // Advise comes before the sink is stored. If it throws, the sink never enters the
                // list, so every listed sink holds a cookie from a successful Advise.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ThumbnailReadyDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        // Searches the list linearly for the first sink whose delegate equals value. Adding the
        // same handler twice makes two sinks, and each removal detaches only one of them. An
        // unknown handler, or an empty or null list, changes nothing.
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            _ICPSThumbnailGeneratorEvents_SinkHelper
                                sinkHelper = (_ICPSThumbnailGeneratorEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate.Equals compares target and method, so a fresh delegate to
                            // the same method on the same object still matches.
                            if ((sinkHelper.m_ThumbnailReadyDelegate != null) &&
                                sinkHelper.m_ThumbnailReadyDelegate.Equals(value))
                            {
                                // The sink leaves the list before Unadvise. If Unadvise throws,
                                // the sink is already gone, and the release below is skipped.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // count was read before RemoveAt, so count <= 1 means the list is
                                // now empty. With one sink, count is 1, the removal leaves 0
                                // sinks, and the point is released and reset, so the next add
                                // calls Init. With three sinks, count is 3 and nothing is
                                // released.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // At most one sink is removed per call.
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                    }
                }
                return;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        }

        /// <summary>
        /// The cast throws InvalidCastException for an object that is not a connection point
        /// container. No COM call happens until the first add.
        /// </summary>
        public _ICPSThumbnailGeneratorEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer =
                (IConnectionPointContainer)container;
        }

        /// <summary>
        /// ReleaseSinks runs first; the finalizer is then skipped because the work is already done.
        /// </summary>
        public void Dispose()
        {
            ReleaseSinks();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Covers a provider that was never disposed, so advised sinks are still unadvised.
        /// </summary>
        ~_ICPSThumbnailGeneratorEvents_EventProvider()
        {
            ReleaseSinks();
        }

        /// <summary>
        /// Unadvises each listed sink by its cookie, then releases the connection point. It does
        /// nothing when the point is null, that is, before any add or after the last removal. Any
        /// exception stops the remaining steps and is swallowed.
        /// </summary>
        private void ReleaseSinks()
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_ICPSThumbnailGeneratorEvents_SinkHelper h in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(h.m_dwCookie);
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
                // Nothing may escape to the finalizer thread.
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Sink for the item event interface. It works like the thumbnail sink: one instance per
    /// subscriber, which COM sees only through the event interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class ICPSAlbumSpecificEvents_SinkHelper : ICPSAlbumSpecificEvents
    {
        /// <summary>
        /// Set by the provider after Advise; while it is null, incoming ItemDestroyed calls are
        /// ignored.
        /// </summary>
        public ICPSAlbumSpecificEvents_ItemDestroyedEventHandler
            m_ItemDestroyedDelegate;
        /// <summary>
        /// Identifies this sink's subscription for Unadvise; zero until Advise returns.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards the item ID from the event source unchanged to the subscriber's delegate, if
        /// one is set.
        /// </summary>
        public void ItemDestroyed(int lItemID)
        {
            if (m_ItemDestroyedDelegate != null)
            {
                m_ItemDestroyedDelegate(lItemID);
            }
        }

        /// <summary>
        /// Only this assembly creates these sinks; both fields are filled by the provider's add
        /// accessor.
        /// </summary>
        internal ICPSAlbumSpecificEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ItemDestroyedDelegate = null;
        }
    }

    internal sealed partial class ICPSAlbumSpecificEvents_EventProvider : ICPSAlbumSpecificEvents_Event, IDisposable
    {
        /// <summary>
        /// One sink per added ItemDestroyed handler; null before the first add and after the last
        /// removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add, and again after the last removal releases it; add uses this to
        /// trigger Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Stored so that the connection point can be looked up again after it has been released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Looks up the point for this provider's own event GUID and starts an empty sink list.
        /// Runs only from add, under the lock.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid guid = new Guid("5ACBD4F3-46C3-4DA8-B253-8A8F4B4CA89C");
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ppCP);
            m_ConnectionPoint = (IConnectionPoint)ppCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Same subscription scheme as ThumbnailReady: each handler is bound to its own advised
        /// sink.
        /// </summary>
        public event ICPSAlbumSpecificEvents_ItemDestroyedEventHandler ItemDestroyed
        {
        add
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ICPSAlbumSpecificEvents_SinkHelper sinkHelper = new
                    ICPSAlbumSpecificEvents_SinkHelper();
                int cookie = 0;
                // Advise precedes storing the delegate and listing the sink, so a failed Advise
                // leaves the list unchanged.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ItemDestroyedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        // Detaches the first sink whose delegate equals value. An unknown handler, or an empty or
        // null list, changes nothing.
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            ICPSAlbumSpecificEvents_SinkHelper
                                sinkHelper = (ICPSAlbumSpecificEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((sinkHelper.m_ItemDestroyedDelegate != null) &&
                                sinkHelper.m_ItemDestroyedDelegate.Equals(value))
                            {
                                // Removal from the list happens before Unadvise, so a throwing
                                // Unadvise still leaves the sink out of the list.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // count holds the size before removal, so 1 means the last sink
                                // just went. The point is released and both fields are reset so
                                // that a later add starts over.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                    }
                }
                return;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        }

        /// <summary>
        /// Only stores the container after the cast. COM lookups are deferred until a handler is
        /// added.
        /// </summary>
        public ICPSAlbumSpecificEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer =
                (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Unadvises the remaining sinks now and suppresses the finalizer, which would otherwise
        /// repeat the work.
        /// </summary>
        public void Dispose()
        {
            ReleaseSinks();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Safety net for a provider that was never disposed.
        /// </summary>
        ~ICPSAlbumSpecificEvents_EventProvider()
        {
            ReleaseSinks();
        }

        /// <summary>
        /// Unadvises every listed sink, then releases the point; it is skipped when the point is
        /// null. Exceptions end the loop early and do not propagate.
        /// </summary>
        private void ReleaseSinks()
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (ICPSAlbumSpecificEvents_SinkHelper h in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(h.m_dwCookie);
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
                // Nothing may escape to the finalizer thread.
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Imported COM interface: the methods have no body, and the runtime routes each call to the
    /// COM object. Without PreserveSig, a failing HRESULT is thrown as an exception and each int
    /// return value comes from the call's result.
    /// </summary>
    [ComImport, Guid("7751807F-4586-4259-890D-653CB350E0E6"), TypeLibType((short)0x1040)]
    public interface ICPGenericTypeDescriptor
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int GetMediaTypesCount();
        /// <summary>
        /// The returned BSTR is converted to a .NET string by the marshaller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall,
             MethodCodeType = MethodCodeType.Runtime)]
        string GetMediaTypeName([In] int index);
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int GetCommonPropertiesCount();
        /// <summary>
        /// Both results arrive through out parameters; the field name is marshalled from a BSTR.
        /// </summary>
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void GetCommonPropertyInfo([In] int index, [Out, MarshalAs(UnmanagedType.BStr)]
            out string pFieldName, out int pType);
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int GetMediaType([In] int index);
    }

    /// <summary>
    /// Imported COM interface for album operations. Its calls go to the COM object, strings cross
    /// as BSTR, and parameters marked Struct cross as VARIANT. A failing HRESULT throws, so methods
    /// declared void report problems only that way.
    /// </summary>
    [ComImport, Guid("1F57C4F6-5E6B-4B61-88C8-FF2E346AA801"), TypeLibType((short)0x1040)]
    public interface ICPSAlbum
    {
        /// <summary>
        /// The date arguments are typed object and marshalled as VARIANT, so whatever value is
        /// passed is handed over in VARIANT form.
        /// </summary>
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int Add([In] int ItemType, [In, MarshalAs(UnmanagedType.BStr)] string bstrMoniker,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrThumbMoniker,
            [In, MarshalAs(UnmanagedType.Struct)] object varDateCreated,
            [In, MarshalAs(UnmanagedType.Struct)] object varDateModified,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] int bigSize,
            [In] int size, [In, MarshalAs(UnmanagedType.BStr)] string bstrSoundMoniker);
        /// <summary>
        /// Takes the same arguments as Add plus a final object, which is passed as an IUnknown
        /// pointer.
        /// </summary>
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall,
          MethodCodeType = MethodCodeType.Runtime)]
        int AddEx([In] int ItemType, [In, MarshalAs(UnmanagedType.BStr)] string bstrMoniker,
                  [In, MarshalAs(UnmanagedType.BStr)] string bstrThumbMoniker,
                  [In, MarshalAs(UnmanagedType.Struct)]
            object varDateCreated,
                  [In, MarshalAs(UnmanagedType.Struct)]
            object varDateModified,
                  [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In]
            int bigSize,
                  [In] int size,
                  [In, MarshalAs(UnmanagedType.BStr)] string bstrSoundMoniker,
                  [In, MarshalAs(UnmanagedType.IUnknown)] object pUnk);
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void AddByItemID([In] int lItemID);
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void Remove([In] int lItemID);
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void Destroy([In] int lItemID);
        /// <summary>
        /// The first argument is marshalled as IUnknown and the last two as IDispatch, so those
        /// objects must expose those interfaces.
        /// </summary>
        [DispId(0x60020007), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void Connect([In, MarshalAs(UnmanagedType.IUnknown)]
            object pConnection, [In] int lAlbumID,
                     [In, MarshalAs(UnmanagedType.IDispatch)] object pItemCollection,
                     [In, MarshalAs(UnmanagedType.IDispatch)] object pLibUserFields);
        [DispId(0x60020008), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void Disconnect();
        [DispId(0x60020010), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int CanRename();
        [DispId(0x60020011), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void PopulateFromSearchResults();
        [DispId(0x60020012), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int FindItemByMoniker([In, MarshalAs(UnmanagedType.BStr)]
                              string bstrMoniker);
        /// <summary>
        /// The result arrives as a raw IUnknown-based object; the caller must cast it to the
        /// interface it needs.
        /// </summary>
        [DispId(0x60020015), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object StartEnumerateParentAlbums();
        [DispId(0x60020016), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object StartEnumerateChildAlbums();
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [DispId(0x60020017), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        object StartEnumerateChildItems();
        /// <summary>
        /// Returns two values: one through the call's result and one through the out parameter.
        /// </summary>
        [DispId(0x6002001a), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int IsSpecialAlbum(out int plType);
        [DispId(0x6002001b), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int CanAddItem([In] int lType);
        [DispId(0x6002001c), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int GetAlbumItemType([In] int lAlbumID);
        [DispId(0x6002001d), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void IsEligibleToAddItemToAlbum([In] int lItemID);
        [DispId(0x6002001e), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void IsEligibleToPopulateFromSearchResults();
        [DispId(0x6002001f), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void EmptyAlbumRecursively([In] int bDestroyItems);
        [DispId(0x60020020), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void IsInAlbum(int lItemID);
        /// <summary>
        /// The name is passed in as a BSTR and replaced by the string the COM object writes back,
        /// because the parameter is in/out.
        /// </summary>
        [DispId(0x60020021), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void GenerateUniqueAlbumName([In] int bAcceptAsIs, [In, Out,
                                                            MarshalAs(UnmanagedType.BStr)]
            ref string pbstrName);
        /// <summary>
        /// Each out parameter is filled by the COM object as a VARIANT, so the caller receives an
        /// object whose runtime type depends on what the object returned.
        /// </summary>
        [DispId(0x60020022), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void GetAlbumItems([In, MarshalAs(UnmanagedType.BStr)] string bstrFilter,
                           [In] uint dwSortField, [In] uint dwSortOrder,
                           [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarID,
                           [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarName,
                           [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarType,
                           [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarDateCreated,
                           [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarDateModified);
        [DispId(0x60020023), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void IsInAlbumTree(int lItemID);
        [DispId(0x60020024), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void ClearRecordset();
        [DispId(0x60020025), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int FindItemByName([MarshalAs(UnmanagedType.BStr)]
                           string Name);
        [DispId(0x60020026), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void AddByItemIDFast([In] int lItemID);
        [DispId(0x60020027), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        int Add2([In] int ItemType, [In, MarshalAs(UnmanagedType.BStr)]
                 string bstrMoniker);
        /// <summary>
        /// Works like GetAlbumItems but fills a longer set of VARIANT out parameters in the order
        /// declared; every one must be supplied as an out argument.
        /// </summary>
        [DispId(0x60020028), MethodImpl(MethodImplOptions.InternalCall,
                                        MethodCodeType = MethodCodeType.Runtime)]
        void GetAlbumItems2([In, MarshalAs(UnmanagedType.BStr)] string bstrFilter,
                            [In] uint dwSortField, [In] uint dwSortOrder,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarID,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarName,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarType,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarMoniker,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarDateCreated,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarDateModified,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarSize,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarBigSize,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarThumbMoniker,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarRotation,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarSoundMoniker,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarNotes,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarRating,
                            [Out, MarshalAs(UnmanagedType.Struct)] out
            object pvarReadOnly);
    }
}
