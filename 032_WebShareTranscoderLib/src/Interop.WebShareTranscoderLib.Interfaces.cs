namespace WebShareTranscoderLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interfaces: each carries the IID of its class's default interface, and new on it
    /// creates the class named by CoClass.
    /// </summary>
    [ComImport()]
    [Guid("3F90B600-91CC-4AE9-85FE-6738D0832BD8")]
    [CoClass(typeof(TranscoderHostClass))]
    public interface TranscoderHost : ITranscoderHost {
    }
    
    [ComImport()]
    [Guid("F698E8AA-FC0B-4FE4-BFE3-754928CFC3BF")]
    [CoClass(typeof(ShareAPIHandlerClass))]
    public interface ShareAPIHandler : IShareAPIHandler, _IShareAPIHandlerEvents_Event {
    }
    
    [ComImport()]
    [Guid("DEE257EF-25FB-4F8A-84B4-68F882A1E0A5")]
    [CoClass(typeof(ShareAPIParentClass))]
    public interface ShareAPIParent : IShareAPIParent {
    }
    
    /// <summary>
    /// Outgoing interface of ShareAPIHandlerClass, found by this IID in
    /// _IShareAPIHandlerEvents_EventProvider.Init. The files name none of its methods, as the sink
    /// helper has none.
    /// </summary>
    [ComImport()]
    [Guid("EAE6CCB3-39B6-4A9F-A49A-29725C8786A5")]
    public interface _IShareAPIHandlerEvents {
    }
    
    [ComVisible(false)]
    [ComEventInterface(typeof(_IShareAPIHandlerEvents), typeof(_IShareAPIHandlerEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IShareAPIHandlerEvents_Event {
    }
}
