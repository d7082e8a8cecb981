/*
 * Checks that the interop event interfaces of three COM type libraries deliver calls to .NET
 * handlers. Source acts as both the connection-point container and its only connection point,
 * recording the interface id it is asked for and keeping the sink from Advise. Subscribe creates
 * the provider named by the interface's ComEventInterfaceAttribute on that Source; once a handler
 * is added each test calls the kept sink directly, then AssertFoundBy compares the recorded id
 * with the source interface's GUID.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Xunit;

namespace PelvaNia.Tests.Interop
{
    /// <summary>
    /// Subscribes through each part's event provider (the one its *_Event interface names, as the
    /// runtime does on a COM object) and plays the COM source: the connection point keeps the sink
    /// it is advised with, and the test calls that sink's interface method directly.
    /// </summary>
    public class EventSinkTests
    {
        /// <summary>
        /// Only FindConnectionPoint and Advise do work; every other member throws, so a test that
        /// reached one would fail.
        /// </summary>
        sealed class Source : IConnectionPointContainer, IConnectionPoint
        {
            public Guid Iid;
            public object Sink;
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Iid = riid; ppCP = this; }
            /// <summary>
            /// The cookie is fixed at 1, as Unadvise is never supported here.
            /// </summary>
            public void Advise(object pUnkSink, out int pdwCookie) { Sink = pUnkSink; pdwCookie = 1; }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();
            public void GetConnectionInterface(out Guid pIID) => throw new NotSupportedException();
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => throw new NotSupportedException();
            public void Unadvise(int dwCookie) => throw new NotSupportedException();
            public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
        }

        static T Subscribe<T>(Source source)
        {
            var attr = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComEventInterfaceAttribute));
            // The provider is constructed with the Source as its only argument, the container it
            // searches for the connection point.
            var events = (T)Activator.CreateInstance(attr.EventProvider, source);
            return events;
        }

        static void AssertFoundBy<T>(Source source)
        {
            var attr = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComEventInterfaceAttribute));
            // The recorded id must be the source interface's GUID, showing that the provider asked
            // for the right connection point.
            Assert.Equal(attr.SourceInterface.GUID, source.Iid);
        }

        [Fact]
        public void BradaRen_ThumbnailZoomChanged_reaches_its_handler()
        {
            var source = new Source();
            uint zoom = 0;
            Subscribe<BradaRen.ICPSAlbumOptionsEvents_Event>(source).ThumbnailZoomChanged += z => zoom = z;
            ((BradaRen.ICPSAlbumOptionsEvents)source.Sink).ThumbnailZoomChanged(3);
            Assert.Equal(3u, zoom);
            AssertFoundBy<BradaRen.ICPSAlbumOptionsEvents_Event>(source);
        }

        [Fact]
        public void FileLoader_ImageReady_reaches_its_handler_and_returns_its_result()
        {
            var source = new Source();
            int request = 0;
            Subscribe<CPSSERVERFILELOADERLib.ICPSFileServerEvents_Event>(source).ImageReady +=
                (int hr, int id, object image, ref object var) => { request = id; var = "seen"; return 5; };
            object v = null;
            Assert.Equal(5, ((CPSCOMMONINTERFACESLib.ICPSFileServerEvents)source.Sink).ImageReady(0, 42, null, ref v));
            Assert.Equal(42, request);
            Assert.Equal("seen", v);
            AssertFoundBy<CPSSERVERFILELOADERLib.ICPSFileServerEvents_Event>(source);
        }

        [Fact]
        public void AlbumCore_ThumbnailReady_reaches_its_handler()
        {
            var source = new Source();
            string moniker = null;
            // Joining the id and the moniker checks that both arguments arrive, in order: 7 and
            // "thumb" give "7thumb".
            Subscribe<CPSALBUMCORELib._ICPSThumbnailGeneratorEvents_Event>(source).ThumbnailReady += (id, m, image) => moniker = id + m;
            ((CPSALBUMCORELib._ICPSThumbnailGeneratorEvents)source.Sink).ThumbnailReady(7, "thumb", null);
            Assert.Equal("7thumb", moniker);
            AssertFoundBy<CPSALBUMCORELib._ICPSThumbnailGeneratorEvents_Event>(source);
        }
    }
}
