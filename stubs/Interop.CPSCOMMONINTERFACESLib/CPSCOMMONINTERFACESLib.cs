// Stand-in for Interop.CPSCOMMONINTERFACESLib, the interop assembly of the camera plugin server's
// common type library, which is not in the tree. It declares the three interfaces that
// Interop.CPSSERVERFILELOADERLib (014) names, with the IIDs and DispIds 014 gives. 014 gives no IID
// for ICPSPluginManagerExt, so that one is declared dispatch-only without one (calls go by DispId).
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyVersion("1.0.0.0")]

namespace CPSCOMMONINTERFACESLib
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICPSPluginManagerExt
    {
        [DispId(1)]
        int GetNumberOfItems();
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemUIName([In] int iNum);
        [DispId(3)]
        void GetCmpntNameAndCfgDir([In] int iNum, [Out, MarshalAs(UnmanagedType.BStr)] out string pComponentName, [Out, MarshalAs(UnmanagedType.BStr)] out string pCfgDirRef);
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemID([In] int iNum);
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetItemImage([In] int iNum);
        [DispId(6)]
        int GetItemPriority([In] int iNum);
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemActPaneCLSID([In] int iNum);
        [DispId(8)]
        int IsActPaneStack([In] int iNum);
        [DispId(9)]
        int HasItemSubManager([In] int iNum);
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object CreateSubManager([In] int iNum);
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object CreatePluginByNum([In] int iNum);
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object CreatePluginByID([In, MarshalAs(UnmanagedType.BStr)] string bstrID);
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetDispatcher();
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemToolbarCLSID([In] int iNum);
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemCategoryCLSID([In] int iNum);
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemServerCLSID([In] int iNum);
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemOptionsCLSID([In] int iNum);
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemGlyphEntry([In] int iNum, out int plGlyphNumber);
        [DispId(19)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetType([In] int iNum);
        [DispId(20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemToolTip([In] int iNum);
        [DispId(21)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemURL([In] int iNum);
    }

    [ComImport, Guid("0A0065FD-5305-424D-9763-A98DCA5D592D")]
    public interface ICPSPluginManagerExtEvents
    {
        void Changed();
    }

    [ComImport, Guid("51043793-0987-4C25-86E4-A7FCC759B902")]
    public interface ICPSFileServerEvents
    {
        int ImageReady([In, MarshalAs(UnmanagedType.Error)] int hResult, [In] int pdwRequestID, [In, MarshalAs(UnmanagedType.IUnknown)] object pImage, [In, MarshalAs(UnmanagedType.Struct)] ref object pVar);
        void Progress([In] int pdwRequestID, [In, MarshalAs(UnmanagedType.IUnknown)] object pImage, [In] int iPrecentage);
    }
}
