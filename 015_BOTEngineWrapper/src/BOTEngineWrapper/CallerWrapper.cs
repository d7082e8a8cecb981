using System;
using System.Runtime.InteropServices;
using BOTEngineWrapper;

namespace BOTEngineWrapper
{
    public unsafe partial class CallerWrapper : IDisposable
    {
        #region Fields

        private Caller* mpCaller;
        #endregion

        #region Methods Of Public

            ////
        // @brief Get task id of the current active task.
        // @retval TRUE get current active task id success.
        //

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetCurrentActiveTask(ref uint retTaskId)
        {
            // The shown body never asks the engine: it always reports task id 1 and returns true.
            retTaskId = 1;
            bool ret = true;


            return ret;
        }
        ////
        // @brief Set notify function.
        // @param [in] notifyType notify type.
        // @param [in] onNotify notify callback function.
        // @param [in] callbackContext user context passed to notify function.
        //
        public void SetNotifyFunction(UInt32 notifyType, IntPtr onNotify, IntPtr callbackContext)
        {
         // The raw pointers go to native code unchanged, so the caller must keep the delegate
         // behind onNotify reachable for as long as the engine may call it, or the garbage
         // collector can free it.
         Module1.SetNotifyFunction(mpCaller, notifyType, onNotify.ToPointer(), callbackContext.ToPointer());
        }

        ////
        // @brief Query all projects.
        // @param [out] projects project list.
        // @param [in] isIgnorePrjsFromOtherUsers only query projects created by current user.
        // @retval E_BOT_BUSY Engine is busy, can not query immediately.
        // @retval OtherValues as defined in BOTErrCode.h
        //
        public int QueryProjects(ref Projects_Interop projects, [MarshalAs(UnmanagedType.U1)] Boolean isIgnorePrjsFromOtherUsers)
         {
          // Passing -1 as the third argument selects the overload's default; the two-argument form
          // only forwards to it.
          return QueryProjects(ref projects,isIgnorePrjsFromOtherUsers,(short)-1);
         }

        ////
        // @brief Query one project.
        // @param [in] prjId project id.
        // @param [out] prjDesc project description.
        // @retval E_BOT_BUSY Engine is busy, can not query immediately.
        // @retval OtherValues as defined in BOTErrCode.h
        //
        public int QueryProject(UInt32 prjId,ref ProjectDesc_Interop prjDesc)
        {
         // Forwards with -1 as the third argument, like QueryProjects.
         return QueryProject(prjId,ref prjDesc,(short)-1);
        }

        /// <summary>
        /// Removes a project and converts any managed exception from the native call into -1, so
        /// callers see one error code either way.
        /// </summary>
        public int RemoveProject(UInt32 prjId)
        {
            int ret = -1;

            try
            {
                ret = Module1.RemoveProject(mpCaller, prjId);
            }
            catch (Exception e)
            {
                // The exception detail is dropped here; only -1 reaches the caller.
                ret = -1;
            }


            return ret;
        }

        ////
        // @brief Control project.
        // @param [in] prjId project id.
        // @param [in] action control action.
        // @retval E_BOT_BUSY Engine is busy, can not operate
        //          immediately.
        // @retval OtherValues as defined in BOTErrCode.h
        public int ControlProject(UInt32 prjId, UInt32 action)
        {
            // The action is passed through unchecked; ProjectCtrlAction_Interop lists the values
            // defined here.
            int ret = Module1.ControlProject(mpCaller, prjId, (uint)action);
            return ret;
        }

        ////
        // @brief Get project history list.
        // @param [in] prjId project id.
        // @param [out] historyList project history list.
        // @retval E_PROJ_NEVER_RUN project dose not runned yet.
        // @retval E_BOT_BUSY Engine is busy, can not query
        //          immediately.
        // @retval OtherValues as defined in BOTErrCode.h
        //
        public int QueryProjectHistory(UInt32 prjId,ref HistoryArray_Interop hitoryList)
        {
            // Forwards with -1 as the third argument, like the other query wrappers.
            return QueryProjectHistory(prjId, ref hitoryList, (short)(-1));
        }

        ////
        // @brief Get current state of the CESR server.
        // @retval SERVERSTATE_NORMAL SERVER RUNNING.
        // @retval SERVERSTATE_PAUSEDING SERVER IN THE PROCESS OF STOPPING.
        // @retval SERVERSTATE_PAUSED SERVER STOPPED.
        // @retval SERVERSTATE_RESUMING SERVER IN THE PROCESS OF STARTING.
        //
        public int GetServerState()
        {
            int ret = Module1.GetServerState(mpCaller);
            return ret;
        }

        //@brief Shutdown computer
        //@param [in] uFlags Shutdown-type flag.
        //                   UFLAG_Poweroff 0
        //                   UFLAG_Reboot 1
        public int ShutdownComputer(UInt32 uFlags)
        {
            // uFlags selects the shutdown kind; per the method header, 0 powers off and 1 reboots.
            int ret = Module1.ShutdownComputer(mpCaller, uFlags);
            return ret;
        }

        //@brief Put computer to Sleep state.
        public int SleepComputer()
        {
            int ret = Module1.SleepComputer(mpCaller);
            return ret;
        }

        //@brief Put computer to Hibernate state.
        public int HibernateComputer()
        {
            int ret = Module1.HibernateComputer(mpCaller);
            return ret;
        }

        //@brief Open an optical driver tray, and wait up to 5 seconds to complete.
        //@param [in] sbyte driveLetter Drive letter.
        public void OpenTray(Int16 driveLetter)
        {
            // The Int16 is narrowed to a char holding the drive letter, so a caller passes the
            // letter's character code.
            Module1.OpenTray(mpCaller, (char)driveLetter);
            return;
        }

        //@brief Close an optical driver tray, and wait up to 5 seconds to complete.
        //@param [in] sbyte driveLetter Drive letter
        public void CloseTray(Int16 driveLetter)
        {
            // Same narrowing of the drive letter as OpenTray.
            Module1.CloseTray(mpCaller, (char)driveLetter);
            return;
        }

        //@brief Determine if a drive is internal hard disk.
        //@param [in] strDriveLetter - Drive Letter.
        //@remarks If the drive letter does not exist or the volume and also this function will return false
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsInternalDisk(String strDriveLetter)
         {
        // The string is copied to unmanaged memory only to read its first character; an empty
        // string still yields its terminating zero there.
        IntPtr ip1 = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(strDriveLetter);
             char * p1 = (Char *)ip1.ToPointer();


        // Only the first character is sent, so "C:\" and "C" are treated alike.
        bool ret = Module1.IsInternalDisk(mpCaller, (Char)(*p1));
             IntPtr ip3 = new System.IntPtr(p1);
             // The buffer must be freed after the native call has read the character, and on every
             // path, or the unmanaged copy leaks.
             System.Runtime.InteropServices.Marshal.FreeHGlobal(ip3);
        return ret;
        }

        //@brief Scan optical media.
        //@param [out] allMedia ref the BootMediaArray values.
        //                       arraySize == 0 && bootMeidaArray == NULL. no any boot media
        //                       arraySize > 0 && != NULL
        //@retval E_BOT_UNSUCCESSFUL  Get boot media info fialue
        public int ScanOpticalMedia(ref BootMediaArray_Interop allMeida)
        {
            // Same result as ScanBootMedia; on return, arraySize 0 pairs with a null array and a
            // positive size with a filled one.
            return ScanBootMedia(ref allMeida);
        }

        ////
        // @brief IR restore.
        // @param [in] pointId restore point id.
        // @retval E_BOT_UNSUCCESSFUL IR state no exist.
        // @retval anyOtherValues as defined in BOTErrCode.h
        //
        public int IrStateRestore(UInt32 pointId)
        {
            int ret = Module1.IrStateRestore(mpCaller, pointId);
            return ret;
        }

        public int IrEnable()
        {
            int ret = Module1.IrEnable(mpCaller);
            return ret;
        }

        public int IrDisable()
        {
            int ret = Module1.IrDisable(mpCaller);
            return ret;
        }
        #endregion

        #region IDispose members of Public

        /// <summary>
        /// Native cleanup runs only when called from Dispose; no finalizer is shown calling this
        /// with false.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean isDisposing)
        {
            if (isDisposing)
            {
                // Release unmanaged resources.
                CleanupNativePointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);

            // Suppresses finalization because the native pointer was already released above.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
