/*
 * Declares just enough of the shell library COM surface for a caller to create the library object,
 * cast it to IShellLibrary, load a library read-only, list its folders as an IShellItemArray, then
 * walk the array with GetCount and GetItemAt and read each item's path through GetDisplayName.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvaNia.Framework.Libraries
{
    // COM declarations of the Windows shell library API (shobjidl.h) that ShellLibrary calls. The
    // methods are listed in vtable order; those ShellLibrary does not call only hold their slots.

    public enum StorageInstantiationModes : uint
    {
        /// <summary>
        /// Zero means a plain read-only open, with no write or sharing flags added.
        /// </summary>
        STGM_READ = 0x00000000,
    }

    public enum LIBRARYFOLDERFILTER
    {
        /// <summary>
        /// Asks for every folder of the library, including ones with no file-system location.
        /// </summary>
        LFF_ALLITEMS = 3,
    }

    public enum SIGDN : uint
    {
        /// <summary>
        /// Requests the file-system path; an item that has none makes GetDisplayName fail.
        /// </summary>
        SIGDN_FILESYSPATH = 0x80058000,
    }

    [ComImport, Guid(IID_GUID.IShellItem), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellItem
    {
        void BindToHandler(IntPtr pbc, ref Guid bhid, ref Guid riid, out IntPtr ppv);
        void GetParent(out IShellItem ppsi);
        /// <summary>
        /// The marshaler copies the shell-allocated string into a managed string and frees the
        /// native buffer.
        /// </summary>
        void GetDisplayName(SIGDN sigdnName, [MarshalAs(UnmanagedType.LPWStr)] out string ppszName);
    }

    [ComImport, Guid(IID_GUID.IShellItemArray), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellItemArray
    {
        void BindToHandler(IntPtr pbc, ref Guid bhid, ref Guid riid, out IntPtr ppvOut);
        void GetPropertyStore(int flags, ref Guid riid, out IntPtr ppv);
        void GetPropertyDescriptionList(IntPtr keyType, ref Guid riid, out IntPtr ppv);
        void GetAttributes(int dwAttribFlags, uint sfgaoMask, out uint psfgaoAttribs);
        void GetCount(out uint pdwNumItems);
        void GetItemAt(uint dwIndex, out IShellItem ppsi);
    }

    /// <summary>
    /// With IUnknown-based interfaces, calls are bound by slot position, so removing or reordering
    /// a declared method sends every later call to the wrong slot.
    /// </summary>
    [ComImport, Guid(IID_GUID.IShellLibrary), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellLibrary
    {
        void LoadLibraryFromItem(IShellItem psiLibrary, StorageInstantiationModes grfMode);
        void LoadLibraryFromKnownFolder(ref Guid kfidLibrary, StorageInstantiationModes grfMode);
        void AddFolder(IShellItem psiLocation);
        void RemoveFolder(IShellItem psiLocation);
        /// <summary>
        /// The riid passed must be the IID of IShellItemArray, as ppv is typed as that interface.
        /// </summary>
        void GetFolders(LIBRARYFOLDERFILTER lff, ref Guid riid, out IShellItemArray ppv);
        void ResolveFolder(IShellItem psiFolderToResolve, uint dwTimeout, ref Guid riid, out IShellItem ppv);
    }

    /// <summary>
    /// The shell's library object (CLSID_ShellLibrary); creating it fails where the API is absent.
    /// </summary>
    [ComImport, Guid(IID_GUID.ShellLibraryClass), ClassInterface(ClassInterfaceType.None)]
    public class ShellLibraryClass
    {
    }
}
