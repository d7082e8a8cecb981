/*
 * Connects managed code to a native backup engine and to the C++ runtime it links against. It
 * declares the native entry points for strings, index readers, configuration features, backup-set
 * operations and the Caller object. It then supplies managed helpers that set native structures to
 * their defaults by writing zeros at fixed byte offsets, and that copy data between those
 * structures and the BOTEngineWrapper interop types. Every helper addresses fields by raw offset,
 * so these offsets must change together with the native layouts; a 520-byte buffer holds 260
 * UTF-16 characters. The rest of the class handles module start-up and shutdown: a GC handle at
 * the start of LanguageSupport holds the failure text for the current stage, a reference-counted
 * lock object sits beside the encoded exit tables, and DomainUnload and Cleanup run the appdomain
 * exit callbacks and call th when the nv counter reaches zero.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Set to 1 by the first DomainUnload through Interlocked.Exchange, so any later unload event
    /// gets 1 back and returns early; ResetUninitialized puts it back to 0. FixedAddressValueType
    /// keeps the address of this static fixed for its lifetime, as it does for the fields below.
    /// </summary>
    [FixedAddressValueType]
    internal static int Uninitialized;

    /// <summary>
    /// One of four Progress.State stage markers, with InitializedNative, InitializedVtables and
    /// InitializedPerProcess; each has a Reset method in this class that sets it back to
    /// Uninitialized.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedPerAppDomain;

    [FixedAddressValueType]
    internal static bool IsDefaultDomain;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedNative;

    /// <summary>
    /// While this is 0, DomainUnload returns without doing anything, so the unload path runs only
    /// after start-up has set it; ResetInitialized clears it again.
    /// </summary>
    [FixedAddressValueType]
    internal static int Initialized;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedVtables;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedPerProcess;

    /// <summary>
    /// Capacity of the appdomain exit table in entries; _initatexit_app_domain sets it to 32 to
    /// match the 128-byte block it allocates.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Start of the appdomain exit table, stored in the form _encode_pointer returns, so it must go
    /// through _decode_pointer before it is dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// End of the used part of the same table; _initatexit_app_domain sets it equal to the start,
    /// which marks the table as empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value for the lock object. GetLockHandle turns it back into a GCHandle, and
    /// null means no handle is held.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;

    /// <summary>
    /// Number of InitializeLock or AddLockReference calls not yet matched by ReleaseLockReference
    /// or TerminateLock; when it drops back to 0, uc is called.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount;

    /// <summary>
    /// The DllImport externs use ThisCall for native member functions: the object pointer goes in
    /// p0 and the native side works in storage that the caller owns. StringConstruct builds a
    /// native string at p0 from either a narrow C string or another native string, and
    /// StringDestruct must run on it before that storage is released.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.@string* StringConstruct(std.@string* p0, sbyte* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.@string* StringConstruct(std.@string* p0, std.@string* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringDestruct(std.@string* p0);

    /// <summary>
    /// StringCStr returns the character buffer of a native string; LogicErrorWhat and
    /// RuntimeErrorWhat call it on the string stored 12 bytes into an error object.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* StringCStr(std.@string* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.wstring* WStringConstruct(std.wstring* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WStringDestruct(std.wstring* p0);

    /// <summary>
    /// BaseObjectCopy takes a destination and a source in the ThisCall order, with the destination
    /// first in p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.BaseObject* BaseObjectCopy(std.BaseObject* p0, std.BaseObject* p1);

    /// <summary>
    /// BackupSetOperationConstruct prepares an RBackupSetOperation in caller storage before Run,
    /// Execute or GetOldest act on it. GetOldest fills an _OldestRBackupSetInfo, which
    /// OldestBackupSetInfoConstruct can zero beforehand.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BackupSetOperationRun(RBackupSetOperation* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BackupSetOperationExecute(RBackupSetOperation* p0, uint p1, void* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BackupSetOperationGetOldest(RBackupSetOperation* p0, RBackupSetOperation._OldestRBackupSetInfo* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe RBackupSetOperation* BackupSetOperationConstruct(RBackupSetOperation* p0);

    /// <summary>
    /// The IndexReader externs are declared with MethodImplOptions.Unmanaged and PreserveSig rather
    /// than DllImport, so they bind to native code in this same module and keep the native
    /// signature as it is.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void IndexReaderReleaseSourcePaths(IndexReader* p0, _SourcePathArray* p1);

    /// <summary>
    /// Returns a native _SourcePathArray that belongs to the reader; IndexReaderReleaseSourcePaths,
    /// declared above, takes the same reader and array pointer to give it back.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe _SourcePathArray* IndexReaderGetSourcePaths(IndexReader* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void IndexReaderFindClose(IndexReader* p0, void* p1);

    /// <summary>
    /// U1 marshals the result as a one-byte C++ bool instead of the four-byte Win32 BOOL, so only
    /// the low byte decides the result; the other bool returns and arguments marked U1 in this
    /// class work the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IndexReaderFindNext(IndexReader* p0, void* p1, _BOT4_FindData* p2);

    /// <summary>
    /// FindFirst takes a wide search string and fills the first _BOT4_FindData; the void* it
    /// returns is the same kind of value that FindNext and FindClose take as p1, so one search
    /// keeps that value until FindClose.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* IndexReaderFindFirst(IndexReader* p0, char* p1, _BOT4_FindData* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* IndexReaderGetIndexPath(IndexReader* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* IndexReaderGetSourceRoot(IndexReader* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IndexReaderIsOpened(IndexReader* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint IndexReaderGetFileCount(IndexReader* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint IndexReaderGetFolderCount(IndexReader* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint IndexReaderGetVersion(IndexReader* p0);

    /// <summary>
    /// There are two Open overloads: one takes a _SourceIndexPathArray and the other a single wide
    /// path. In both the flag is passed as one byte.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int IndexReaderOpen(IndexReader* p0, _SourceIndexPathArray* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int IndexReaderOpen(IndexReader* p0, char* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void IndexReaderDestruct(IndexReader* p0);

    /// <summary>
    /// Sets up a reader in caller storage. IndexReaderDeletingDestruct later runs
    /// IndexReaderDestruct on it and frees the memory when its flag asks for that.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe IndexReader* IndexReaderConstruct(IndexReader* p0);

    /// <summary>
    /// ConfigFeaturesGetValue takes three native strings built with StringConstruct and returns a
    /// one-byte bool. The object comes from ConfigFeaturesConstruct with a narrow string and ends
    /// in ConfigFeaturesDestruct, which ConfigFeaturesDeletingDestruct wraps.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ConfigFeaturesGetValue(PConfigFeatures* p0, std.@string* p1, std.@string* p2, std.@string* p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ConfigFeaturesLoad(PConfigFeatures* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConfigFeaturesDestruct(PConfigFeatures* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe PConfigFeatures* ConfigFeaturesConstruct(PConfigFeatures* p0, sbyte* p1);

    /// <summary>
    /// Caller entry points return int status codes that no method in this class interprets. The
    /// Caller object itself comes from CallerConstruct, which takes a one-byte bool flag.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerConnect(Caller* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerDisconnect(Caller* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerStartProject(Caller* p0, uint p1);

    /// <summary>
    /// Fills a _ProjectRestoreData for the project id in p1; ProjectRestoreDataConstruct gives that
    /// structure its zeroed defaults.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetRestoreData(Caller* p0, uint p1, Caller._ProjectRestoreData* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerRestore(Caller* p0, Caller._ProjectRestoreInfo* p1);

    /// <summary>
    /// The char parameters marked U2 are single UTF-16 units passed as two bytes, not strings.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerRestoreProject(Caller* p0, uint p1, Caller._ProjectRestoreInfo* p2, [MarshalAs(UnmanagedType.U2)] char p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CallerSetSourceDrive(Caller* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CallerSetTargetDrive(Caller* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>
    /// These Cdecl helpers take a wide input, a wide output buffer and a uint capacity, and report
    /// success as a one-byte bool.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool PathToVolumeGuid(char* p0, char* p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool VolumeGuidToPath(char* p0, char* p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void NormalizePath(char* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool GetDriveLabel(char* p0, char* p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool CallerIsDriveProtected(Caller* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>
    /// CallerCreateBootMedia takes a _CreateBootMediaArg, whose six int fields
    /// CreateBootMediaArgConstruct zeroes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerCreateBootMedia(Caller* p0, Caller._CreateBootMediaArg* p1);

    /// <summary>
    /// Takes the same _BootMediaArray that CallerGetBootMediaArray fills; BootMediaArrayConstruct
    /// zeroes its two ints before the get call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CallerFreeBootMediaArray(Caller* p0, Caller._BootMediaArray* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetBootMediaArray(Caller* p0, Caller._BootMediaArray* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetIndexInfo(Caller* p0, DR_SFR_Index_Info* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetEntireComputerInfo(Caller* p0, tagEntireComputerInf* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetStatus(Caller* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerRefresh(Caller* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerCancelTask(Caller* p0, uint p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetTaskCount(Caller* p0);

    /// <summary>
    /// History lists come back through a _ProjectHistoryList** out parameter, so the native side
    /// supplies the list. The Page variant adds a second uint, and the At overloads take either a
    /// wide string or a single character.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjectHistory(Caller* p0, uint p1, Caller._ProjectHistoryList** p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjectHistoryPage(Caller* p0, uint p1, uint p2, Caller._ProjectHistoryList** p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjectHistoryAt(Caller* p0, uint p1, Caller._ProjectHistoryList** p2, char* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjectHistoryAt(Caller* p0, uint p1, Caller._ProjectHistoryList** p2, [MarshalAs(UnmanagedType.U2)] char p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerCreateProject(Caller* p0, Caller._ProjectDesc* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerVerify(Caller* p0, Caller._TaskVerify* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerSetProjectState(Caller* p0, uint p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerDeleteProject(Caller* p0, uint p1);

    /// <summary>
    /// Unlike CallerUpdateProject, which takes the project id as a value, CallerAddProject takes a
    /// uint* as its third argument.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerAddProject(Caller* p0, Caller._ProjectDesc* p1, uint* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerUpdateProject(Caller* p0, uint p1, Caller._ProjectDesc* p2);

    /// <summary>
    /// The snapshot overloads take a 64-bit value after the project id and end with either a wide
    /// string or one UTF-16 character.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjectSnapshot(Caller* p0, uint p1, ulong p2, Caller._ProjectDesc* p3, char* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjectSnapshot(Caller* p0, uint p1, ulong p2, Caller._ProjectDesc* p3, [MarshalAs(UnmanagedType.U2)] char p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProject(Caller* p0, uint p1, Caller._ProjectDesc* p2, char* p3);

    /// <summary>
    /// Writes into a wide buffer of the given capacity, fills two int outputs, and reports success
    /// as a one-byte bool.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool CallerGetProjectPath(Caller* p0, uint p1, char* p2, uint p3, int* p4, int* p5);

    /// <summary>
    /// Releases what the native side put into a _ProjectDesc. Strings that managed code placed
    /// there through HGlobal are released separately by FreeProjectDescStrings.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CallerFreeProjectDesc(Caller* p0, Caller._ProjectDesc* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProject(Caller* p0, uint p1, Caller._ProjectDesc* p2, [MarshalAs(UnmanagedType.U2)] char p3);

    /// <summary>
    /// Both overloads return a _Projects block through a double pointer. CopyProjects reads such a
    /// block and then hands it to CallerFreeProjects with the same double pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjects(Caller* p0, Caller._Projects** p1, char* p2, char* p3, char* p4, [MarshalAs(UnmanagedType.U1)] bool p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjects(Caller* p0, Caller._Projects** p1, [MarshalAs(UnmanagedType.U1)] bool p2, [MarshalAs(UnmanagedType.U2)] char p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProjectFolderInfo(Caller* p0, uint p1, ulong p2, Caller._ProjectFolderInfo* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CallerFreeProjects(Caller* p0, Caller._Projects** p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CallerFreeMediaArray(Caller* p0, Caller._MediaArray* p1);

    /// <summary>
    /// CallerGetMediaArray returns its array through a double pointer, while CallerFreeMediaArray
    /// takes the array pointer itself.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetMediaArray(Caller* p0, uint p1, Caller._MediaArray** p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetProgress(Caller* p0, uint p1, Caller._ProgressInfo* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CallerSetCallback(Caller* p0, uint p1, void* p2, void* p3);

    /// <summary>
    /// Sends a _TaskCtlCmdData for the task id in p1; TaskCtlCmdDataConstruct zeroes its two ints.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerControlTask(Caller* p0, uint p1, Caller._TaskCtlCmdData* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetRunningTask(Caller* p0, uint* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CallerGetTaskId(Caller* p0, char* p1, uint* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe Caller* CallerConstruct(Caller* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Win32 GetComputerNameW: p1 holds the buffer size in characters on entry and the number of
    /// characters written on return.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetComputerNameW(char* p0, uint* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void UInt64ToString(ulong* p0, char* p1, int p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* NewArray(uint p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    /// <summary>
    /// These three externs are the native exception entry points: copy construction of
    /// std.exception, raising a C++ exception from an object and its throw info, and the exception
    /// destructor that BadWeakPtrDestruct calls.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ExceptionCopy(std.exception* p0, std.exception* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionDestruct(std.exception* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);

    /// <summary>
    /// Returns the length in UTF-16 units without the terminating null.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint wcslen(char* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    /// <summary>
    /// Sizes for memcpy and memset are in bytes; the construct and assign helpers below use them
    /// for whole buffers, such as 520 bytes for one 260-character path.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memcpy(void* p0, void* p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* p0, int p1, uint p2);

    /// <summary>
    /// Win32 GetEnvironmentVariableW returns the characters written without the null, the required
    /// size including the null when the buffer is too small, or 0 when the variable is not found.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetEnvironmentVariableW(char* p0, char* p1, uint p2);

    /// <summary>
    /// The size is the capacity of the destination in elements, not bytes; CopyPathBuffer passes
    /// 260.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int wcscpy_s(char* p0, uint p1, char* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// ThrowModuleLoadException has two overloads, with and without an inner exception, and
    /// LanguageSupportInitialize uses both. ThrowNestedModuleLoadException takes two exceptions so
    /// that Cleanup can report a second failure together with the first.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0, Exception p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void EnsureDefaultDomain();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

    /// <summary>
    /// InitializeUninitializer passes DomainUnload here as the handler.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(EventHandler p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.locale.facet* FacetDestruct(std.locale.facet* p0);

    /// <summary>
    /// LockitEnter and LockitLeave take a lock kind; _Fac_tidy_m uses kind 0 for both and must
    /// leave the same kind it entered.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LockitEnter(int p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LockitLeave(int p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void abort();

    /// <summary>
    /// The exit-table pointers are stored in encoded form, so a stored value must pass through
    /// _decode_pointer before use. _encoded_null gives the encoded form of null for comparison.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// Forwards to GetEnvironmentVariableW without changes. A result larger than nSize means
    /// lpBuffer was too small and holds nothing useful, and 0 means the variable is absent, so
    /// callers check the result before reading lpBuffer.
    /// </summary>
    internal static unsafe uint GetEnvironmentVariable(char* lpName, char* lpBuffer, uint nSize)
    {
        uint num = GetEnvironmentVariableW(lpName, lpBuffer, nSize);
        return num;
    }

    [SpecialName]
    internal static unsafe std._Container_base_aux* ContainerBaseAuxAssign(std._Container_base_aux* r, std._Container_base_aux* s)
    {
        return r;
    }

    /// <summary>
    /// Copies the counter pointer from r into s. If the copy is non-null, passes that pointer
    /// value, read as an int, to oz. Returns s so that assignments can be chained.
    /// </summary>
    [SpecialName]
    internal static unsafe boost.detail.shared_count* SharedCountAssign(boost.detail.shared_count* s, boost.detail.shared_count* r)
    {
        *(void**)s = *(void**)r;
        if (*(void**)s != null)
        {
            oz(*(int*)s);
        }
        return s;
    }

    /// <summary>
    /// Same shape as SharedCountAssign: it copies the pointer and calls pa with its value when it
    /// is non-null, then returns s.
    /// </summary>
    [SpecialName]
    internal static unsafe boost.detail.weak_count* WeakCountAssign(boost.detail.weak_count* s, boost.detail.weak_count* r)
    {
        *(void**)s = *(void**)r;
        if (*(void**)s != null)
        {
            pa(*(int*)s);
        }
        return s;
    }

    /// <summary>
    /// The cast uses no offset, so it relies on the std.exception part sitting at the start of the
    /// bad_weak_ptr object.
    /// </summary>
    internal static unsafe void BadWeakPtrDestruct(boost.bad_weak_ptr* r)
    {
        ExceptionDestruct((std.exception*)r);
    }

    /// <summary>
    /// The message string of the error object begins 12 bytes into it; RuntimeErrorWhat uses the
    /// same offset, so both error layouts must keep their string there.
    /// </summary>
    internal static unsafe sbyte* LogicErrorWhat(std.logic_error* r)
    {
        sbyte* ptr = StringCStr((std.@string*)((byte*)r + 12));
        return ptr;
    }

    internal static unsafe sbyte* RuntimeErrorWhat(std.runtime_error* r)
    {
        sbyte* ptr = StringCStr((std.@string*)((byte*)r + 12));
        return ptr;
    }

    /// <summary>
    /// Zeroes a four-byte value and the 520-byte buffer after it, 524 bytes in all.
    /// BackupInfConstruct places this part at offset 1596, so it ends at 2120.
    /// </summary>
    internal static unsafe tagBackupInf.tagBOTEncryptType* EncryptTypeConstruct(tagBackupInf.tagBOTEncryptType* r)
    {
        *(int*)r = 0;
        memset((byte*)r + 4, 0, 520u);
        return r;
    }

    /// <summary>
    /// Zeroes three 520-byte buffers at 0, 520 and 1040, the scalars from 1560 to 1578, a 16-byte
    /// block at 1580 and the int at 2120, and builds the encrypt-type part at 1596 through
    /// EncryptTypeConstruct. 1580 + 16 = 1596 shows that the block and the encrypt type sit back to
    /// back.
    /// </summary>
    internal static unsafe tagBackupInf* BackupInfConstruct(tagBackupInf* r)
    {
        byte* p = (byte*)r;
        *(int*)(p + 1560) = 0;
        *(long*)(p + 1568) = 0L;
        *(sbyte*)(p + 1576) = 0;
        *(sbyte*)(p + 1577) = 0;
        *(sbyte*)(p + 1578) = 0;
        EncryptTypeConstruct((tagBackupInf.tagBOTEncryptType*)(p + 1596));
        *(int*)(p + 2120) = 0;
        memset(p, 0, 520u);
        memset(p + 520, 0, 520u);
        memset(p + 1040, 0, 520u);
        memset(p + 1580, 0, 16u);
        return r;
    }

    /// <summary>
    /// Every field starts at zero except the int at 1072, which starts at 1. The buffers are 520
    /// bytes each at 0, 520 and 1090, and the two-byte value at 1040 comes right after the second
    /// buffer.
    /// </summary>
    internal static unsafe tagRestoreInf* RestoreInfConstruct(tagRestoreInf* r)
    {
        byte* p = (byte*)r;
        *(short*)(p + 1040) = 0;
        *(int*)(p + 1044) = 0;
        *(int*)(p + 1048) = 0;
        *(sbyte*)(p + 1052) = 0;
        *(sbyte*)(p + 1053) = 0;
        *(sbyte*)(p + 1054) = 0;
        *(sbyte*)(p + 1055) = 0;
        *(sbyte*)(p + 1056) = 0;
        *(int*)(p + 1060) = 0;
        *(int*)(p + 1064) = 0;
        *(int*)(p + 1068) = 0;
        *(int*)(p + 1072) = 1;
        *(sbyte*)(p + 1088) = 0;
        memset(p, 0, 520u);
        memset(p + 520, 0, 520u);
        memset(p + 1090, 0, 520u);
        return r;
    }

    /// <summary>
    /// Lays out one partition record in the form CopyEntireComputerInf reads: index at 0, drive
    /// letter at 4, label buffer at 6, offset, used and total sizes at 528, 536 and 544, file
    /// system type and item data at 552 and 556, two flags at 560 and 561, the volume-set GUID
    /// buffer at 562 and the selected flag at 1082 (562 + 520 = 1082).
    /// </summary>
    internal static unsafe tagPartInf* PartInfConstruct(tagPartInf* r)
    {
        byte* p = (byte*)r;
        *(int*)p = 0;
        *(short*)(p + 4) = 0;
        *(long*)(p + 528) = 0L;
        *(long*)(p + 536) = 0L;
        *(long*)(p + 544) = 0L;
        *(int*)(p + 552) = 0;
        *(int*)(p + 556) = 0;
        *(sbyte*)(p + 560) = 0;
        *(sbyte*)(p + 561) = 0;
        *(sbyte*)(p + 1082) = 0;
        *(int*)(p + 1084) = 0;
        memset(p + 6, 0, 520u);
        memset(p + 562, 0, 520u);
        return r;
    }

    /// <summary>
    /// Empties the two path buffers at 0 and 520 by clearing only their first UTF-16 unit. It
    /// zeroes the two incremental tables at 1056 and 9376, each 8320 bytes, which is 16 slots of
    /// 520 bytes. The final flag at 17696 = 9376 + 8320 sits right after the second table.
    /// </summary>
    internal static unsafe DR_SFR_Index_Info* IndexInfoConstruct(DR_SFR_Index_Info* r)
    {
        byte* p = (byte*)r;
        *(long*)(p + 1040) = 0L;
        *(sbyte*)(p + 1048) = 0;
        *(int*)(p + 1052) = 0;
        *(sbyte*)(p + 17696) = 0;
        *(short*)p = 0;
        *(short*)(p + 520) = 0;
        memset(p + 1056, 0, 8320u);
        memset(p + 9376, 0, 8320u);
        return r;
    }

    internal static unsafe Caller._TaskCtlCmdData* TaskCtlCmdDataConstruct(Caller._TaskCtlCmdData* r)
    {
        byte* p = (byte*)r;
        *(int*)p = 0;
        *(int*)(p + 4) = 0;
        return r;
    }

    /// <summary>
    /// Four 520-byte text buffers fill bytes 0 to 2080. They are followed by an int at 2080, six
    /// 64-bit counters from 2088 to 2128, a double at 2136, two ints and a one-byte flag at 2152;
    /// all start at zero.
    /// </summary>
    internal static unsafe Caller._ProgressInfo* ProgressInfoConstruct(Caller._ProgressInfo* r)
    {
        byte* p = (byte*)r;
        *(int*)(p + 2080) = 0;
        *(long*)(p + 2088) = 0L;
        *(long*)(p + 2096) = 0L;
        *(long*)(p + 2104) = 0L;
        *(long*)(p + 2112) = 0L;
        *(long*)(p + 2120) = 0L;
        *(long*)(p + 2128) = 0L;
        *(double*)(p + 2136) = 0.0;
        *(int*)(p + 2144) = 0;
        *(int*)(p + 2148) = 0;
        *(sbyte*)(p + 2152) = 0;
        memset(p, 0, 520u);
        memset(p + 520, 0, 520u);
        memset(p + 1040, 0, 520u);
        memset(p + 1560, 0, 520u);
        return r;
    }

    /// <summary>
    /// Empties the string at 0 by zeroing its first character and clears the two ints at 256 and
    /// 260; the bytes in between are left as they are.
    /// </summary>
    internal static unsafe Caller._IrPointInfo* IrPointInfoConstruct(Caller._IrPointInfo* r)
    {
        byte* p = (byte*)r;
        *(int*)(p + 256) = 0;
        *(int*)(p + 260) = 0;
        *(short*)p = 0;
        return r;
    }

    /// <summary>
    /// The fields at 12, 13 and 15 are unaligned, so this layout is byte-packed and the embedded
    /// _IrPointInfo starts at the odd offset 15; these offsets have to match the native packing
    /// exactly.
    /// </summary>
    internal static unsafe Caller._ProjectHistory* ProjectHistoryConstruct(Caller._ProjectHistory* r)
    {
        byte* p = (byte*)r;
        *(long*)p = 0L;
        *(int*)(p + 8) = 0;
        *(sbyte*)(p + 12) = 0;
        *(short*)(p + 13) = 0;
        IrPointInfoConstruct((Caller._IrPointInfo*)(p + 15));
        return r;
    }

    /// <summary>
    /// Zeroes the header scalars, then the shorts at 60, 192 and 324, each of which comes right
    /// before a 128-byte pointer table at 64, 196 and 328. It builds the history at 456, passes the
    /// area at 736 to qd, and clears the four slots from 740844 to 740856. Zeroing these slots lets
    /// FreeProjectDescStrings tell unset slots from filled ones.
    /// </summary>
    internal static unsafe Caller._ProjectDesc* ProjectDescConstruct(Caller._ProjectDesc* r)
    {
        byte* p = (byte*)r;
        *(short*)p = 0;
        *(short*)(p + 2) = 0;
        *(sbyte*)(p + 4) = 0;
        *(sbyte*)(p + 5) = 0;
        *(sbyte*)(p + 6) = 0;
        *(int*)(p + 8) = 0;
        *(int*)(p + 12) = 0;
        *(int*)(p + 16) = 0;
        *(int*)(p + 20) = 0;
        *(short*)(p + 24) = 0;
        *(short*)(p + 26) = 0;
        *(int*)(p + 28) = 0;
        *(int*)(p + 32) = 0;
        *(int*)(p + 36) = 0;
        *(short*)(p + 40) = 0;
        *(int*)(p + 44) = 0;
        *(int*)(p + 48) = 0;
        *(int*)(p + 52) = 0;
        *(int*)(p + 56) = 0;
        *(short*)(p + 60) = 0;
        *(short*)(p + 192) = 0;
        *(short*)(p + 324) = 0;
        ProjectHistoryConstruct((Caller._ProjectHistory*)(p + 456));
        qd((tagEntireComputerInf*)(p + 736));
        *(int*)(p + 740844) = 0;
        *(int*)(p + 740848) = 0;
        *(int*)(p + 740852) = 0;
        *(int*)(p + 740856) = 0;
        memset(p + 64, 0, 128u);
        memset(p + 196, 0, 128u);
        memset(p + 328, 0, 128u);
        return r;
    }

    internal static unsafe Caller._ProjectFolderInfo* ProjectFolderInfoConstruct(Caller._ProjectFolderInfo* r)
    {
        *(short*)r = 0;
        return r;
    }

    internal static unsafe Caller._ProjectRestoreInfo* ProjectRestoreInfoConstruct(Caller._ProjectRestoreInfo* r)
    {
        byte* p = (byte*)r;
        *(int*)p = 0;
        *(int*)(p + 4) = 0;
        *(int*)(p + 8) = 0;
        *(int*)(p + 12) = 0;
        return r;
    }

    /// <summary>
    /// Passes the area at 16 to qd, as ProjectDescConstruct does at 736. The two ints that follow
    /// sit at 740112 and 740116, 740096 bytes past that start.
    /// </summary>
    internal static unsafe Caller._ProjectRestoreData* ProjectRestoreDataConstruct(Caller._ProjectRestoreData* r)
    {
        byte* p = (byte*)r;
        *(long*)p = 0L;
        *(int*)(p + 8) = 0;
        qd((tagEntireComputerInf*)(p + 16));
        *(int*)(p + 740112) = 0;
        *(int*)(p + 740116) = 0;
        return r;
    }

    internal static unsafe Caller._BootMediaArray* BootMediaArrayConstruct(Caller._BootMediaArray* r)
    {
        byte* p = (byte*)r;
        *(int*)p = 0;
        *(int*)(p + 4) = 0;
        return r;
    }

    internal static unsafe Caller._CreateBootMediaArg* CreateBootMediaArgConstruct(Caller._CreateBootMediaArg* r)
    {
        byte* p = (byte*)r;
        *(int*)p = 0;
        *(int*)(p + 4) = 0;
        *(int*)(p + 8) = 0;
        *(int*)(p + 12) = 0;
        *(int*)(p + 16) = 0;
        *(int*)(p + 20) = 0;
        return r;
    }

    /// <summary>
    /// The 64-bit field sits at 8, not 4, to keep its alignment, so bytes 4 to 7 stay as they were
    /// while the ints at 0, 16, 20 and 24 are zeroed.
    /// </summary>
    internal static unsafe RBackupSetOperation._OldestRBackupSetInfo* OldestBackupSetInfoConstruct(RBackupSetOperation._OldestRBackupSetInfo* r)
    {
        byte* p = (byte*)r;
        *(int*)p = 0;
        *(long*)(p + 8) = 0L;
        *(int*)(p + 16) = 0;
        *(int*)(p + 20) = 0;
        *(int*)(p + 24) = 0;
        return r;
    }

    internal static unsafe BOTLog* BOTLogCopyConstruct(BOTLog* r, BOTLog* s)
    {
        BOTLog* result = r;
        return result;
    }

    internal static unsafe void* BOTLogDeletingDestruct(BOTLog* r, uint s)
    {
        qw(r);
        if ((s & 1u) != 0)
        {
            delete(r);
        }
        void* result = (void*)r;
        return result;
    }

    [SpecialName]
    internal static unsafe FileAdditionalInfo* FileAdditionalInfoAssign(FileAdditionalInfo* r, FileAdditionalInfo* rhs)
    {
        if (r != rhs)
        {
            byte* dst = (byte*)r;
            byte* src = (byte*)rhs;
            *(int*)dst = *(int*)src;
            *(int*)(dst + 4) = *(int*)(src + 4);
            *(int*)(dst + 8) = *(int*)(src + 8);
            *(int*)(dst + 12) = *(int*)(src + 12);
            *(dst + 16) = *(src + 16);
            *(dst + 17) = *(src + 17);
            *(int*)(dst + 212) = *(int*)(src + 212);
            memcpy(dst + 18, src + 18, 128u);
            memcpy(dst + 146, src + 146, 64u);
        }
        return r;
    }

    /// <summary>
    /// Frees the strings that managed code placed in a _ProjectDesc: the single slots at 28, 32, 36
    /// and 740844 to 740856, and three tables of 32 slots at 64, 196 and 328. A slot holding 0 is
    /// skipped, so the structure must start zeroed. Every other slot goes to Marshal.FreeHGlobal,
    /// so it must hold HGlobal memory. The slots keep their values afterward, so this must run only
    /// once per filled structure.
    /// </summary>
    internal static unsafe void FreeProjectDescStrings(Caller._ProjectDesc* prjData)
    {
        if (*(int*)((byte*)prjData + 32L) != 0)
        {
            IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 32L));
            Marshal.FreeHGlobal(lpCoTaskMem);
        }
        if (*(int*)((byte*)prjData + 28L) != 0)
        {
            IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 28L));
            Marshal.FreeHGlobal(lpCoTaskMem);
        }
        if (*(int*)((byte*)prjData + 36L) != 0)
        {
            IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 36L));
            Marshal.FreeHGlobal(lpCoTaskMem);
        }
        if (*(int*)((byte*)prjData + 740844L) != 0)
        {
            IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 740844L));
            Marshal.FreeHGlobal(lpCoTaskMem);
        }
        if (*(int*)((byte*)prjData + 740848L) != 0)
        {
            IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 740848L));
            Marshal.FreeHGlobal(lpCoTaskMem);
        }
        if (*(int*)((byte*)prjData + 740852L) != 0)
        {
            IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 740852L));
            Marshal.FreeHGlobal(lpCoTaskMem);
        }
        if (*(int*)((byte*)prjData + 740856L) != 0)
        {
            IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 740856L));
            Marshal.FreeHGlobal(lpCoTaskMem);
        }
        // Slot i of the table at 64 is read at 64 + i × 4; for i = 31 that is 188, the last word
        // before the short at 192. Each slot is read as a 32-bit int.
        for (uint num = 0u; num < 32; num++)
        {
            if (0 != *(int*)((byte*)prjData + 64 + num * 4))
            {
                IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 64 + num * 4));
                Marshal.FreeHGlobal(lpCoTaskMem);
            }
        }
        for (uint num = 0u; num < 32; num++)
        {
            if (0 != *(int*)((byte*)prjData + 196 + num * 4))
            {
                IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 196 + num * 4));
                Marshal.FreeHGlobal(lpCoTaskMem);
            }
        }
        for (uint num = 0u; num < 32; num++)
        {
            if (0 != *(int*)((byte*)prjData + 328 + num * 4))
            {
                IntPtr lpCoTaskMem = new IntPtr(*(int*)((byte*)prjData + 328 + num * 4));
                Marshal.FreeHGlobal(lpCoTaskMem);
            }
        }
    }

    /// <summary>
    /// Copies the project id list out of the native _Projects block into the interop struct, then
    /// returns the block through CallerFreeProjects, so the caller must not read *ptrToProjectsRaw
    /// afterward. Returns -1 when either pointer is null and 0 otherwise.
    /// </summary>
    internal static unsafe int CopyProjects(ref BOTEngineWrapper.Projects_Interop projects, Caller._Projects** ptrToProjectsRaw, Caller* caller)
    {
        if (ptrToProjectsRaw == null || *ptrToProjectsRaw == null)
        {
            return -1;
        }
        byte* projectsRaw = (byte*)*ptrToProjectsRaw;
        int num = 0;
        // The block begins with a 32-bit count followed by that many 32-bit ids. For a count of 3
        // the ids are read from offsets 4, 8 and 12, and a count of 0 gives an empty array.
        int count = *(int*)projectsRaw;
        uint[] projectIdArray = new uint[count];
        for (int i = 0; i < count; i++)
        {
            projectIdArray[i] = (uint)(*(int*)(projectsRaw + 4 + i * 4));
        }
        projects.projectIdArray = projectIdArray;
        projects.prjCount = (uint)count;
        CallerFreeProjects(caller, ptrToProjectsRaw);
        return num;
    }

    /// <summary>
    /// Builds managed arrays sized from the native counts and copies each disk and partition into
    /// them. The two strings per partition are read up to their null terminator, so the native
    /// buffers must be terminated.
    /// </summary>
    internal static unsafe void CopyEntireComputerInf(tagEntireComputerInf* volsInfo, ref BOTEngineWrapper.EntireComputerInf_Interop volsInfo_cs)
    {
        byte* info = (byte*)volsInfo;
        volsInfo_cs.nDiskCount = *(int*)info;
        // The computer totals follow 26 disk records: 8 + 26 × 28320 = 736328 holds the used
        // total, 736336 the capacity and 736344 the selected flag.
        volsInfo_cs.nPCUsedTotalBytes = (ulong)(*(long*)(info + 736328));
        volsInfo_cs.nPCTotalBytes = (ulong)(*(long*)(info + 736336));
        volsInfo_cs.bSelected = *(info + 736344) != 0;
        volsInfo_cs.arrDiskInf = new BOTEngineWrapper.DiskInf_Interop[*(int*)info];
        for (int i = 0; i < *(int*)info; i++)
        {
            // Disk i starts at 8 + i × 28320, so disk 2 starts at 56648. Within a disk, 8 + 26 ×
            // 1088 = 28296 is where the disk totals begin, so the disk and partition counts must
            // stay at 26 or below for every read to land inside its own record.
            byte* disk = info + 8 + i * 28320;
            volsInfo_cs.arrDiskInf[i].nDiskIndex = *(int*)disk;
            volsInfo_cs.arrDiskInf[i].nPartCount = *(int*)(disk + 4);
            volsInfo_cs.arrDiskInf[i].nDiskUsedTotalBytes = (ulong)(*(long*)(disk + 28296));
            volsInfo_cs.arrDiskInf[i].nDiskTotalBytes = (ulong)(*(long*)(disk + 28304));
            volsInfo_cs.arrDiskInf[i].bSelected = *(disk + 28312) != 0;
            volsInfo_cs.arrDiskInf[i].nIVRDestIndex = *(int*)(disk + 28316);
            volsInfo_cs.arrDiskInf[i].arrPartInf = new BOTEngineWrapper.PartInf_Interop[*(int*)(disk + 4)];
            for (int j = 0; j < *(int*)(disk + 4); j++)
            {
                // Partition j of a disk starts at disk + 8 + j × 1088, and its field offsets match
                // the ones PartInfConstruct sets.
                byte* part = disk + 8 + j * 1088;
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].nPartIndex = *(int*)part;
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].chDriveLetter = (char)(*(ushort*)(part + 4));
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].nPartOffset = (ulong)(*(long*)(part + 528));
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].nPartUsedBytes = (ulong)(*(long*)(part + 536));
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].nPartTotalBytes = (ulong)(*(long*)(part + 544));
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].fsType = (uint)(*(int*)(part + 552));
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].dwItemData = (uint)(*(int*)(part + 556));
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].bIsLastPart = *(part + 560) != 0;
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].bIsHidden = *(part + 561) != 0;
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].VolSetGuid = new string((char*)(part + 562));
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].bSelected = *(part + 1082) != 0;
                volsInfo_cs.arrDiskInf[i].arrPartInf[j].szDriveLabel = new string((char*)(part + 6));
            }
        }
    }

    /// <summary>
    /// Writes the interop values into the native index info. Each path is copied to unmanaged
    /// UTF-16 with StringToHGlobalUni, copied into its 260-character slot by CopyPathBuffer and
    /// freed right away, so the native structure holds copies and owns no HGlobal memory.
    /// </summary>
    internal static unsafe void IndexInfoToNative(DR_SFR_Index_Info* index_info, ref BOTEngineWrapper.DR_SFR_Index_Info_Interop index_info_cs)
    {
        byte* info = (byte*)index_info;
        IntPtr intPtr = Marshal.StringToHGlobalUni(index_info_cs.indexPath);
        char* ptr = (char*)intPtr.ToPointer();
        CopyPathBuffer((_tcsbuf*)info, ptr);
        IntPtr intPtr2 = new IntPtr((void*)ptr);
        Marshal.FreeHGlobal(intPtr2);
        *(long*)(info + 1040) = (long)index_info_cs.backup_time;
        IntPtr intPtr3 = Marshal.StringToHGlobalUni(index_info_cs.newPath);
        char* ptr2 = (char*)intPtr3.ToPointer();
        CopyPathBuffer((_tcsbuf*)(info + 520), ptr2);
        IntPtr intPtr4 = new IntPtr((void*)ptr2);
        Marshal.FreeHGlobal(intPtr4);
        *(bool*)(info + 1048) = index_info_cs.is_incremental;
        *(int*)(info + 1052) = index_info_cs.inc_count;
        // inc_count is stored first and the loop reads the stored value. Slot i of the incremental
        // index paths is at 1056 + i × 520 and of the new paths at 9376 + i × 520; slot 15 ends at
        // 9376, so inc_count must be at most 16, and both managed arrays need at least inc_count
        // entries.
        for (int i = 0; i < *(int*)(info + 1052); i++)
        {
            IntPtr intPtr5 = Marshal.StringToHGlobalUni(index_info_cs.indexPathInc[i]);
            char* ptr3 = (char*)intPtr5.ToPointer();
            CopyPathBuffer((_tcsbuf*)(info + 1056 + i * 520), ptr3);
            IntPtr intPtr6 = new IntPtr((void*)ptr3);
            Marshal.FreeHGlobal(intPtr6);
            IntPtr intPtr7 = Marshal.StringToHGlobalUni(index_info_cs.newPathInc[i]);
            char* ptr4 = (char*)intPtr7.ToPointer();
            CopyPathBuffer((_tcsbuf*)(info + 9376 + i * 520), ptr4);
            IntPtr intPtr8 = new IntPtr((void*)ptr4);
            Marshal.FreeHGlobal(intPtr8);
        }
        *(bool*)(info + 17696) = index_info_cs.bRet;
    }

    /// <summary>
    /// Reverses IndexInfoToNative. Every path is read up to its first null, and the indexPathInc
    /// and newPathInc arrays must already exist with at least inc_count entries, because this
    /// method fills them without allocating them.
    /// </summary>
    internal static unsafe void IndexInfoFromNative(DR_SFR_Index_Info* index_info, ref BOTEngineWrapper.DR_SFR_Index_Info_Interop index_info_cs)
    {
        byte* info = (byte*)index_info;
        index_info_cs.indexPath = new string((char*)info);
        index_info_cs.backup_time = (ulong)(*(long*)(info + 1040));
        index_info_cs.newPath = new string((char*)(info + 520));
        index_info_cs.is_incremental = *(info + 1048) != 0;
        index_info_cs.inc_count = *(int*)(info + 1052);
        for (int i = 0; i < index_info_cs.inc_count; i++)
        {
            index_info_cs.indexPathInc[i] = new string((char*)(info + 1056 + i * 520));
            index_info_cs.newPathInc[i] = new string((char*)(info + 9376 + i * 520));
        }
        index_info_cs.bRet = *(info + 17696) != 0;
    }

    /// <summary>
    /// Same pattern as BOTLogDeletingDestruct: the destructor always runs, and delete runs only
    /// when bit 0 of s is set.
    /// </summary>
    internal static unsafe void* ConfigFeaturesDeletingDestruct(PConfigFeatures* r, uint s)
    {
        ConfigFeaturesDestruct(r);
        if ((s & 1u) != 0)
        {
            delete(r);
        }
        void* result = (void*)r;
        return result;
    }

    /// <summary>
    /// Runs IndexReaderDestruct, then frees the reader with delete only when bit 0 of s is set, and
    /// returns r either way.
    /// </summary>
    internal static unsafe void* IndexReaderDeletingDestruct(IndexReader* r, uint s)
    {
        IndexReaderDestruct(r);
        if ((s & 1u) != 0)
        {
            delete(r);
        }
        void* result = (void*)r;
        return result;
    }

    internal static unsafe void RefCountPtrDestruct(boost.exception_detail.refcount_ptr* r)
    {
        rn(r);
    }

    /// <summary>
    /// Copies at most 260 UTF-16 units including the terminator, which fills one 520-byte _tcsbuf
    /// slot. It returns the wcscpy_s result, 0 on success, and IndexInfoToNative does not look at
    /// it.
    /// </summary>
    internal static unsafe int CopyPathBuffer(_tcsbuf* _Dest, char* _Source)
    {
        int num = wcscpy_s((char*)_Dest, 260u, _Source);
        return num;
    }

    /// <summary>
    /// Copies the pointer from x into r, then calls ro on r and returns r.
    /// </summary>
    [SpecialName]
    internal static unsafe boost.exception_detail.refcount_ptr* RefCountPtrAssign(boost.exception_detail.refcount_ptr* r, boost.exception_detail.refcount_ptr* x)
    {
        *(void**)r = *(void**)x;
        ro(r);
        return r;
    }

    /// <summary>
    /// In __native_dllmain_reason, uint.MaxValue means no DllMain call is in progress; any other
    /// value is the reason code of the current call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        return __native_dllmain_reason != uint.MaxValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach()
    {
        // Reason 1 is the Win32 DLL_PROCESS_ATTACH notification.
        return __native_dllmain_reason == 1u;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach()
    {
        // Reason 0 is the Win32 DLL_PROCESS_DETACH notification.
        return __native_dllmain_reason == 0u;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// Returns true outside DllMain, or when __native_vcclrit_reason is set. Inside DllMain it is
    /// false only for process attach and detach, so thread attach (2) and thread detach (3) still
    /// return true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        if (!IsInDllMain())
        {
            return true;
        }
        if (IsInVcclrit())
        {
            return true;
        }
        return !IsInProcessAttach() && !IsInProcessDetach();
    }

    internal static unsafe int DoNothing(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Has two separate triggers. The first needs sm() with ns clear. The second needs sn() with nu
    /// clear and native start-up still __uninitialized, so once native start-up has moved on, only
    /// the first trigger can return true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        if (sm() && !ns)
        {
            return true;
        }
        if (sn() && !nu && __native_startup_state == __enative_startup_state.__uninitialized)
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        return nt;
    }

    internal static void ResetInitialized()
    {
        Initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        Uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        IsDefaultDomain = false;
    }

    internal static void ResetInitializedVtables()
    {
        InitializedVtables = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetInitializedNative()
    {
        InitializedNative = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetInitializedPerProcess()
    {
        InitializedPerProcess = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetInitializedPerAppDomain()
    {
        InitializedPerAppDomain = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    /// <summary>
    /// Each start-up step first stores its own failure text in the GC root at the start of ls. If a
    /// later call throws, LanguageSupportInitialize reports the text of the step that was running.
    /// </summary>
    internal static unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* ls)
    {
        GcRootAssign((GcRootString*)ls, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        sq();
    }

    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* ls)
    {
        GcRootAssign((GcRootString*)ls, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }

    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callbacks. Only when od is set does it also run _cexit and put native start-up
    /// back to __uninitialized, the state that the second condition of NeedsInitialization checks.
    /// ns, od and nu all end false, and the result is always 0.
    /// </summary>
    internal static unsafe int UninitializeDefaultDomain(void* cookie)
    {
        _exit_callback();
        ns = false;
        if (od)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            od = false;
        }
        nu = false;
        return 0;
    }

    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        // Returns at once if start-up never set Initialized. Interlocked.Exchange lets only the
        // first unload through: it stores 1 and returns the old value, so any later event gets 1
        // and leaves.
        if (Initialized == 0 || Interlocked.Exchange(ref Uninitialized, 1) != 0)
        {
            return;
        }
        // nv is decremented before the appdomain callbacks run, and th runs only for the call that
        // brings nv to 0. With two loaded domains, the first unload takes nv from 2 to 1 and skips
        // th, and the second takes it to 0 and calls it.
        bool flag = Interlocked.Decrement(ref nv) == 0;
        _app_exit_callback();
        if (flag)
        {
            th();
        }
    }

    /// <summary>
    /// The undo path for a failed start-up. It decrements nv and runs the appdomain exit callbacks
    /// as DomainUnload does. If that throws, the new failure is reported together with
    /// innerException, the original start-up error; the second catch also handles thrown objects
    /// that are not Exceptions.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(CrtImplementationDetails.LanguageSupport* ls, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref nv) == 0;
            UninitializeAppDomain();
            if (flag)
            {
                th();
            }
        }
        catch (Exception ex)
        {
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void LanguageSupportInitialize(CrtImplementationDetails.LanguageSupport* ls)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            GcRootAssign((GcRootString*)ls, "The C++ module failed to load.\n");
            // The empty try with the work in its finally puts the increment of nv and the setting
            // of flag in a constrained region that a thread abort cannot split. flag is therefore
            // true exactly when nv was incremented, and Cleanup only undoes a count that was
            // really taken.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref nv);
                flag = true;
            }
            te(ls);
        }
        catch (Exception innerException)
        {
            if (flag)
            {
                Cleanup(ls, innerException);
            }
            // The message passed on is whatever the last GcRootAssign stored, so it names the
            // stage that failed.
            ThrowModuleLoadException(GcRootValue((GcRootString*)ls), innerException);
        }
        catch
        {
            if (flag)
            {
                Cleanup(ls, null);
            }
            ThrowModuleLoadException(GcRootValue((GcRootString*)ls), null);
        }
    }

    internal static unsafe CrtImplementationDetails.LanguageSupport* LanguageSupportConstruct(CrtImplementationDetails.LanguageSupport* ls)
    {
        GcRootConstruct((GcRootString*)ls);
        return ls;
    }

    internal static unsafe void LanguageSupportDestruct(CrtImplementationDetails.LanguageSupport* ls)
    {
        GcRootDestruct((GcRootString*)ls);
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its raw value in the first pointer
    /// slot of r. GcRootAssign and GcRootValue reuse that handle, and GcRootDestruct frees it and
    /// sets the slot to null.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcRootString* GcRootConstruct(GcRootString* r)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(void**)r = handle.ToPointer();
        return r;
    }

    [DebuggerStepThrough]
    internal static unsafe void GcRootDestruct(GcRootString* r)
    {
        IntPtr value = new IntPtr(*(void**)r);
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(void**)r = null;
    }

    /// <summary>
    /// Changes the target of the existing handle instead of allocating a new one, and the handle
    /// keeps the string reachable until the next assignment or until GcRootDestruct.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcRootString* GcRootAssign(GcRootString* r, string s)
    {
        IntPtr value = new IntPtr(*(void**)r);
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Target = s;
        return r;
    }

    internal static unsafe string GcRootValue(GcRootString* r)
    {
        IntPtr value = new IntPtr(*(void**)r);
        GCHandle gCHandle = (GCHandle)value;
        return (string)gCHandle.Target;
    }

    /// <summary>
    /// A nonzero result from _atexit_m_appdomain means pf was not registered, and the process is
    /// aborted instead of going on without that exit call.
    /// </summary>
    internal static unsafe void _AtModuleExit_m(delegate*<void> pf)
    {
        if (_atexit_m_appdomain(pf) != 0)
        {
            abort();
        }
    }

    internal static unsafe std._Fac_node* FacNodeConstruct(std._Fac_node* r, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
    {
        *(std._Fac_node**)r = _Nextarg;
        *(std.locale.facet**)((byte*)r + 4) = _Facptrarg;
        return r;
    }

    /// <summary>
    /// The lock is entered inside the finally of an empty try, so a thread abort cannot land
    /// between entering and setting locked. The outer finally then leaves the lock only when it was
    /// really entered.
    /// </summary>
    internal static unsafe void _Fac_tidy_m()
    {
        bool locked = false;
        int lockKind = 0;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                LockitEnter(lockKind);
                locked = true;
            }
            // oj moves past the node before the node is destroyed, so the list head never points
            // at freed memory, and the loop ends with oj null.
            while (oj != null)
            {
                std._Fac_node* node = oj;
                oj = *(std._Fac_node**)oj;
                FacNodeDeletingDestruct(node, 1u);
            }
        }
        finally
        {
            if (locked)
            {
                LockitLeave(lockKind);
            }
        }
    }

    internal static unsafe void* FacNodeDeletingDestruct(std._Fac_node* r, uint s)
    {
        tu(r);
        if ((s & 1u) != 0)
        {
            delete(r);
        }
        return (void*)r;
    }

    /// <summary>
    /// Pushes a new 8-byte node onto the front of oj, with the next pointer at 0 and the facet at
    /// 4, the same layout FacNodeConstruct writes. When oj is still null, this call also schedules
    /// _Fac_tidy_m for module exit, and after a tidy has emptied the list the next registration
    /// schedules it again.
    /// </summary>
    internal static unsafe void FacetRegister(std.locale.facet* _Facptr)
    {
        if (oj == null)
        {
            _AtModuleExit_m(&_Fac_tidy_m);
        }
        std._Fac_node* ptr = (std._Fac_node*)@new(8u);
        std._Fac_node* result;
        bool flag = false;
        // flag becomes true only after the node is filled in, so the finally deletes the node only
        // if that step was left through an exception.
        try
        {
            if (ptr != null)
            {
                *(std._Fac_node**)ptr = oj;
                *(std.locale.facet**)((byte*)ptr + 4) = _Facptr;
                result = ptr;
            }
            else
            {
                result = null;
            }
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                delete(ptr);
            }
        }
        oj = result;
    }

    [SpecialName]
    internal static unsafe std.istream.sentry* SentryAssign(std.istream.sentry* r, std.istream.sentry* s)
    {
        return r;
    }

    /// <summary>
    /// Returns the boxed GCHandle for the stored handle value, or null when none is held.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandle()
    {
        if (lockHandle != null)
        {
            IntPtr intPtr = new IntPtr(lockHandle);
            return (ValueType)GCHandle.FromIntPtr(intPtr);
        }
        return null;
    }

    /// <summary>
    /// Clears lockHandle before passing value to ua.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void SetLockHandle(object value)
    {
        lockHandle = null;
        ua(value);
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return ub() != null;
    }

    /// <summary>
    /// On first use it creates a fresh lock object, passes it to ua and restarts the count at 0, so
    /// the first reference leaves lockRefCount at 1 and each later one adds 1.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void AddLockReference()
    {
        if (!IsLockInitialized())
        {
            object value = new object();
            lockHandle = null;
            ua(value);
            lockRefCount = 0;
        }
        lockRefCount = lockRefCount + 1;
    }

    /// <summary>
    /// Each release must match one earlier add; when the count reaches 0, uc is called.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        lockRefCount = lockRefCount - 1;
        if (lockRefCount == 0)
        {
            uc();
        }
    }

    /// <summary>
    /// Calls Monitor.Enter on the object from ub without checking IsLockInitialized first, unlike
    /// TryLockEnter, so InitializeLock must have succeeded before it is called. Each LockEnter must
    /// be matched by a LockExit on the same thread.
    /// </summary>
    [DebuggerStepThrough]
    internal static void LockEnter()
    {
        Monitor.Enter(ub());
    }

    [DebuggerStepThrough]
    internal static void LockExit()
    {
        Monitor.Exit(ub());
    }

    /// <summary>
    /// Returns true only when it entered the monitor, and TryLockExit should be called only after a
    /// true result.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryLockEnter()
    {
        bool result = false;
        if (IsLockInitialized())
        {
            Monitor.Enter(ub());
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryLockExit()
    {
        bool result = false;
        if (IsLockInitialized())
        {
            Monitor.Exit(ub());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Adds a reference and reports whether a lock object now exists; the two _initatexit methods
    /// set up their tables only when this returns true.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        AddLockReference();
        return IsLockInitialized();
    }

    /// <summary>
    /// Does the same as ReleaseLockReference: it decrements the count and calls uc when it reaches
    /// 0.
    /// </summary>
    [DebuggerStepThrough]
    internal static void TerminateLock()
    {
        lockRefCount = lockRefCount - 1;
        if (lockRefCount == 0)
        {
            uc();
        }
    }

    /// <summary>
    /// Sets up the process exit table as a 128-byte HGlobal block sized for 32 entries, stored
    /// encoded, with the end equal to the start to mark it empty. Returns 1 when InitializeLock
    /// succeeds; otherwise it returns 0 and leaves the table unset.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (InitializeLock() == flag)
        {
            IntPtr block = Marshal.AllocHGlobal(128);
            ol = (delegate*<void>*)_encode_pointer(block.ToPointer());
            om = ol;
            ok = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Does the same for the appdomain table fields, but returns 1 in both cases; when
    /// InitializeLock returns false, the table fields are not touched.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (InitializeLock() == flag)
        {
            IntPtr block = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Returns the ModuleHandle of the module that contains CrtImplementationDetails.ThisModule,
    /// the module that ResolveMethod resolves tokens against.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle ThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer value as a metadata method token: it is cast to int, resolved against
    /// this module, and the native entry point of that method is returned as a function pointer. A
    /// value that is not a valid token in this module makes ResolveMethodHandle throw.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        ModuleHandle handle = ThisModuleHandle();
        RuntimeMethodHandle method = handle.ResolveMethodHandle((int)methodToken);
        IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }
}
