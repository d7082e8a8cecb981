/*
 * Deletes WinINet cookie cache entries whose source URL contains a given substring. It walks the
 * "cookie:" entries with the FindFirst/FindNext URL cache calls, using one unmanaged buffer. Each
 * entry's header is copied into a managed struct to read its URL, and the buffer grows when an
 * entry does not fit. The walk stops at the last entry or on an unexpected error, which is written
 * to Trace, and the buffer is freed afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace ShareAPI
{
    class CookieCleaner
    {
        /// <summary>
        /// Explicit offsets lay out the 80-byte entry header with pointer fields four bytes apart.
        /// Only the header is copied; the strings it points to stay in the unmanaged buffer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 80)]
        private struct INTERNET_CACHE_ENTRY_INFOA
        {
            [FieldOffset(0)]
            public System.UInt32 dwStructSize;
            [FieldOffset(4)]
            public IntPtr lpszSourceUrlName;
            [FieldOffset(8)]
            public IntPtr lpszLocalFileName;
            [FieldOffset(12)]
            public System.UInt32 CacheEntryType;
            [FieldOffset(16)]
            public System.UInt32 dwUseCount;
            [FieldOffset(20)]
            public System.UInt32 dwHitRate;
            [FieldOffset(24)]
            public System.UInt32 dwSizeLow;
            [FieldOffset(28)]
            public System.UInt32 dwSizeHigh;
            [FieldOffset(32)]
            public System.Runtime.InteropServices.ComTypes.FILETIME LastModifiedTime;
            [FieldOffset(40)]
            public System.Runtime.InteropServices.ComTypes.FILETIME ExpireTime;
            [FieldOffset(48)]
            public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
            [FieldOffset(56)]
            public System.Runtime.InteropServices.ComTypes.FILETIME LastSyncTime;
            [FieldOffset(64)]
            public IntPtr lpHeaderInfo;
            [FieldOffset(68)]
            public System.UInt32 dwHeaderInfoSize;
            [FieldOffset(72)]
            public IntPtr lpszFileExtension;
            /// <summary>
            /// dwReserved and dwExemptDelta share offset 76, mirroring the union in the native
            /// structure.
            /// </summary>
            [FieldOffset(76)]
            public System.UInt32 dwReserved;
            [FieldOffset(76)]
            public System.UInt32 dwExemptDelta;
        }

        private const int ERROR_NO_MORE_ITEMS = 259;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>
        /// The ANSI entry points are bound by name, so the pattern is marshalled as LPStr and the
        /// returned URLs are read with PtrToStringAnsi.
        /// </summary>
        [DllImport("wininet",
            SetLastError = true,
            CharSet = CharSet.Auto,
            EntryPoint = "FindFirstUrlCacheEntryA",
            CallingConvention = CallingConvention.StdCall)]
        private extern static IntPtr FindFirstUrlCacheEntry(
            [MarshalAs(UnmanagedType.LPStr)] string lpszUrlSearchPattern,
            IntPtr lpFirstCacheEntryInfo,
            ref int lpdwFirstCacheEntryInfoBufferSize);

        [DllImport(@"wininet",
            SetLastError = true,
            CharSet = CharSet.Auto,
            EntryPoint = "FindNextUrlCacheEntryA",
            CallingConvention = CallingConvention.StdCall)]
        private extern static bool FindNextUrlCacheEntry(
            IntPtr hFind,
            IntPtr lpNextCacheEntryInfo,
            ref int lpdwNextCacheEntryInfoBufferSize);

        [DllImport(@"wininet",
            SetLastError = true,
            CharSet = CharSet.Auto,
            EntryPoint = "DeleteUrlCacheEntryA",
            CallingConvention = CallingConvention.StdCall)]
        private extern static bool DeleteUrlCacheEntry(IntPtr lpszUrlName);

        /// <summary>
        /// The filter is matched with Contains, which is ordinal and case-sensitive, so "google"
        /// will not match an entry spelled with capital letters.
        /// </summary>
        public static void CleanCookie(string strFilter)
        {
            int CacheEntryInfoBufferSizeInitial = 0;
            int CacheEntryInfoBufferSize = 0;
            IntPtr lpCacheEntryInfoBuffer = IntPtr.Zero;
            INTERNET_CACHE_ENTRY_INFOA internetCacheEntry = new INTERNET_CACHE_ENTRY_INFOA();

            IntPtr urlCacheHandle = IntPtr.Zero;
            bool bSucceed = false;

            // This first call passes no buffer; it only learns the size the first entry needs,
            // written into CacheEntryInfoBufferSizeInitial.
            urlCacheHandle = FindFirstUrlCacheEntry("cookie:", IntPtr.Zero, ref CacheEntryInfoBufferSizeInitial);

            if (urlCacheHandle == IntPtr.Zero && CookieCleaner.ERROR_NO_MORE_ITEMS == Marshal.GetLastWin32Error())
            {
                return;
            }

            CacheEntryInfoBufferSize = CacheEntryInfoBufferSizeInitial;
            lpCacheEntryInfoBuffer = Marshal.AllocHGlobal(CacheEntryInfoBufferSize);

            // The second call, with a buffer of that size, starts the real enumeration and fills
            // the buffer with the first entry.
            urlCacheHandle = FindFirstUrlCacheEntry("cookie:", lpCacheEntryInfoBuffer, ref CacheEntryInfoBufferSize);

            do
            {
                // Each pass copies the fixed header out of the buffer; the URL pointer inside it
                // points back into that same buffer.
                internetCacheEntry = (INTERNET_CACHE_ENTRY_INFOA)Marshal.PtrToStructure(lpCacheEntryInfoBuffer, typeof(INTERNET_CACHE_ENTRY_INFOA));

                String strSchemeName = Marshal.PtrToStringAnsi(internetCacheEntry.lpszSourceUrlName);

                if (strSchemeName.Contains(strFilter))
                {
                    DeleteUrlCacheEntry(internetCacheEntry.lpszSourceUrlName);
                }

                // The size is reset on every pass because the API overwrites this variable with
                // the required size when the buffer is too small.
                CacheEntryInfoBufferSize = CacheEntryInfoBufferSizeInitial;

                bSucceed = FindNextUrlCacheEntry(urlCacheHandle, lpCacheEntryInfoBuffer, ref CacheEntryInfoBufferSize);

                if (!bSucceed)
                {
                    int iError = Marshal.GetLastWin32Error();
                    if (CookieCleaner.ERROR_NO_MORE_ITEMS == iError)
                    {
                        break;
                    }
                    else if (CookieCleaner.ERROR_INSUFFICIENT_BUFFER == iError)
                    {
                        // The larger size becomes the new baseline. For example, if the buffer
                        // holds 400 bytes and the next entry needs 600, the buffer grows to 600
                        // and every later call passes 600.
                        CacheEntryInfoBufferSizeInitial = CacheEntryInfoBufferSize;

                        lpCacheEntryInfoBuffer = Marshal.ReAllocHGlobal(lpCacheEntryInfoBuffer, (IntPtr)CacheEntryInfoBufferSizeInitial);

                        // Only one retry is made; a second failure is logged and ends the walk.
                        bSucceed = FindNextUrlCacheEntry(urlCacheHandle, lpCacheEntryInfoBuffer, ref CacheEntryInfoBufferSize);
                        if (!bSucceed)
                        {
                            Trace.WriteLine(String.Format("CookieCleaner: FindNextUrlCacheEntry failed with errcode[{0}]", Marshal.GetLastWin32Error()));
                            break;
                        }
                    }
                    else
                    {
                        Trace.WriteLine(String.Format("CookieCleaner: FindNextUrlCacheEntry failed with errcode[{0}]", iError));
                        break;
                    }
                }
            }
            while (true);

            // Every exit from the loop is a break, so the buffer is freed here however the walk
            // ends.
            Marshal.FreeHGlobal(lpCacheEntryInfoBuffer);
        }
    }
}
