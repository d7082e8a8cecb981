// Stands in for the Windows Media Format SDK's metadata editor declarations (wmsdkidl.h), which come as a
// C header with no type library. RcAudio's WMVCoreFunctions.WMCreateEditor (WMVCore.dll) hands out the
// editor and names these types unqualified from namespace RcAudio. Each interface lists its vtable slots
// in SDK order up to the last one RcAudio calls. Where WMVCore.dll is missing the P/Invoke throws and
// RcAudio falls back to its own tag reading.
using System.Runtime.InteropServices;
using System.Text;

namespace RcAudio
{
    [ComImport, Guid("96406BD9-2B2B-11d3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWMMetadataEditor
    {
        /// <summary>Returns the HRESULT.</summary>
        [PreserveSig]
        int Open([MarshalAs(UnmanagedType.LPWStr)] string pwszFilename);

        void Close();
    }

    /// <summary>IWMHeaderInfo3 derives from IWMHeaderInfo, whose slots come first.</summary>
    [ComImport, Guid("15CC68E3-27CC-4ecd-B222-3F5D02D80BD5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWMHeaderInfo3
    {
        void GetAttributeCount(ushort wStreamNum, out ushort pcAttributes);

        void GetAttributeByIndex(ushort wIndex, ref ushort pwStreamNum, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszName,
                                 ref ushort pcchNameLen, out WMT_ATTR_DATATYPE pType,
                                 [Out, MarshalAs(UnmanagedType.LPArray)] byte[] pValue, ref ushort pcbLength);

        /// <summary>A null pValue asks for the length only.</summary>
        void GetAttributeByName(ref ushort pwStreamNum, [MarshalAs(UnmanagedType.LPWStr)] string pszName, out WMT_ATTR_DATATYPE pType,
                                [Out, MarshalAs(UnmanagedType.LPArray)] byte[] pValue, ref ushort pcbLength);
    }

    public enum WMT_ATTR_DATATYPE
    {
        WMT_TYPE_DWORD = 0,
        WMT_TYPE_STRING = 1,
        WMT_TYPE_BINARY = 2,
        WMT_TYPE_BOOL = 3,
        WMT_TYPE_QWORD = 4,
        WMT_TYPE_WORD = 5,
        WMT_TYPE_GUID = 6
    }
}
