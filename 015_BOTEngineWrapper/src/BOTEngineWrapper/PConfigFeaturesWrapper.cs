/*
 * Exposes one query on a native configuration-features object held in mpConfig, passing that
 * pointer to Module1 and returning its boolean result. Dispose(true) calls CleanupNativePointer,
 * which acts only when the pointer is non-null and then clears the field.
 */
using System;
using System.Runtime.InteropServices;


namespace BOTEngineWrapper
{
    public unsafe class PConfigFeaturesWrapper : IDisposable
    {
        #region Function Members of Public

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsIncludePEEnabled()
        {
            bool ret = Module1.IsIncludePEEnabled(mpConfig);
            return ret;
        }
        #endregion
        #region Methods of Private

        unsafe void CleanupNativePointer()
        {
            PConfigFeatures* ptr = mpConfig;
            if (ptr != null)
            {
                Module1.Go(ptr, 1u);
            }

            // Clearing the field after release means a repeated Dispose sees null and skips the
            // native call.
            mpConfig = null;
        }

        #endregion
        #region IDispose members of Public

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean isDisposing)
        {
            if (isDisposing)
            {
                // Free natvie resource.
                CleanupNativePointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion

        #region Fields
        unsafe PConfigFeatures* mpConfig;
        #endregion
    }
}
