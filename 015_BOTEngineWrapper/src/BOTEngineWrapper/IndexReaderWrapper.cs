using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace BOTEngineWrapper
{
    public unsafe partial class IndexReaderWrapper : IDisposable
    {
        #region Fields

        unsafe IndexReader* mpIndexReader;

        #endregion
        #region Methods Of Public

        ////
        // @brief Open read index.
        // @param [in] SourceIndexPath structure
        // @retval other values                 as defined in BOTErrCode.h
		//
        public int Open(ref SourceIndexPathArray_Interop sourceIndexPathsArray)
        {
            // Forwards with false as the second argument, selecting the default mode of the
            // two-argument overload.
            return Open(ref sourceIndexPathsArray, false);
        }

        ////
        // @brief Open read index.
        // @param [in] indexPath .
        // @retval E_FILE_NOT_EXIST  file doesn't exist.
        // @retval E_PWDERROR        pwd is incorrect.
        // @retval other values                 as defined in BOTErrCode.h
        //
        public int Open(String indexPath)
        {
            // Same default false as the array overload.
            return Open(indexPath, false);
        }

        public unsafe uint GetHistoryNumber()
        {
            uint ret = Module1.GetHistoryNumber(mpIndexReader);
            return ret;
        }

        ////
        // @brief Get total discs in Index.
        // @retval total discs
        //
        public unsafe uint GetTotalDiscs()
        {
            uint ret = Module1.GetTotalDiscs(mpIndexReader);
            return ret;
        }

        public unsafe uint GetCompressRate()
        {
            uint ret = Module1.GetCompressRate(mpIndexReader);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsEncryption()
        {
            bool ret = Module1.IsEncryption(mpIndexReader);
            return ret;
        }

        /// <summary>
        /// Copies the native string into a managed one; the native result must not be null or the
        /// constructor call fails.
        /// </summary>
        public unsafe String GetEncryptionPassword()
        {
            System.String ret = null;

            ret = new System.String(Module1.GetEncryptionPassword(mpIndexReader));
            return ret;
        }


        public unsafe System.String GetDestinationPath()
        {
            System.String ret = null;

            // Same copy as GetEncryptionPassword, with the same requirement of a non-null native
            // string.
            ret = new System.String(Module1.GetDestinationPath(mpIndexReader));
            return ret;
        }
        ////
        // @brief Free resource by structure ENTITY_INFO.
        // @param [in] hFind it's return handle from class DRFileNodeReader function FindFirstNode
        //
        public unsafe void FindNodeClose(IntPtr hFind)
        {
            // hFind must be a handle obtained from FindFirstNode on this reader and closed once.
            Module1.FindNodeClose(mpIndexReader, hFind.ToPointer());
        }
        #endregion
        #region IDispose members of Public

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean isDisposing)
        {
            if (isDisposing)
            {
                CleanupNativePointer();
                // Release unmanaged resources.
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// Deletes the native reader at most once; nulling the field makes repeated Dispose calls
        /// harmless, while later member calls would pass a null pointer to native code.
        /// </summary>
        unsafe void CleanupNativePointer()
        {
            IndexReader* ptr = mpIndexReader;
            if (ptr != null)
            {
                Module1.DeleteObj(ptr, 1u);
            }

            mpIndexReader = null;
        }
    }
}
