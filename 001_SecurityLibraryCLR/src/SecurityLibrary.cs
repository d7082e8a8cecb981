/*
 * Wraps a native CSecurityLibrary pointer in a disposable class; Dispose passes it to Module1.wc
 * and clears it.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
namespace SecurityLibraryCLR {
    public class SecurityLibrary : System.IDisposable {
        private unsafe CSecurityLibrary* _SL;
        private unsafe __POSITION* _POS;
        private unsafe void ReleaseNativeLibrary() {
            CSecurityLibrary* library = _SL;
            // The null check plus clearing _SL makes a second Dispose skip the native call.
            if (library != null) {
                Module1.wc(library, 1u);
            }
            _SL = null;
        }
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            // With disposing false, nothing is released.
            if (disposing) {
                ReleaseNativeLibrary();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize((object)this);
        }
    }
}
