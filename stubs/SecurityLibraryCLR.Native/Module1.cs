// Stand-in for the lost native half of the mixed-mode SecurityLibraryCLR (001): the two native
// types its SecurityLibrary points at and Module1.wc, the deleting destructor it releases the
// library with. The native code is not in the tree; these let the managed half build and run.
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native library object. SecurityLibrary holds it by pointer only.
/// </summary>
public struct CSecurityLibrary
{
}

/// <summary>
/// A native list position. SecurityLibrary holds it by pointer only.
/// </summary>
public struct __POSITION
{
}

public static unsafe class Module1
{
    /// <summary>
    /// Deleting destructor: with flag bit 1 set the object's memory (an unmanaged block) is freed.
    /// Returns the pointer, as the native one does.
    /// </summary>
    public static void* wc(CSecurityLibrary* library, uint flags)
    {
        if ((flags & 1u) != 0)
        {
            Marshal.FreeHGlobal((IntPtr)library);
        }
        return library;
    }
}
