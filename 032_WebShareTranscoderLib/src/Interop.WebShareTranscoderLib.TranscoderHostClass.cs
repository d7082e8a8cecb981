/*
 * Wraps a native COM component so that managed code can create it and call its transcoding,
 * thumbnail, tag and source operations as ordinary methods. Every method is an extern stub, and
 * the runtime supplies its body by forwarding the call to the underlying COM object. Format
 * choices travel as MediaFormatEnum and resolution values. Window handles cross as a plain int or
 * in the _RemotableHandle layout, and strings cross as BSTRs. No method sets PreserveSig, so a
 * failing HRESULT from the native side surfaces as a managed exception, not as a return code.
 */
namespace WebShareTranscoderLib {
    
    
    /// <summary>
    /// The runtime uses this GUID as the class identifier to create the native object. FCanCreate
    /// marks the class as creatable, and because no class interface is generated, callers reach
    /// these members through the listed interfaces.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("2F2E22F7-8B99-4803-A603-6114B828637A")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class TranscoderHostClass : ITranscoderHost, TranscoderHost, ISourceProvider {
        
        /// <summary>
        /// InternalCall together with extern means the method has no managed body, so the call goes
        /// straight to the COM object. The DispId lets late-bound IDispatch callers reach the same
        /// method by number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern uint GetTranscodeMediaDuration();
        
        /// <summary>
        /// The result is marshaled from a VARIANT, so the caller receives a boxed object and must
        /// cast it to whatever type the native side placed in it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object GetEnumTranscodeMediaFormat();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object GetEnumTranscodeResolution([System.Runtime.InteropServices.In()] MediaFormatEnum src);
        
        /// <summary>
        /// Takes the same format and resolution pair as the bitrate and format calls below, so each
        /// combination is queried separately.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern bool GetEnumTranscodeProgressiveFlag([System.Runtime.InteropServices.In()] MediaFormatEnum src, [System.Runtime.InteropServices.In()] resolution res);
        
        /// <summary>
        /// Both bounds come back through out parameters rather than a return value. If the native
        /// call fails, the exception is thrown before the caller can read either value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern void GetTranscodeBitrateBoundary([System.Runtime.InteropServices.In()] MediaFormatEnum src, [System.Runtime.InteropServices.In()] resolution res, out uint lowBitrate, out uint highBitrate);
        
        /// <summary>
        /// mediaSpace is an unsigned 32-bit value, so no amount above 4294967295 can be passed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern uint GetPreferDurationBitrateForSpace([System.Runtime.InteropServices.In()] MediaFormatEnum src, [System.Runtime.InteropServices.In()] resolution res, [System.Runtime.InteropServices.In()] uint mediaSpace);
        
        /// <summary>
        /// Returns nothing, so a combination that the native side rejects is reported only as a
        /// failed HRESULT. The caller sees that failure as an exception to catch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern void CheckTranscodeFormat([System.Runtime.InteropServices.In()] MediaFormatEnum src, [System.Runtime.InteropServices.In()] resolution res, [System.Runtime.InteropServices.In()] uint Bitrate, [System.Runtime.InteropServices.In()] bool progressive);
        
        /// <summary>
        /// Takes the same four settings as CheckTranscodeFormat plus a duration. A caller can
        /// therefore check a combination first and then commit it with identical arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual extern void SetTranscodeFormat([System.Runtime.InteropServices.In()] MediaFormatEnum src, [System.Runtime.InteropServices.In()] resolution res, [System.Runtime.InteropServices.In()] uint Bitrate, [System.Runtime.InteropServices.In()] bool progressive, [System.Runtime.InteropServices.In()] uint duration);
        
        /// <summary>
        /// The progress argument is marshaled as a bare IUnknown, so no particular interface is
        /// enforced at the managed boundary.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern void StartTranscoding([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object progressPtr);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void CancelTranscoding();
        
        /// <summary>
        /// As with the enumeration calls, the thumbnail arrives as a VARIANT-marshaled object, and
        /// the caller must check its concrete type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object GetThumbnail();
        
        /// <summary>
        /// The marshaler converts the returned BSTR to a managed string and frees the native
        /// buffer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetProjectName();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern void SetDefaultTag([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bszDefaultTag);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetDefaultTag();
        
        /// <summary>
        /// OLE_HANDLE maps to a 32-bit int here, so the returned handle is a raw integer value that
        /// managed code must treat as a handle itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_HANDLE")]
        public virtual extern int GetImage([System.Runtime.InteropServices.In()] int nX, [System.Runtime.InteropServices.In()] int nY, [System.Runtime.InteropServices.In()] double dTime);
        
        /// <summary>
        /// Takes the window handle as a plain int. Initialize, below, takes the same output path
        /// and object but wraps the handle in the remotable structure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOutputPath, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object piUnk, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_HANDLE")] int hWnd);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        public virtual extern void SetFormat([System.Runtime.InteropServices.In()] TranscodeFormat format);
        
        /// <summary>
        /// The handle is passed by reference as a _RemotableHandle, so the caller fills in its
        /// fContext and union fields before the call. The struct layout must match the native wire
        /// form exactly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOutputPath, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object piUnk, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasNameAttribute("WebShareTranscoderLib.wireHWND")] ref _RemotableHandle hWnd);
    }

    /// <summary>
    /// With sequential layout and Pack=4, fContext sits at offset 0 and the union at offset 4,
    /// which makes an 8-byte struct.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct _RemotableHandle {
        
        public int fContext;
        
        /// <summary>
        /// In the standard wire-handle form, fContext tells which arm of this union holds the
        /// value.
        /// </summary>
        public __MIDL_IWinTypes_0009 u;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Pack=4)]
    public struct __MIDL_IWinTypes_0009 {
        
        /// <summary>
        /// Both fields share offset 0, so writing hInproc also changes hRemote. For example,
        /// setting hInproc to 5 makes hRemote read 5.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public int hInproc;
        
        /// <summary>
        /// This field overlays hInproc exactly, so only one meaningful value exists at a time.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public int hRemote;
    }

    /// <summary>
    /// Values cross the COM boundary as their integers, so reordering or renumbering the members
    /// would make the native side read a different resolution.
    /// </summary>
    public enum resolution {
        
        R_QCIF = 0,
        
        R_CIF = 1,
        
        R_QVGA = 2,
        
        R_VGA = 3,
        
        R_SVGA = 4,
        
        R_D1 = 5,
        
        /// <summary>
        /// At 6 this is the highest value, so the members form the contiguous range 0 to 6.
        /// </summary>
        R_ORIGINAL = 6,
    }
}
