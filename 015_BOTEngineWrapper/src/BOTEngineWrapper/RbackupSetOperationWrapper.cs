/*
 * Wraps a native backup-set operation held in mpRBackupSetOperation, forwarding callback
 * registration and cancellation to Module1. Both public calls check the pointer first and return 0
 * without any native call when it is null. Dispose(true) releases the pointer through
 * CleanupNativePointer.
 */
using System;
using System.Runtime.InteropServices;
using BOTEngineWrapper;

namespace BOTEngineWrapper
{
    public unsafe partial class RBackupSetOperationWrapper : IDisposable
    {
        #region Fields
        unsafe RBackupSetOperation* mpRBackupSetOperation;
        #endregion

        #region Methods Of Public

        ////
        // @brief Set CallBack function by use type.
        // @param [in] type CallBack function type.
        // @param [in] callbckFunc CallBack function point
        //
        public int SetCallBackFunc(UInt32 type, System.IntPtr callbckFunc)
        {
            int ret;

            // A null pointer skips the native call and reports 0, so the callback is not
            // registered anywhere in that case.
            if (mpRBackupSetOperation == null)
            {
                ret = (int)0;
            }
            else
            {
                ret = (int)Module1.SetCallBackFucnWrapper(mpRBackupSetOperation, type, callbckFunc.ToPointer());
            }


            return ret;
        }

        ////
        // @brief Cancel delete.
        //
        public int Cancel()
        {
            int ret;

            if (mpRBackupSetOperation == null)
            {
                ret = 0;
            }
            else
            {
                ret = Module1.Cancel(mpRBackupSetOperation);
            }


            return ret;
        }

        #endregion

        #region IDispose members of Public

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean isDisposing)
        {
            // Only the explicit Dispose path releases the native pointer; a call with false does
            // nothing here.
            if (isDisposing)
            {
                // Release unmanaged resources.
                CleanupNativePointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
