/*
 * Connects COM connection-point events to .NET delegates and declares an imported COM camera
 * plugin manager class. For each events interface, a sink class implements the COM callback
 * interface and passes each callback to a stored delegate. An event provider holds the source's
 * connection-point container and finds the connection point on the first handler added. It advises
 * one new sink per handler and keeps the sinks, with their cookies, in a list; removing the last
 * handler unadvises and releases everything, so the next add starts over. The imported class has
 * no managed bodies: the runtime forwards each extern member to the COM object.
 */
namespace CPSSERVERFILELOADERLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Handler type for the parameterless Changed callback; ComVisible(false) keeps it out of what
    /// COM sees.
    /// </summary>
    [ComVisible(false)]
    public delegate void ICPSPluginManagerExtEvents_ChangedEventHandler();

    /// <summary>
    /// Receives Changed callbacks from the COM source. The provider creates and advises one
    /// instance per handler added, and the instance keeps the cookie needed to unadvise it later.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ICPSPluginManagerExtEvents_SinkHelper : CPSCOMMONINTERFACESLib.ICPSPluginManagerExtEvents
    {
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink, later passed to Unadvise on
        /// remove or release; 0 until Advise fills it in.
        /// </summary>
        public int m_dwCookie;

        #region Implementation of ICPSPluginManagerExtEvents

        /// <summary>
        /// The single handler this sink forwards to, stored by the provider only after Advise has
        /// returned.
        /// </summary>
        public ICPSPluginManagerExtEvents_ChangedEventHandler m_ChangedDelegate;

        /// <summary>
        /// A null delegate makes the callback do nothing, which covers a callback that arrives
        /// between Advise and the delegate being stored.
        /// </summary>
        public void Changed()
        {
            if (m_ChangedDelegate != null)
                m_ChangedDelegate();
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Internal, so only providers in this assembly create sinks.
        /// </summary>
        internal ICPSPluginManagerExtEvents_SinkHelper()
        {
            m_dwCookie = 0;

            m_ChangedDelegate = null;
        }
        #endregion
    }

    internal sealed partial class ICPSPluginManagerExtEvents_EventProvider : ICPSPluginManagerExtEvents_Event, IDisposable
    {
        #region Private Member

        /// <summary>
        /// Sinks advised so far, in add order. Null before the first add and again after the last
        /// handler is removed, which is why remove checks it for null.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers = null;

        /// <summary>
        /// Set once by the constructor and kept for the provider's lifetime, so Init can look up
        /// the connection point again after a full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer = null;

        /// <summary>
        /// Null means no handler is attached; the add accessor calls Init whenever it finds null
        /// here.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;

        /// <summary>
        /// Finds the connection point for the events interface by IID and starts an empty sink
        /// list. Add calls it under the lock whenever the connection point is null, including after
        /// the last handler was removed.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;

            // IID of the events interface, given as raw bytes in Guid byte order.
            Guid tmpIID = new Guid(new byte[] { 0xfd, 0x65, 0x0, 0xa, 0x5, 0x53, 0x4d, 0x42, 0x97, 0x63, 0xa9, 0x8d, 0xca, 0x5d, 0x59, 0x2d });

            // A failing HRESULT surfaces here as an exception, so both fields below stay unchanged
            // and the add that called Init fails.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);

            m_ConnectionPoint = tmpConnectionPoint;

            // A fresh list each time, because remove sets the list to null when the last sink
            // goes.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        #endregion

        #region Changed

        /// <summary>
        /// Each add advises its own sink, so adding the same delegate twice gives two sinks and two
        /// calls per event; remove takes off only the first match.
        /// </summary>
        public event ICPSPluginManagerExtEvents_ChangedEventHandler Changed
        {
            add
            {
                // Add, remove and ReleaseSinks all lock on this same object, so they never run at
                // the same time.
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    ICPSPluginManagerExtEvents_SinkHelper tmpSinkHelper = new ICPSPluginManagerExtEvents_SinkHelper();

                    int tmpCookie = 0;

                    // If Advise throws, no sink is added to the list and the handler is not
                    // attached.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    tmpSinkHelper.m_ChangedDelegate = value;

                    // The list keeps the sink alive and keeps its cookie for remove and
                    // ReleaseSinks.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    // Null when nothing was added or every handler was already removed; removing
                    // then does nothing.
                    if (m_aEventSinkHelpers != null)
                    {
                        // The count is taken before removal. The break after RemoveAt stops the
                        // loop before it reads past the shortened list.
                        int tmpCount = m_aEventSinkHelpers.Count;

                        for (int x = 0; x < tmpCount; ++x)
                        {
                            ICPSPluginManagerExtEvents_SinkHelper tmpSinkHelper = (CPSSERVERFILELOADERLib.ICPSPluginManagerExtEvents_SinkHelper)m_aEventSinkHelpers[x];

                            // Delegate equality compares target and method, so a newly built
                            // delegate for the same method on the same object matches.
                            if (tmpSinkHelper.m_ChangedDelegate != null && tmpSinkHelper.m_ChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(x);

                                // The sink leaves the list before Unadvise, so if Unadvise throws,
                                // the sink is already gone and the connection point is still held.
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // tmpCount is the count before RemoveAt, so 1 means the list is
                                // now empty. Example: with two handlers, removing one sees 2 and
                                // keeps the connection point; removing the other sees 1 and
                                // releases it.
                                if (tmpCount <= 1)
                                {
                                    // Releases the reference held through the wrapper; the nulls
                                    // below make the next add call Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);

                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The cast throws InvalidCastException if the source object does not expose
        /// IConnectionPointContainer. Nothing is connected until the first handler is added.
        /// </summary>
        public ICPSPluginManagerExtEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)ConnectionPointContainer;
        }

        public void Dispose()
        {
            // SuppressFinalize runs after the release, so the finalizer does not repeat it.
            ReleaseSinks();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was not called.
        /// </summary>
        ~ICPSPluginManagerExtEvents_EventProvider()
        {
            ReleaseSinks();
        }

        /// <summary>
        /// Unadvises every sink still listed and releases the connection point, swallowing any
        /// exception. The fields keep their values afterwards.
        /// </summary>
        private void ReleaseSinks()
        {
            // Enters the same monitor as the accessors' lock statements, so release cannot overlap
            // an add or remove.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null when nothing was ever attached or the last remove already released
                // everything.
                if (m_ConnectionPoint != null)
                {
                    // If one Unadvise throws, the remaining sinks are skipped and the connection
                    // point is not released.
                    foreach (ICPSPluginManagerExtEvents_SinkHelper h in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(h.m_dwCookie);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (System.Exception)
            {
                // Nothing may escape to the finalizer thread.
            }
            finally
            {
                // Exit is in finally, so the lock is freed even when an exception was swallowed.
                System.Threading.Monitor.Exit(this);
            }
        }
        #endregion
    }

    /// <summary>
    /// Imported COM class; the Guid is its CLSID, and ComSourceInterfaces names the events
    /// interface that supplies its Changed event. Instances are created through COM.
    /// </summary>
    [ComImport]
    [Guid("4433875F-2773-44BB-8A0C-FEEEB17565BE")]
    [ComSourceInterfaces("CPSCOMMONINTERFACESLib.ICPSPluginManagerExtEvents, Interop.CPSCOMMONINTERFACESLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
    [TypeLibType(2)]
    [ClassInterface(ClassInterfaceType.None)]
    public class RCMCameraPluginManagerClass : CPSCOMMONINTERFACESLib.ICPSPluginManagerExt,RCMCameraPluginManager,ICPSPluginManagerExtEvents_Event
    {
        /// <summary>
        /// The runtime supplies the body of each extern member and forwards the call to the COM
        /// object, using the DispId shown. Members taking iNum select an item by index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1)]
        public virtual extern int GetNumberOfItems();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemUIName([In] int iNum);
        /// <summary>
        /// Both names come back as BSTR out parameters converted to strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        public virtual extern void GetCmpntNameAndCfgDir([In] int iNum, [Out, MarshalAs(UnmanagedType.BStr)] out string pComponentName, [Out, MarshalAs(UnmanagedType.BStr)] out string pCfgDirRef);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemID([In] int iNum);
        /// <summary>
        /// Returned as IUnknown, so callers receive a plain object and cast it to the interface
        /// they expect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetItemImage([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(6)]
        public virtual extern int GetItemPriority([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemActPaneCLSID([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(8)]
        public virtual extern int IsActPaneStack([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(9)]
        public virtual extern int HasItemSubManager([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object CreateSubManager([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object CreatePluginByNum([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object CreatePluginByID([In, MarshalAs(UnmanagedType.BStr)] string bstrID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetDispatcher();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemToolbarCLSID([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemCategoryCLSID([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemServerCLSID([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemOptionsCLSID([In] int iNum);
        /// <summary>
        /// Returns a string and, through plGlyphNumber, a number from the same call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemGlyphEntry([In] int iNum, out int plGlyphNumber);
        /// <summary>
        /// Because it takes an int, this overloads object.GetType() instead of hiding it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(19)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetType([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemToolTip([In] int iNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(21)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetItemURL([In] int iNum);
        /// <summary>
        /// Extern event with no managed accessors; the runtime handles add and remove through the
        /// events interface named in ComSourceInterfaces.
        /// </summary>
        public virtual extern event ICPSPluginManagerExtEvents_ChangedEventHandler Changed;
    }

    /// <summary>
    /// hResult is marshalled as an HRESULT, pVar is passed by reference as a VARIANT so a handler
    /// can change it, and the int result goes back to the COM source.
    /// </summary>
    [ComVisible(false)]
    public delegate int ICPSFileServerEvents_ImageReadyEventHandler([In, MarshalAs(UnmanagedType.Error)] int hResult, [In] int pdwRequestID, [In, MarshalAs(UnmanagedType.IUnknown)] object pImage, [In, MarshalAs(UnmanagedType.Struct)] ref object pVar);

    /// <summary>
    /// Handler type for Progress; the request ID, image and percentage are passed through
    /// unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void ICPSFileServerEvents_ProgressEventHandler([In] int pdwRequestID, [In, MarshalAs(UnmanagedType.IUnknown)] object pImage, [In] int iPrecentage);

    /// <summary>
    /// One sink class serves both ImageReady and Progress, but the provider sets only one delegate
    /// on each instance, so each handler gets its own advised sink.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ICPSFileServerEvents_SinkHelper : CPSCOMMONINTERFACESLib.ICPSFileServerEvents
    {
        public int m_dwCookie;

        #region Implementation of ICPSFileServerEvents

        /// <summary>
        /// Set only on sinks created by the ImageReady add accessor.
        /// </summary>
        public ICPSFileServerEvents_ImageReadyEventHandler m_ImageReadyDelegate;

        /// <summary>
        /// Every advised sink receives ImageReady, including sinks advised for Progress; those
        /// return 0. pVar goes on by reference, so a handler's changes reach the source.
        /// </summary>
        public int ImageReady(int hResult, int pdwRequestID, object pImage, ref object pVar)
        {
            if (m_ImageReadyDelegate != null)
                return m_ImageReadyDelegate(hResult, pdwRequestID, pImage, ref pVar);
            return 0;
        }

        /// <summary>
        /// Set only on sinks created by the Progress add accessor.
        /// </summary>
        public ICPSFileServerEvents_ProgressEventHandler m_ProgressDelegate;

        /// <summary>
        /// Sinks advised for ImageReady ignore Progress because their delegate here is null.
        /// </summary>
        public void Progress(int pdwRequestID, object pImage, int iPrecentage)
        {
            if (m_ProgressDelegate != null)
                m_ProgressDelegate(pdwRequestID, pImage, iPrecentage);
        }

        #endregion

        #region Constructor

        internal ICPSFileServerEvents_SinkHelper()
        {
            m_dwCookie = 0;

            m_ImageReadyDelegate = null;
            m_ProgressDelegate = null;
        }
        #endregion
    }

    internal sealed partial class ICPSFileServerEvents_EventProvider : ICPSFileServerEvents_Event, IDisposable
    {
        #region Private Member

        /// <summary>
        /// One list holds sinks for both events, so remove counts both kinds. Example: with one
        /// ImageReady and one Progress handler, removing ImageReady sees a count of 2 and keeps the
        /// connection point.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers = null;

        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer = null;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;

        /// <summary>
        /// Same lazy lookup as the Changed provider, run under the lock by either add accessor.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;

            // IID of the file server events interface, given as raw bytes.
            Guid tmpIID = new Guid(new byte[] { 0x93, 0x37, 0x4, 0x51, 0x87, 0x9, 0x25, 0x4c, 0x86, 0xe4, 0xa7, 0xfc, 0xc7, 0x59, 0xb9, 0x2 });

            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);

            m_ConnectionPoint = tmpConnectionPoint;

            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        #endregion

        #region ImageReady

        /// <summary>
        /// Each add creates a sink with only the ImageReady delegate set and advises it separately.
        /// </summary>
        public event ICPSFileServerEvents_ImageReadyEventHandler ImageReady
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    ICPSFileServerEvents_SinkHelper tmpSinkHelper = new ICPSFileServerEvents_SinkHelper();

                    int tmpCookie = 0;

                    // Until the delegate is stored, this sink answers ImageReady with 0.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    tmpSinkHelper.m_ImageReadyDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;

                        for (int x = 0; x < tmpCount; ++x)
                        {
                            ICPSFileServerEvents_SinkHelper tmpSinkHelper = (CPSSERVERFILELOADERLib.ICPSFileServerEvents_SinkHelper)m_aEventSinkHelpers[x];

                            // Progress sinks have a null ImageReady delegate, so the null check
                            // skips them.
                            if (tmpSinkHelper.m_ImageReadyDelegate != null && tmpSinkHelper.m_ImageReadyDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(x);

                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // The count covers sinks of both kinds, so the connection point is
                                // released only when this was the last sink of either event.
                                if (tmpCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);

                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Progress

        /// <summary>
        /// Same as ImageReady except that the handler is stored in m_ProgressDelegate.
        /// </summary>
        public event ICPSFileServerEvents_ProgressEventHandler Progress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    ICPSFileServerEvents_SinkHelper tmpSinkHelper = new ICPSFileServerEvents_SinkHelper();

                    int tmpCookie = 0;

                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    tmpSinkHelper.m_ProgressDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;

                        for (int x = 0; x < tmpCount; ++x)
                        {
                            ICPSFileServerEvents_SinkHelper tmpSinkHelper = (CPSSERVERFILELOADERLib.ICPSFileServerEvents_SinkHelper)m_aEventSinkHelpers[x];

                            // ImageReady sinks have a null Progress delegate, so the null check
                            // skips them.
                            if (tmpSinkHelper.m_ProgressDelegate != null && tmpSinkHelper.m_ProgressDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(x);

                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                if (tmpCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);

                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// As with the Changed provider, nothing is connected until the first handler is added.
        /// </summary>
        public ICPSFileServerEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)ConnectionPointContainer;
        }

        public void Dispose()
        {
            ReleaseSinks();

            GC.SuppressFinalize(this);
        }

        ~ICPSFileServerEvents_EventProvider()
        {
            ReleaseSinks();
        }

        /// <summary>
        /// Unadvises sinks of both events in one pass over the shared list.
        /// </summary>
        private void ReleaseSinks()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (ICPSFileServerEvents_SinkHelper h in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(h.m_dwCookie);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (System.Exception)
            {
                // Nothing may escape to the finalizer thread.
            }
            finally
            {
                // Exit is in finally, so the lock is freed even when an exception was swallowed.
                System.Threading.Monitor.Exit(this);
            }
        }
        #endregion
    }
}
