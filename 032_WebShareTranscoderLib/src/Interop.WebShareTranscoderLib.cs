/*
 * Declares the managed COM interop surface for a type library that shares files and drives media
 * transcoding. The interfaces and coclasses map COM vtable slots and dispatch IDs onto .NET
 * methods. The event provider finds a connection point on a COM container and, on dispose or
 * finalization, unadvises every sink helper it holds through that helper's cookie. The struct and
 * enum give the in-memory format description passed to the transcoder host. Warning 1591 (missing
 * XML doc comment) is switched off for the declarations and restored at the end.
 */
#pragma warning disable 1591

namespace WebShareTranscoderLib {
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System;
    
    
    /// <summary>
    /// Sink object handed to a COM connection point; it is hidden from type-library browsers and
    /// exposes no class interface, so COM sees only the event interface it implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IShareAPIHandlerEvents_SinkHelper : _IShareAPIHandlerEvents {
        
        /// <summary>
        /// Cookie that identifies this sink's advise connection; ReleaseSinks passes it to
        /// Unadvise, so it must still hold the value the connection point issued when the sink was
        /// advised.
        /// </summary>
        public int m_dwCookie;
        
        internal _IShareAPIHandlerEvents_SinkHelper() {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _IShareAPIHandlerEvents_EventProvider
         : _IShareAPIHandlerEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Set by the constructor from the object supplied by the caller; Init queries it for the
        /// connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sink helpers whose cookies are unadvised on release; it stays null until Init runs.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Non-null only after Init finds a connection point, and ReleaseSinks uses that as its
        /// sign that there is anything to release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for a fixed interface ID and prepares an empty sink list,
        /// so the two fields become usable together.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            // The 16 bytes are turned into a Guid by the byte-array constructor and passed as the
            // interface ID to look up; changing any byte changes which connection point is
            // requested.
            System.Guid tmpIID = new System.Guid(new byte[] {
                            179, 
                            204, 
                            230, 
                            234, 
                            182, 
                            57, 
                            159, 
                            74, 
                            164, 
                            154, 
                            41, 
                            114, 
                            92, 
                            135, 
                            134, 
                            165});
            // FindConnectionPoint takes the IID by reference and returns the point through the out
            // parameter, which is then kept in the field.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            // Created after the lookup, so a failing FindConnectionPoint leaves both the point and
            // the list unset.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Only stores the container; the cast throws InvalidCastException when the object does not
        /// implement IConnectionPointContainer, so a bad container fails here and not at lookup
        /// time.
        /// </summary>
        public _IShareAPIHandlerEvents_EventProvider(object container) {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Explicit cleanup path; it releases the same sinks the finalizer would.
        /// </summary>
        public void Dispose() {
            ReleaseSinks();
            // Stops the finalizer from running ReleaseSinks a second time after an explicit
            // Dispose.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Fallback for providers never disposed; it runs on the finalizer thread, hence the
        /// swallowing catch in ReleaseSinks.
        /// </summary>
        ~_IShareAPIHandlerEvents_EventProvider() {
            ReleaseSinks();
        }
        
        /// <summary>
        /// Unadvises each stored sink by its cookie and then releases the connection point's
        /// runtime callable wrapper.
        /// </summary>
        private void ReleaseSinks() {
            // Locks on the provider itself so release cannot interleave with other code that takes
            // the same lock.
            System.Threading.Monitor.Enter(this);
            try {
                if (m_ConnectionPoint != null) {
                    // Each element is cast to the sink helper type; any other element type throws
                    // InvalidCastException, which the catch below absorbs along with COM errors
                    // from Unadvise.
                    foreach (_IShareAPIHandlerEvents_SinkHelper h in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(h.m_dwCookie);
                    // Drops the wrapper's reference to the COM connection point at once instead of
                    // waiting for garbage collection.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (System.Exception) {
                // Nothing may escape to the finalizer thread.
            }
            finally {
                // In finally so the lock is released even after an exception, which the catch
                // would otherwise hide.
                System.Threading.Monitor.Exit(this);
            }
        }
    }
    
    /// <summary>
    /// Dual interface that inherits IExternalRoot; in COM interop a derived interface must
    /// redeclare the base members in the same order, which is why the first seven methods repeat
    /// with the new modifier and the same dispatch IDs.
    /// </summary>
    [ComImport()]
    [Guid("9ED000BC-14FA-417C-A2E5-A24980A05347")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IShareAPIWizard : IExternalRoot {
        /// <summary>
        /// Dispatch IDs 1 to 7 must match IExternalRoot exactly, since late-bound callers resolve
        /// members by these numbers.
        /// </summary>
        [DispId(1)]
        new void Cancel();
        
        [DispId(2)]
        new void Complete();
        
        [DispId(3)]
        new void GoOnline([In()] [MarshalAs(UnmanagedType.BStr)] string appendParameter);
        
        [DispId(4)]
        new bool AttemptConnect();
        
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object GetNamedProperty([In()] [MarshalAs(UnmanagedType.Struct)] object vName);
        
        [DispId(6)]
        new void SetRegistryValue([In()] uint rootKey, [In()] [MarshalAs(UnmanagedType.BStr)] string regLocation, [In()] [MarshalAs(UnmanagedType.BStr)] string regValueName, [In()] [MarshalAs(UnmanagedType.Struct)] object regValue);
        
        [DispId(7)]
        new void NavigateTo([In()] [MarshalAs(UnmanagedType.BStr)] string szUrl);
        
        /// <summary>
        /// The members from here on belong only to this interface and take their own vtable slots
        /// after the redeclared base methods.
        /// </summary>
        [DispId(9)]
        void SetDestination([In()] [MarshalAs(UnmanagedType.BStr)] string destination);
        
        [DispId(10)]
        void SetCallbackFunction([In()] [MarshalAs(UnmanagedType.BStr)] string eventType, [In()] [MarshalAs(UnmanagedType.BStr)] string funcName, [In()] int NumberParams);
        
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetTranscoderObj();
        
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetUploadingFiles();
        
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUploadingFileType();
        
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetOpenFileName([In()] [MarshalAs(UnmanagedType.BStr)] string types, [In()] bool allowMultiSelect);
    }
    
    /// <summary>
    /// Dual interface with one member; its coclass is ShareAPIParentClass below.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [Guid("DEE257EF-25FB-4F8A-84B4-68F882A1E0A5")]
    public interface IShareAPIParent {
        [DispId(1)]
        void Close();
    }
    
    /// <summary>
    /// Base dual interface; strings cross as BSTR and the object parameters and return values as
    /// VARIANT.
    /// </summary>
    [ComImport()]
    [Guid("F401C3DA-E7D2-477C-8FC1-CB8D2EBDDA3A")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IExternalRoot {
        [DispId(1)]
        void Cancel();
        
        [DispId(2)]
        void Complete();
        
        [DispId(3)]
        void GoOnline([In()] [MarshalAs(UnmanagedType.BStr)] string appendParameter);
        
        [DispId(4)]
        bool AttemptConnect();
        
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetNamedProperty([In()] [MarshalAs(UnmanagedType.Struct)] object vName);
        
        [DispId(6)]
        void SetRegistryValue([In()] uint rootKey, [In()] [MarshalAs(UnmanagedType.BStr)] string regLocation, [In()] [MarshalAs(UnmanagedType.BStr)] string regValueName, [In()] [MarshalAs(UnmanagedType.Struct)] object regValue);
        
        [DispId(7)]
        void NavigateTo([In()] [MarshalAs(UnmanagedType.BStr)] string szUrl);
    }
    
    /// <summary>
    /// Dual interface whose window handles travel as 32-bit OLE_HANDLE integers.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [Guid("F698E8AA-FC0B-4FE4-BFE3-754928CFC3BF")]
    public interface IShareAPIHandler {
        
        /// <summary>
        /// Takes a host object for transcoding plus the handle of the calling process window.
        /// </summary>
        [DispId(1)]
        void ShareFilesAndTranscode(
                        [In()] 
                        [MarshalAs(UnmanagedType.Interface)] 
                        TranscoderHost pHost, 
                        [In()] 
                        [ComAliasName("stdole.OLE_HANDLE")] 
                        int processWndHandle);
        
        /// <summary>
        /// The file list is passed as a VARIANT by reference, so the callee may replace the object
        /// the caller's variable holds.
        /// </summary>
        [DispId(2)]
        void ShareFiles(
                        [In()] 
                        [MarshalAs(UnmanagedType.Struct)] 
                        ref object fileListCollection, 
                        [In()] 
                        [ComAliasName("stdole.OLE_HANDLE")] 
                        int processWndHandle);
        
        [DispId(3)]
        void ShareFilesViaMediaSelector([In()] [ComAliasName("stdole.OLE_HANDLE")] int processWndHandle);
        
        [DispId(4)]
        void ShareFilesEx(
                        [In()] 
                        [MarshalAs(UnmanagedType.Struct)] 
                        ref object fileListCollection, 
                        [In()] 
                        [MarshalAs(UnmanagedType.BStr)] 
                        string fileType, 
                        [In()] 
                        [ComAliasName("stdole.OLE_HANDLE")] 
                        int hWnd);
    }
    
    /// <summary>
    /// IUnknown-only interface: calls go through the vtable alone, so member order here fixes the
    /// slot and there are no dispatch IDs.
    /// </summary>
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C6FCB354-6AE6-48A8-83EC-46DA6356DDB9")]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible)]
    public interface ISourceProvider {
        /// <summary>
        /// Unlike ITranscoderHost.Init, the window handle here is a remotable handle struct passed
        /// by reference rather than an OLE_HANDLE integer.
        /// </summary>
        void Initialize([In()] [MarshalAs(UnmanagedType.BStr)] string strOutputPath, [In()] [MarshalAs(UnmanagedType.IUnknown)] object piUnk, [In()] [ComAliasName("WebShareTranscoderLib.wireHWND")] ref _RemotableHandle hWnd);
    }
    
    /// <summary>
    /// Dual interface through which format, resolution and bitrate are queried and chosen; most
    /// members take the same format and resolution pair as their key.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [Guid("3F90B600-91CC-4AE9-85FE-6738D0832BD8")]
    public interface ITranscoderHost {
        [DispId(1)]
        uint GetTranscodeMediaDuration();
        
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEnumTranscodeMediaFormat();
        
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEnumTranscodeResolution([In()] MediaFormatEnum src);
        
        [DispId(4)]
        bool GetEnumTranscodeProgressiveFlag([In()] MediaFormatEnum src, [In()] resolution res);
        
        /// <summary>
        /// Returns both bitrate limits for a format and resolution through out parameters instead
        /// of a return value.
        /// </summary>
        [DispId(5)]
        void GetTranscodeBitrateBoundary([In()] MediaFormatEnum src, [In()] resolution res, out uint lowBitrate, out uint highBitrate);
        
        [DispId(6)]
        uint GetPreferDurationBitrateForSpace([In()] MediaFormatEnum src, [In()] resolution res, [In()] uint mediaSpace);
        
        [DispId(7)]
        void CheckTranscodeFormat([In()] MediaFormatEnum src, [In()] resolution res, [In()] uint Bitrate, [In()] bool progressive);
        
        [DispId(8)]
        void SetTranscodeFormat([In()] MediaFormatEnum src, [In()] resolution res, [In()] uint Bitrate, [In()] bool progressive, [In()] uint duration);
        
        [DispId(9)]
        void StartTranscoding([In()] [MarshalAs(UnmanagedType.IUnknown)] object progressPtr);
        
        [DispId(10)]
        void CancelTranscoding();
        
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetThumbnail();
        
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetProjectName();
        
        [DispId(13)]
        void SetDefaultTag([In()] [MarshalAs(UnmanagedType.BStr)] string bszDefaultTag);
        
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDefaultTag();
        
        [DispId(15)]
        [return: ComAliasName("stdole.OLE_HANDLE")]
        int GetImage([In()] int nX, [In()] int nY, [In()] double dTime);
        
        [DispId(16)]
        void Init([In()] [MarshalAs(UnmanagedType.BStr)] string strOutputPath, [In()] [MarshalAs(UnmanagedType.IUnknown)] object piUnk, [In()] [ComAliasName("stdole.OLE_HANDLE")] int hWnd);
        
        [DispId(17)]
        void SetFormat([In()] TranscodeFormat format);
    }
    
    /// <summary>
    /// Creatable coclass; calls on its extern methods are routed by the runtime to the COM object.
    /// The ComSourceInterfaces string is a null-separated list ending in a double null, naming the
    /// event interface it sources.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("4259E4D9-0A45-4DD1-8F68-EEB63A70E0ED")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("WebShareTranscoderLib._IShareAPIHandlerEvents\0\0")]
    [ComImport()]
    public class ShareAPIHandlerClass : IShareAPIHandler, ShareAPIHandler, _IShareAPIHandlerEvents_Event, IShareAPIWizard {
        
        /// <summary>
        /// InternalCall with no body: the runtime dispatches each of these members to the COM
        /// object the wrapper holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void ShareFilesAndTranscode(
                        [In()] 
                        [MarshalAs(UnmanagedType.Interface)] 
                        TranscoderHost pHost, 
                        [In()] 
                        [ComAliasName("stdole.OLE_HANDLE")] 
                        int processWndHandle);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void ShareFiles(
                        [In()] 
                        [MarshalAs(UnmanagedType.Struct)] 
                        ref object fileListCollection, 
                        [In()] 
                        [ComAliasName("stdole.OLE_HANDLE")] 
                        int processWndHandle);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void ShareFilesViaMediaSelector([In()] [ComAliasName("stdole.OLE_HANDLE")] int processWndHandle);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void ShareFilesEx(
                        [In()] 
                        [MarshalAs(UnmanagedType.Struct)] 
                        ref object fileListCollection, 
                        [In()] 
                        [MarshalAs(UnmanagedType.BStr)] 
                        string fileType, 
                        [In()] 
                        [ComAliasName("stdole.OLE_HANDLE")] 
                        int hWnd);
        
        /// <summary>
        /// The IExternalRoot and IShareAPIWizard members are implemented once here, and both
        /// interfaces map onto these same methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Complete();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GoOnline([In()] [MarshalAs(UnmanagedType.BStr)] string appendParameter);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool AttemptConnect();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetNamedProperty([In()] [MarshalAs(UnmanagedType.Struct)] object vName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetRegistryValue([In()] uint rootKey, [In()] [MarshalAs(UnmanagedType.BStr)] string regLocation, [In()] [MarshalAs(UnmanagedType.BStr)] string regValueName, [In()] [MarshalAs(UnmanagedType.Struct)] object regValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void NavigateTo([In()] [MarshalAs(UnmanagedType.BStr)] string szUrl);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetDestination([In()] [MarshalAs(UnmanagedType.BStr)] string destination);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetCallbackFunction([In()] [MarshalAs(UnmanagedType.BStr)] string eventType, [In()] [MarshalAs(UnmanagedType.BStr)] string funcName, [In()] int NumberParams);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetTranscoderObj();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetUploadingFiles();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUploadingFileType();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetOpenFileName([In()] [MarshalAs(UnmanagedType.BStr)] string types, [In()] bool allowMultiSelect);
    }
    
    /// <summary>
    /// Creatable coclass exposing only Close through IShareAPIParent.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("B2168EF6-4E9D-4A55-81AE-EC996368A568")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ShareAPIParentClass : IShareAPIParent, ShareAPIParent {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Close();
    }
    
    /// <summary>
    /// Sequential layout with 8-byte packing: format, width and height take offsets 0, 4 and 8,
    /// then 4 padding bytes align maxSize to offset 16, for a total size of 24 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct TranscodeFormat {
        
        public MediaFormatEnum format;
        
        public int width;
        
        public int height;
        
        /// <summary>
        /// 64-bit field; its 8-byte alignment is what creates the padding after height.
        /// </summary>
        public long maxSize;
    }
    
    /// <summary>
    /// Int-backed values start at zero, so MFE_WMV is 0 and MFE_H264 is 4; these numbers cross the
    /// COM boundary, and reordering or inserting members changes what the other side receives.
    /// </summary>
    public enum MediaFormatEnum {
        
        MFE_WMV,
        
        MFE_AVI,
        
        MFE_MOV,
        
        MFE_MPG,
        
        MFE_H264,
    }
}

#pragma warning restore 1591
