using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace BOTEngineWrapper
{
    public enum ActionType
    {
        VerifyDisc = 4,
        FreeSpace = 3,
        Restore = 2,
        Backup = 1,
    }

    // typedef struct _ENTITY_INFO
    public struct BOT4_FindData_Interop
    {
        public UInt32 nFileAttributes;
        public UInt64 nLastWriteTime;
        public UInt64 nFileSize;
        /// <summary>
        /// Holds a full path and may contain non-ASCII characters, so it is marshalled as Unicode
        /// through the delegates.
        /// </summary>
        public String fileName;   //L"C:\\Documents and Settings\\Administrator\\桌面\\Chinese\\Readme_Chinese.pdf"
        public UInt32 nFirstDisc;
        public UInt32 nLastDisc;
        public UInt32 nChildrenFile;
        public Int32 componentNodeType; // DATASTREAMS_COMPONENT_TYPE;
        }


    public struct BootMediaArray_Interop
    {
        public UInt32 arraySize;
        /// <summary>
        /// arraySize gives the valid count; the array is null when arraySize is 0.
        /// </summary>
        public BootMedia_Interop[] bootMediaArray;
    }

    //typedef Void (*BootMediaNotify)(VoidPtr context, const BootMediaNotify_st * notifyData);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void BootMediaNotify(IntPtr context, ref BootMediaNotify_Interop notifyData);

    public enum BootMediaNotifyType_Interop
    {
        BootMediaNotifyCanNotWrite = 2,
        BootMediaNotifyErase = 1,
        BootMediaNotifyEnd = 0,
    }

    public struct BootMediaNotify_Interop
    {
        public BootMediaNotifyType_Interop notifyType;
        public Int32 endResult;
        public Int32 isCancel;
    }

    //typedef Void (*BootMediaProgress)(VoidPtr context, BootMediaProgressInfo_st * progData);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void BootMediaProgress(IntPtr context, ref BootMediaProgressInfo_Interop progData);

    public enum BootMediaProgressType_interop
    {
        BootMediaProgressErase = 1,
        BootMediaProgressWrite = 0,
    }
    public struct BootMediaProgressInfo_Interop
    {
        public Int32 isCancel;
        public Int32 percent;
        public BootMediaProgressType_interop type;
    }


    public enum BootMediaType_Interop
    {
        /// <summary>
        /// Only value 0 is defined; 1 and 2 are reserved, so do not reuse them.
        /// </summary>
        BootMediaOpticalDevice = 0,			/* only this type supported, type IDs 1, 2 are reserved for future compatibility */
    }

    // typedef struct _BOOT_MEDIA
    public struct BootMedia_Interop
    {
        public String mediaVolume;
        public String mediaDesc;
        public BootMediaType_Interop mediaType;
    }

    public struct CreateBootMediaArg_Interop
    {
        public String mediaVolume;
        public string languageDesc;
        public IntPtr notifyContext;
        /// <summary>
        /// Function pointers and contexts are stored as raw IntPtr; the delegates they come from
        /// must outlive the boot media creation.
        /// </summary>
        public IntPtr noitfyFunc;
        public IntPtr progContext;
        public IntPtr progFunc;
    }

    public struct DR_SFR_Index_Info_Interop
    {
        public String indexPath;
        public String newPath;
        public UInt64 backup_time;
        public Boolean is_incremental;
        public Int32 inc_count;
        /// <summary>
        /// Each incremental entry pairs by position with newPathInc; inc_count gives how many
        /// entries both arrays hold.
        /// </summary>
        public String[] indexPathInc;
        public String[] newPathInc;

        public Boolean bRet;
    }


    public enum DefaultProjectID
    {
        InstantRestore = 3,
        FilesAndFolders = 2,
        EntireComputer = 1,
    }

    // typedef struct _DiscErase
    public struct DiscErase_Interop
    {
        public Int32 drvLetter; /**< [out] drive letter where the disc blank needed*/
        /// <summary>
        /// Input field: the callback sets it nonzero to ask the engine to stop erasing.
        /// </summary>
        public Int32 isCancel; /**< [in] cancel erasing by set this to true*/
        public Int32 isChangeDisc;  /**< [in] indicate disc has been changed,default value is false*/
    }

    // typedef struct _DiscSpan
    public struct DiscSpan_Interop
    {
        /// For disc span information          
        public Int32 totalDisc; /**<[out]total disc to finish this backup*/
        public Int32 needDisc;  /**<[out]this backup need disc count*/
        public Int32 drvLetter; /**<[out]drive letter need blank disc or existing disc*/
        public Int32 needBlank; /**<[out]need new disc or existing removable*/
        /// <summary>
        /// Input field: set nonzero in the callback to cancel the span request.
        /// </summary>
        public Int32 isCancel;  /**<[in]indicate user cancel*/
        public UInt64 backupSetTime;    /**< [out] current backupSet's timeStamp*/
        /// <summary>
        /// Size in bytes of free space the next disc must offer.
        /// </summary>
        public UInt64 nextPartSize; /**< [out] next part need disc free space size(uint in byte)*/
        public UInt64 remainingPartSize;    /**<[out]  */
    }

    // typedef struct _DISK_INF
    public struct DiskInf_Interop
    {
        public Int32 nDiskIndex;		// Disk Index
        public Int32 nPartCount;		// Partion count  in this Disk
        /// <summary>
        /// nPartCount gives how many entries this array holds.
        /// </summary>
        public PartInf_Interop[] arrPartInf;		// Partition Information,dynamics distributing memory
        public UInt64 nDiskUsedTotalBytes;		// Total Used bytes in this Disk
        public UInt64 nDiskTotalBytes;		// Total bytes in this Disk
        public Boolean bSelected;			// Is select in UI
        public Int32 nIVRDestIndex;		// only for current project
    }

    // typedef struct _ENTIRE_COMPUTER_INF
    public struct EntireComputerInf_Interop
    {
        public Int32 nDiskCount; // Disk Count
        // Disk Information,dynamics distributing memory
        public DiskInf_Interop[] arrDiskInf;		
        public UInt64 nPCUsedTotalBytes;		// Total Used bytes in this PC
        public UInt64 nPCTotalBytes;		// Total bytes in this PC
        public Boolean bSelected;				// Is select in UI
    }

    // typedef struct _HistoryArray
    public struct HistoryArray_Interop
    {
        public UInt32 arraySize;
        /// <summary>
        /// Elements are boxed values, and arraySize says how many are valid;
        /// ProjectRestoreInfo_Interop says they hold ProjectHistory data.
        /// </summary>
        public ValueType[] historyArray;
    }
    //typedef struct _IRProjectInf
    public struct IRProjectInf_Interop
    {
        public Int32 createStateDaysInterval;
        public Int32 removeStateDaysInterval;
        public Boolean isEnableIR;
        public Boolean isAutoCreateState;
        public Boolean isAutoRemoveState;
    }

    // typedef struct _IrPointInfo
    public struct IrPointInfo_Interop
    {
        public String irStateDesc;
        public UInt32 irStateId;
        public UInt32 irStateType;
    }


    // typedef struct _VolumeArray
    public struct MediaArray_Interop
    {
        public UInt32 arraySize;
        /// <summary>
        /// Elements are boxed values; arraySize says how many are valid.
        /// </summary>
        public ValueType[] mediaDescArray;
    }

    public enum MediaMask_Interop
    {
        /// <summary>
        /// Values are bit flags: the ALL values are ORs of their parts, for example 0x1000000 |
        /// 0x100000 = 0x1100000, and 0x100 | 0x10 = 0x110.
        /// </summary>
        MEDIA_RESTORE_SOURCE_ALL = 0x1100000,
        MEDIA_RESTORE_SOURCE_OPTICAL = 0x1000000,
        MEDIA_RESTORE_SOURCE_HDD = 0x100000,
        MEDIA_RESTORE_DESTINATION = 0x10000,
        MEDIA_BACKUP_DESTINATION_ALL = 0x110,
        MEDIA_BACKUP_DESTINATION_OPTICAL = 0x100,
        MEDIA_BACKUP_DESTINATION_HDD = 0x10,
        MEDIA_BACKUP_SOURCE = 0x1,
    }

    // typedef enum _MEDIA_TYPE
    public enum MediaType_Interop
    {
        /// <summary>
        /// These are plain values, not flags, unlike MediaMask_Interop.
        /// </summary>
        MEDIA_TYPE_NETWORK = 0x5,
        MEDIA_TYPE_REMOVABLE = 0x4,
        MEDIA_TYPE_HDD = 0x3,
        MEDIA_TYPE_HDD_VOLUME = 0x2,
        MEDIA_TYPE_OPTICAL_DRIVER = 0x1,
    }

    // typedef struct _Volume
    public struct Media_Interop
    {
        public String mediaName;
        public UInt32 mediaType;
    }

    // typedef Void (*NotifyFunctionDiscEraseDelegate)(VoidPtr callbackContext, DiscErase_Interop* notifyData);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void NotifyFunctionDiscEraseDelegate(IntPtr callbackContext, ref DiscErase_Interop notifyData);

    // typedef Void (*NotifyFunctionDiscSpanDelegate)(VoidPtr callbackContext, DiscSpan_Interop* notifyData);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void NotifyFunctionDiscSpanDelegate(IntPtr callbackContext, ref DiscSpan_Interop notifyData);

    //typedef Void (*NotifyFunctionTaskEndDelegate)(VoidPtr callbackContext, TaskEnd_Interop* notifyData);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void NotifyFunctionTaskEndDelegate(IntPtr callbackContext, ref TaskEnd_Interop notifyData);

    //typedef Void (*NotifyFunctionTaskExceptionDelegate)(VoidPtr callbackContext, TaskException_Interop* notifyData);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void NotifyFunctionTaskExceptionDelegate(IntPtr callbackContext, ref TaskException_Interop notifyData);

    /// <summary>
    /// Callback notify  parameter's definition.
    /// </summary>
    public enum NotifyType_Interop
    {
        /// <summary>
        /// Value 99 sits outside the numbered notify range 1 to 4 and 20.
        /// </summary>
        NOTIFY_TEST_CASE = 99,
        NOTIFY_MEDIAUPDATE = 20,
        NOTIFY_DISCERASE = 4,
        NOTIFY_DISCSPAN = 3,
        NOTIFY_TASKEXCEPTION = 2,
        NOTIFY_TASKEND = 1,
    }

    // typedef struct _OldestRBackupSetDeleteInof
    public struct OldestRBackupSetDeleteInof_Interop
    {
        /// <summary>
        /// Nonzero means true; these are Int32 to match the native layout, not Boolean.
        /// </summary>
        public Int32 isFinished;
        public Int32 isError;
        public UInt64 currentDeleteSize;
        public UInt64 totalSize;
    }
    //typedef struct _OldestRBackupSetInfo
    public struct OldestRBackupSetInfo_Interop
    {
        public UInt32 backupSetID;  //[in]
        public UInt64 backupSetTimeStamp;  //[in]
        public String destPath;   //[in]
        public String netWorkUserName;   //[in]
        public String netWorkPassword;   //[in]
    }

    /// <summary>
    /// Called when delete one BackupSet in progress or delete finished
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void OnUpdateProgressDelegate(ref OldestRBackupSetDeleteInof_Interop oldestRBackupSetDeleteInfo);

    // typedef struct _PARTITIONINF
    public struct PartInf_Interop
    {
        public Int32 nPartIndex;		// Partition Index
        /// <summary>
        /// Holds the drive letter as a character code in an Int32.
        /// </summary>
        public Int32 chDriveLetter;	// Drive Letter
        public String szDriveLabel;	// Partition Label
        public UInt64 nPartOffset;		// Partition Offset.
        public UInt64 nPartUsedBytes;	// Partition Used bytes
        public UInt64 nPartTotalBytes; // Partition Total bytes.
        public UInt32 fsType;			// [in]File system type : Undefine, NTFS, FAT12 or FAT16 or FAT32, CDFS , MEDIA_TYPE
        public UInt32 dwItemData;		// Select state in UI
        /// <summary>
        /// Refers to the partition before this one, not to this partition itself.
        /// </summary>
        public Boolean bIsLastPart;		// is the previous partition of this partition last partition
        public Boolean bIsHidden;		// Is partition hidden
        public String VolSetGuid;     //just for Volume
        public Boolean bSelected;			// Is select in UI
    }

    public enum ProgStatus_Interop
    {
        PROG_STATUS_ENDED = 3,
        PROG_STATUS_RUNNING = 2,
        PROG_STATUS_PREPARE = 1,
    }

    // typedef struct _ProgressInfo
    public struct ProgressInfo_Interop
    {
        /// 起始位置。
        public String copyFrom; /**< [out] copy from path */
        /// 终止位置。
        public String copyTo;   /**< [out] copy to path */
        /// 当前正在被复制的文件名。
        public String copyingFileName;  /**< [out] copyingFileName file name */
        /// 已经被复制过的文件名。
        public String copyedFileName;   /**< [out] copyFileName file name */
        /// 任务当前处于的状态。
        public UInt32 progressStatus;   /**< [out] progress status */
        /// 进度信息中的已复制文件数。 
        public UInt64 fileCopyed;           /**< [out] file copied */
        /// 进度信息中的未复制文件数。 
        public UInt64 fileRemaining;        /**< [out] file remaining */    
        /// 进度信息中的已复制字节数。 
        public UInt64 bytesCopyed;      /**< [out] bytes copied */
        /// 进度信息中的未复制字节数。 
        public UInt64 bytesRemaining;   /**< [out] bytes remaining */
        /// 耗时。 
        public UInt64 timeSpent;            /**< [out] time spent */
        /// 当前光盘剩余可用时间。 
        public UInt64 curDiscTimeRemaining; /**< [out] time spent on current disc */
        /// 当前速率
        public Double currentRate;      /**< [out] current rate: MB/Min  */
        /// 进度信息中的总进度的类型。 
        public UInt32 progressType; /**< [out] progress type */
        /// [0..100]为系统计算的总进度的百分比，-1为无效值.
        public UInt32 progressPercent;	/**<[out] progress percentage */
        /// is full restore
        public Boolean isFullRestore;	/**<[out] is full restore*/
    }

    public enum ProgressType : uint
    {
        /// <summary>
        /// Values are fixed to match the native enum; insert new ones without renumbering.
        /// </summary>
        eNotReady = 8U,
        eVerifyIncProgress = 7U,
        eVerifyFullProgress = 6U,
        eScan = 5U,
        eFinalizeDisc = 4U,
        eEraseDisc = 3U,
        eInitChangeJournal = 2U,
        eCreateShadowCopy = 1U,
        eNormalProgress = 0U,
    }

    public enum ProjectCtrlAction_Interop
    {
        PROJECT_CTRL_DISC_CALCULATE = 2,
        PROJECT_CTRL_ACTION_RUNNOW = 1,
    }

    // typedef struct _ProjectDesc
    public struct ProjectDesc_Interop
    {
        public String description;
        public Int32 projType;	// project type
        public Boolean isDetailedScheduling;
        public Int32 scheduleType;
        public Int32 schedule_hour;
        public Int32 schedule_minute;
        public Int32 schedule_interval;
        public Int32 schedule_dayof;
        /// <summary>
        /// UInt16 unlike the other Int32 fields; keep the width to match the native layout.
        /// </summary>
        public UInt16 shutdown;
        public Int32 incrementalType;
        public String lastRunTime;
        public String nextRunTime;
        public String destination;
        /// <summary>
        /// Holds a password as a plain managed string, which stays in memory until collected.
        /// </summary>
        public String passwd;
        public Int32 destinationMeidaType;
        public Int32 projTaskType;
        public UInt64 categoryBits;
        public Boolean isCompression;
        public Boolean isExcludeTVRecording;
        public Boolean isSaveExcludeList;
        public Int32 compressionRate;
        public Int32 incrementalTimes;
        public Int32 lastRunErrorCode;
        public Boolean isEncrypt;
        public Boolean isVerify;
        public String netWorkUserName;
        public String netWorkPassword;
        public String computerName;
        public String userName;
        public String[] listFolders;
        public String[] listIncludeFolders;
        public String[] listExlcudeFolders;
        public EntireComputerInf_Interop volsInfo_cs;
        public IRProjectInf_Interop irInf;
    }

    // typedef struct _ProjectFolderInfo
    public struct ProjectFolderInfo_Interop
    {
        /// name.
        public String name; /**< folder/file name*/
    }

    //typedef struct _ProjectHistory
    public struct ProjectHistory_Interop
    {
        public UInt64 runTimeStamp; /**< [out] Os time when the project last run*/
        public Int32 botErrorCode;  /**< [out] BOTErrCode Return values as defined in BOTErrCode.h*/
        /// <summary>
        /// Uses ProjectIncrementalType_Interop values: 0 full, 1 incremental.
        /// </summary>
        public Int32 nIncrenemtal;  /**< [out] the backupset's inc type*/
        public IrPointInfo_Interop irPointInfo; /**< [out] IR point Info*/
    }
    public enum ProjectIncrementalType_Interop
    {
        PROJECT_INCREMETAL = 1,
        PROJECT_FULL = 0,
    }


    // typedef struct _ProjectRestoreData
    public struct ProjectRestoreData_Interop
    {
        public UInt64 rstTimeStamp; /**< [out] Os time when Snap restore */
        public ProjectDesc_Interop prjDesc; /**< [out] current Project description */
        public EntireComputerInf_Interop volsInfo_cs;    /**< [out] entire computer all volumes information*/             
        public ProjectHistory_Interop lastFullVolumeBackup; /**< [out] last snap point is volume base*/
        public HistoryArray_Interop prjHistoryList; /**< [out] prj history list */
    }

    // typedef struct _ProjectRestoreInfo
    public struct ProjectRestoreInfo_Interop
    {
        public ProjectDesc_Interop prjDesc; /**< [out] current Project description */
        public EntireComputerInf_Interop volsInfo; /**< [out] entire computer all volumes information*/
        public ProjectHistory_Interop lastFullVolumeBackup; /**< [out] last snap point is volume base*/
        /// <summary>
        /// historyArray is boxed ProjectHistory data when no more IR points exist.
        /// </summary>
        public HistoryArray_Interop prjHistoryList;    /**< [out] prj history list Struct include historyArray,if there are no more IR points historyArray is Pointer to ProjectHistory data*/
    }

    public enum ProjectScheduleType_Interop
    {
        SCHEDULE_TYPE_ADVANCED = 5,
        SCHEDULE_TYPE_MONTHLY = 4,
        SCHEDULE_TYPE_WEEKLY = 3,
        SCHEDULE_TYPE_DAILY = 2,
        SCHEDULE_TYPE_RUNONCE = 1,
        SCHEDULE_TYPE_NOTYETSET = 0,
    }

    public enum ProjectTaskType_Interop
    {
        PROJECT_TASK_TYPE_PARTITION = 3,
        PROJECT_TASK_TYPE_DISK = 2,
        PROJECT_TASK_TYPE_ENTIRE_COMPUTER = 1,
    }


    /// <summary>
    /// Project type.
    /// 1 Stand for One_Click Backup Entire Computer.
    /// 2 Stand for One_Click Backup Favorite files and folders
    /// 3 Stand for Disaster Recovery
    /// 4 Stand for Backup files or folders
    /// 5 Stand for Instant Restore
    /// </summary>    
    public enum ProjectType_Interop
    {
        PROJECT_TYPE_IR = 5,
        PROJECT_TYPE_FILES = 4,
        PROJECT_TYPE_DR = 3,
        ONE_CLICK_FILES = 2,
        ONE_CLICK_ENTIRECOMPUTER = 1,
    }

    // typedef struct _Projects
    public struct Projects_Interop
    {
        public UInt32 prjCount;
        /// <summary>
        /// prjCount says how many entries of this array are valid.
        /// </summary>
        public UInt32[] projectIdArray;
    }


    // typedef enum _RBACKUPSETOPERATION_CALLBACKTYPE
    public enum RBackupSetOperationCallBackType_Interop
    {
        eDeleteRBackupSet = 1,
    }

    // typedef struct _SourceIndexPathArray
    public struct SourceIndexPathArray_Interop
    {
        public UInt32 arraySize;
        /// <summary>
        /// arraySize must match the number of paths the array holds.
        /// </summary>
        public String[] sourceIndexPathArray;
    }

    // typedef struct _SourcePathArray
    public struct SourcePathArray_Interop
    {
        public UInt32 arraySize;
        public String[] sourcePathArray;
    }

    // typedef struct _TaskCtlCmdData
    public struct TaskCtlCmdData_Interop
    {
        public UInt32 taskCtl;
        public Int32 generalResult;
    }

    public enum TaskCtlCmd_Interop
    {
        TASK_CTL_TERMINATE = 2,
        TASK_CTL_RUN = 1,
    }

    // typedef struct _TaskEnd
    public struct TaskEnd_Interop
    {
        public Int32 endType;
        public Int32 taskErr;
        public UInt64 totalSize;
        public UInt32 totalFiles;
    }

    // typedef struct _TaskException
    public struct TaskException_Interop
    {
        public UInt32 taskId;
        public Int32 exceptionErr;
        /// <summary>
        /// Result the callback returns to the engine in this field.
        /// </summary>
        public Int32 notifyCallbackResult;
    }
}
