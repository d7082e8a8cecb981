/*
 * Connects COM connection-point callbacks for ThumbnailZoomChanged to .NET handlers. The provider
 * wraps a COM object cast to IConnectionPointContainer. The first handler added looks up the
 * connection point, and each added handler gets its own sink helper, Advise call and cookie. The
 * COM object then calls the helper, which invokes its delegate. Removing the last handler releases
 * the connection point, so a later add starts over, and every step holds a lock on the provider.
 */
namespace BradaRen
{
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class ICPSAlbumOptionsEvents_SinkHelper : ICPSAlbumOptionsEvents
    {
        /// <summary>
        /// Set after Advise returns, so a callback arriving before that finds null and is skipped.
        /// </summary>
        public ICPSAlbumOptionsEvents_ThumbnailZoomChangedEventHandler m_ThumbnailZoomChangedDelegate;

        /// <summary>
        /// Cookie from Advise, passed back to Unadvise to disconnect exactly this sink.
        /// </summary>
        public int m_dwCookie;

        public void ThumbnailZoomChanged(uint a)
        {
            if (this.m_ThumbnailZoomChangedDelegate != null)
            {
                this.m_ThumbnailZoomChangedDelegate(a);
            }
        }
        internal ICPSAlbumOptionsEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ThumbnailZoomChangedDelegate = null;
        }
    }
    internal sealed partial class ICPSAlbumOptionsEvents_EventProvider : ICPSAlbumOptionsEvents_Event, System.IDisposable
    {
        /// <summary>
        /// One helper per added handler. It is null until the first add, and null again after the
        /// last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
            // The interface id handed to FindConnectionPoint, built from this byte array.
            System.Guid riid = new System.Guid(new byte[] { 0x2c, 0x4c, 0x6c, 0xa3, 0x52, 0xd8, 0x19, 0x4b, 0x98, 0x4f, 0x36, 0x1d, 0x47, 0x8f, 0x9f, 0x7b });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) ppCP;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event ICPSAlbumOptionsEvents_ThumbnailZoomChangedEventHandler ThumbnailZoomChanged
        {
        add
        {
            // Locks on the provider itself, so adds, removes and ReleaseSinks never interleave.
            System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                int pdwCookie = 0;
                ICPSAlbumOptionsEvents_SinkHelper h = new ICPSAlbumOptionsEvents_SinkHelper();
                // If Advise throws, the helper is dropped before it reaches the list.
                this.m_ConnectionPoint.Advise(h, out pdwCookie);
                h.m_dwCookie = pdwCookie;
                h.m_ThumbnailZoomChangedDelegate = value;
                // Adding an equal delegate twice creates two sinks, so the handler runs twice per
                // event.
                this.m_aEventSinkHelpers.Add(h);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        remove
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null when nothing is attached, so removing an unknown handler does nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        ICPSAlbumOptionsEvents_SinkHelper h = (ICPSAlbumOptionsEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Only the first equal delegate matches, so a handler added twice must be
                        // removed twice.
                        if (((h.m_ThumbnailZoomChangedDelegate != null) && h.m_ThumbnailZoomChangedDelegate.Equals(value)) == true)
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(h.m_dwCookie);
                            // count was read before RemoveAt, so 1 means the list is now empty.
                            // Both fields are cleared, and the next add runs Init again.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // RemoveAt shifted later items and count is now stale, so continuing
                            // the loop could index past the end.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        }

        public ICPSAlbumOptionsEvents_EventProvider(object container)
        {
            // The cast queries the COM object and throws InvalidCastException if it is not a
            // connection-point container. The connection point itself is looked up later, in Init.
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container;
        }

        public void Dispose()
        {
            // Runs the finalizer's release now. SuppressFinalize then stops the GC from running it again.
            this.ReleaseSinks();
            System.GC.SuppressFinalize(this);
        }

        ~ICPSAlbumOptionsEvents_EventProvider()
        {
            this.ReleaseSinks();
        }

        private void ReleaseSinks()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Skipped when Init never ran or the last removal already released the point.
                if (this.m_ConnectionPoint != null)
                {
                    foreach (ICPSAlbumOptionsEvents_SinkHelper h in this.m_aEventSinkHelpers)
                        this.m_ConnectionPoint.Unadvise(h.m_dwCookie);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (System.Exception)
            {
                // Nothing may escape to the finalizer thread.
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
