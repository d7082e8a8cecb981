/*
 * Connects a COM sound device's play and stop callbacks to .NET handlers through one connection
 * point shared by both events. Each handler added to either event gets its own sink helper with
 * only that event's delegate set, its own Advise call and its own cookie, all in one list. The
 * device calls every connected sink for both callbacks, and each helper forwards only the callback
 * it carries. When the list empties, whichever event emptied it, the connection point is released
 * and the next add looks it up again. A lock on the provider orders these steps.
 */
namespace BradaRen
{
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class ICPSSoundDeviceEvents_SinkHelper : ICPSSoundDeviceEvents
    {
        /// <summary>
        /// Set only by OnPlay's add. A helper created for OnStop leaves it null, so its OnPlay call
        /// does nothing.
        /// </summary>
        public ICPSSoundDeviceEvents_OnPlayEventHandler m_OnPlayDelegate;

        /// <summary>
        /// Set only by OnStop's add, with the same null-means-skip rule.
        /// </summary>
        public ICPSSoundDeviceEvents_OnStopEventHandler m_OnStopDelegate;

        public int m_dwCookie;

        public void OnPlay()
        {
            if (this.m_OnPlayDelegate != null)
            {
                this.m_OnPlayDelegate();
            }
        }

        /// <summary>
        /// Also reached on helpers added for OnPlay, where the null check makes it a no-op.
        /// </summary>
        public void OnStop()
        {
            if (this.m_OnStopDelegate != null)
            {
                this.m_OnStopDelegate();
            }
        }
        internal ICPSSoundDeviceEvents_SinkHelper()
        {
            // The provider overwrites the cookie after Advise.
            this.m_dwCookie = 0;
            this.m_OnPlayDelegate = null;
            this.m_OnStopDelegate = null;
        }
    }
    internal sealed partial class ICPSSoundDeviceEvents_EventProvider : ICPSSoundDeviceEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Shared by both events, so Count includes OnPlay and OnStop helpers together.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
            // The interface id passed to FindConnectionPoint, built from this byte array. Both
            // events connect through the one point it finds.
            System.Guid riid = new System.Guid(new byte[] { 0x9b, 0xb8, 9, 0xe9, 0x83, 0x1a, 0xbb, 0x49, 0xac, 0x3f, 150, 0x99, 0xa3, 0x58, 0xe5, 0x72 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) ppCP;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event ICPSSoundDeviceEvents_OnPlayEventHandler OnPlay
        {
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The first add to either event runs Init. A later add to the other event reuses
                // the connection point already found.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                int pdwCookie = 0;
                ICPSSoundDeviceEvents_SinkHelper h = new ICPSSoundDeviceEvents_SinkHelper();
                // Each subscription is its own connection. For example, two OnPlay handlers and
                // one OnStop handler mean three advised sinks, each called on every callback.
                this.m_ConnectionPoint.Advise(h, out pdwCookie);
                h.m_dwCookie = pdwCookie;
                h.m_OnPlayDelegate = value;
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
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        ICPSSoundDeviceEvents_SinkHelper h = (ICPSSoundDeviceEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Helpers added for OnStop carry a null OnPlay delegate and are skipped,
                        // so removing a play handler never unadvises a stop sink.
                        if (((h.m_OnPlayDelegate != null) && h.m_OnPlayDelegate.Equals(value)) == true)
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(h.m_dwCookie);
                            // count covers both events. With one OnPlay and one OnStop handler,
                            // removing the play handler sees 2 and keeps the point open. Removing
                            // the stop handler afterwards sees 1 and releases it.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // The index shift from RemoveAt invalidates the rest of the scan, so
                            // the loop stops after one match.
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

        public event ICPSSoundDeviceEvents_OnStopEventHandler OnStop
        {
        add
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                int pdwCookie = 0;
                ICPSSoundDeviceEvents_SinkHelper h = new ICPSSoundDeviceEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(h, out pdwCookie);
                h.m_dwCookie = pdwCookie;
                h.m_OnStopDelegate = value;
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
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        ICPSSoundDeviceEvents_SinkHelper h = (ICPSSoundDeviceEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Mirrors OnPlay's match, testing only the stop delegate.
                        if (((h.m_OnStopDelegate != null) && h.m_OnStopDelegate.Equals(value)) == true)
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(h.m_dwCookie);
                            // Released only when this removal empties the shared list, whichever
                            // event the earlier helpers served.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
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

        public ICPSSoundDeviceEvents_EventProvider(object container)
        {
            // Only the container is kept here; no connection is made until a handler is added.
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container;
        }

        public void Dispose()
        {
            // Runs the finalizer's release now. SuppressFinalize then stops the GC from running it again.
            this.ReleaseSinks();
            System.GC.SuppressFinalize(this);
        }

        ~ICPSSoundDeviceEvents_EventProvider()
        {
            this.ReleaseSinks();
        }

        private void ReleaseSinks()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null when Init never ran or the last removal already released the point.
                if (this.m_ConnectionPoint != null)
                {
                    // Unadvises every helper, whichever event it serves, before the point itself
                    // is released.
                    foreach (ICPSSoundDeviceEvents_SinkHelper h in this.m_aEventSinkHelpers)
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
