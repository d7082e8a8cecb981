using System;
using System.Runtime.InteropServices;

namespace ShareVideo14
{
    /// <summary>
    /// user32 calls used to place the share window under the host's window.
    /// </summary>
    internal static class Win32API
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    }
}
