/*
 * Declares a P/Invoke to WMCreateEditor in WMVCore.dll, which hands back an IWMMetadataEditor
 * through its out parameter using stdcall and Unicode strings.
 */
using System.Runtime.InteropServices;

namespace RcAudio
{
    /// <summary>
    /// WMVCore function interface definition.
    /// </summary>
    public class WMVCoreFunctions
    {
        [
        DllImport("WMVCore.dll", 
             ExactSpelling=true, 
             CallingConvention=CallingConvention.StdCall, 
             CharSet=CharSet.Unicode, 
             SetLastError=true), 
        ]
        public static extern uint WMCreateEditor (
            [MarshalAs(UnmanagedType.Interface)] out IWMMetadataEditor ppMetadataEditor);
    }
}
