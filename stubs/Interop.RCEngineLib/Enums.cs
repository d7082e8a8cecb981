// Stand-in for the disc-burning engine's COM interop library (RCEngineLib): its enums. Where the
// callers spell one value in several ways, every spelling is a name for that one value.
using System;

namespace RCEngineLib
{
    [Flags]
    public enum MediaPhysicalType
    {
        NoMediaPhysical = 0, mtNoMedia = 0,
        mtCdRom = 0x1,
        mtCdr = 0x2, MephCDR = 0x2,
        mtCdRw = 0x4, MephCDRW = 0x4,
        CD_RWMedia_HS = 0x8,
        mtDvdRom = 0x10,
        mtDvdRomPpt = 0x20,
        mtDvdRomOpt = 0x40,
        mtDvdMr = 0x80, DVD_MINUS_RMedia = 0x80,
        mtDvdMrw = 0x100, DVD_MINUS_RWMedia = 0x100,
        mtDvdMr9 = 0x200, DVD_MINUS_R_DL_SequentialMedia = 0x200,
        mtDvdPr = 0x400, DVD_PLUS_RMedia = 0x400,
        mtDvdPrw = 0x800, DVD_PLUS_RWMedia = 0x800,
        mtDvdPr9 = 0x1000,
        mtDvdRam = 0x2000,
        mtHdDvdR = 0x4000,
        mtHdDvdRdl = 0x8000,
        mtHdDvdRom = 0x10000,
        mtBluRayR = 0x20000,
        mtBluRayRe = 0x40000, BD_RE25Media = 0x40000,
        mtBlurayRom = 0x80000,
    }

    public enum MediaLogicalType
    {
        NoMediaLogical = 0, mltNoDisc = 0,
        mltBlankDisc = 1, BlankMedia = 1,
        mltDataDisc = 2,
        mltAppendableDataDisc = 3,
        mltAudio = 4, kMediaAudioCD = 4, mltDetectedCDA = 4,
        mltCdextra = 5, mltDetectedEnhancedAudio = 5,
        mltMixedMode = 6, mltDetectedMixedMode = 6,
        mltPhotoCd = 7,
        mltPhotoCdPortfolio = 8,
        mltCdi = 9,
        mltPlayStation = 10,
        mltVideoCd = 11, kMediaVCD = 11,
        kMediaSVCD = 12,
        mltDvdAudio = 13,
        mltDvdVideo = 14,
        mltOtherMixedMode = 15,
        mltOldEnhancedCd = 16,
        mltDvdVr = 17,
        mltDvdStream = 18,
        mltOther = 19,
        mltPacketDisc = 20,
        mltBackup = 21,
        mltDlaWritable = 22,
        UnknownMedia = 23,
    }

    /// <summary>What a task asks to have inserted; the prompt flags and the media kinds are bits.</summary>
    [Flags]
    public enum NeedMediaType
    {
        PROMPT_BLANK_MEDIA = 1 << 0,
        CD = 1 << 1,
        CD_ONLY = 1 << 2,
        DVD_PLUS = 1 << 3,
        DVD_MINUS = 1 << 4,
        DVD_RW = 1 << 5,
        DVD_ONLY = 1 << 6,
        DVD9 = 1 << 7,
        DVD_RECORDABLE_KEYWORD = 1 << 8,
        DVD_PLUS_R = 1 << 9,
        DVD_MINUS_R = 1 << 10,
        DVD_MINUS_R_DL = 1 << 11,
        BD_25 = 1 << 12,
        BD_25_RW = 1 << 13,
        BD_25_RE = 1 << 14,
        NO_FULL_FORMAT = 1 << 15,
        PROMPT_FINALIZE_APPEND_MEDIA = 1 << 16,
        PROMPT_ERASE_MEDIA = 1 << 17,
        PROMPT_DATA_APPEND_MEDIA = 1 << 18,
        MediaMusic = 1 << 19, NeedMediaType_AudioCD = 1 << 19,
    }

    public enum DiscInfoType
    {
        DiscInfoCurrent = 0, DiscInfoTypeAvailable = 0,
        DiscInfo_Used = 1,
        DiskInfoTrack = 2, diAudioTocInfo = 2, DiscInfoCD = 2,
    }

    public enum DefaultMediaSizeType
    {
        DefMediaCD74, DefMediaDVDR_47, DefMediaDVDDL_85, DefMediaHDDVD_15G, DefMediaBD_25G,
    }

    public enum RecordType { ttRecordTrackAtOnce = 1, ttRecordDiscAtOnce = 2 }

    public enum RecordModeType { RecordModeDAO = 1, RecordModeTAO = 2 }

    /// <summary>Loadable: the tray is closed and can be ejected; Ejectable: it is open and can be closed.</summary>
    public enum TrayStateType { LoadableTrayStateType = 0, EjectableTrayStateType = 1 }

    public enum TrackType { TRACK_AUDIO = 0, trkAudio = 0, trkData = 1 }

    public enum StartDiscTaskType { StartStartDiscTask = 0, StartDiscTask_OneStep = 0, sdtVerify = 1 }

    public enum ProgressPhaseType { ProgressPhaseWrite, ProgressPhaseVerify, ProgressPhaseIso, ProgressPhaseFixation }

    public enum ReplaceResultType
    {
        rrtReplaceNone = 0,
        rrtReplaceFile = 1, Replace = 1,
        rrtRenameFile = 2,
        rrtCancelTask = 3,
        ReplaceResultTypeReplaceAll = 4,
    }

    public enum TrackTagType
    {
        TrackTagTitle = 0, ExtractTask_Title = 0,
        TrackTagArtist = 1, ExtractTask_Artist = 1,
        TrackTagAlbum = 2, ExtractTask_Album = 2,
    }

    [Flags]
    public enum FileAttributeType { FA_SYSTEM = 0x4, FA_VOLUME_ID = 0x8, FA_VOLUME_LABEL = 0x8 }

    [Flags]
    public enum FileSystemTypePx
    {
        FileSystemISO9660 = 0x1, FileSystemCDJoliet = 0x2, FileSystemUDF = 0x4, FileSystemCDUDF = 0x8, FileSystemBDISO = 0x10,
    }

    public enum EncoderType
    {
        ET_UNDEFINED = 0,
        ET_MP3 = 1, For_MP3 = 1, MP3E = 1,
        For_MP3PRO = 2,
        ET_WMA = 3,
        ET_WAV = 4,
        ET_OGG = 5,
        ET_AAC = 6,
        ET_AC3 = 7,
        ET_FLAC = 8,
        ET_MP3Audiere = 9,
        ET_LibSndFile = 10,
    }

    /// <summary>A quality level, optionally with the variable-bit-rate or custom-encoding flag.</summary>
    public enum EncoderQuality
    {
        EQ_PoorQuality = 1, Poor = 1, EQ_Poor = 1,
        EQ_NormalQuality = 2, Normal = 2,
        EQ_GoodQuality = 3, Good = 3,
        EQ_BetterQuality = 4, Better = 4,
        EQ_BestQuality = 5, Best = 5,
        VBR = 0x01000000,
        EQ_CustomEncoding = 0x02000000,
    }

    [Flags]
    public enum EncoderFlags { EncoderFlag_VariableBitRate = 0x01000000 }

    public enum FileErrorType
    {
        NoError = 0,
        BadFilenameChars = 1, InvalidChars = 1, FileErrorInvalidChars = 1,
        FileBusy = 2, AlreadyInUse = 2, FileErrorFileBusy = 2,
        FileIsMissing = 3, FileNotFound = 3, FileErrorFileMissing = 3, FILE_NOT_FOUND = 3,
        FileTooBigForDiscType = 4, SizeTooLarge = 4, FileErrorFileSizeTooLarge = 4,
        FilenameExceedsDVDLimits = 5,
        NameTooLongForJolietName = 6,
        NameTooLongForJolietPath = 7,
        FileNameExceedsLengthLimit = 8, NameTooLong = 8, FileErrorFileNameTooLong = 8,
        PathExceedsLengthLimit = 9,
        UnableToOpenForVerify = 10,
        DrmRightsRevoked = 11, FileErrorDRMRightsRevoked = 11,
        WmaProtected = 12, FileErrorWMAProtected = 12,
        DrmOperationForbidden = 13, FileErrorDRMProtected = 13, FILE_PROTECTED = 13,
        Invalid = 14, FileErrorBadArgument = 14,
        FE_UNSUPPORTED_FILETYPE = 15,
        BadBackslash = 16,
        FileErrorMediaPath = 17,
    }

    /// <summary>Results of project and task calls; 0 is success. The MC_* and format values are the
    /// ones the callers note beside them.</summary>
    public enum ProjectResultType
    {
        OK = 0, ProjectResultType_Success = 0, MC_E_NOERROR = 0,
        ProjectResultType_Cancelled = 1, prrErrorCanceled = 1, TE_USER_CANCEL = 1,
        TE_USER_ABORT = 2,
        ProjectResultType_NameMatch = 3,
        ProjectResultType_BadArgument = 4,
        TE_BURN_IN_PROGRESS = 5,
        TE_DRIVE_BUSY = 6, prrErrorDriveBusy = 6,
        TE_NoDestSpace = 7, prrErrorNotEnoughSpace = 7,
        TE_NoHardwareExtract = 8,
        TE_IO_ERROR = 9,
        TE_NoDrive = 10,
        TE_NoNotifyNoDrive = 11,
        TE_ProtectedWma = 12, WMAProtected = 12,
        TE_SCSI_BUS_RESET = 13,
        DRMRightsRevoked = 14,
        DRMNoNotice = 15,
        DRMNoInfo = 16,
        prrBadInputNoTracks = 17,
        prrErrorOpenDisc = 18,
        prrErrorGoFaultBad = 19,
        prrErrorWriteFaultBad = 20,
        prrErrorDriveLocked = 21,
        prrErrorDriveDisconnected = 22,
        prrErrorWriterDataConnection = 23,
        prrErrorReadingDeviceInformation = 24,
        prrErrorDriveInfoFault = 25,
        prrErrorDestinationFileInUse = 26,
        prrErrorInvalidCommand = 27,
        prrErrorCouldNotCreateTemp = 28,
        INCORRECT_FORMAT = -536861695, Invalid = -536861695,
        MC_FULL_PROJECTISFULL = -536861694, Only99Tracks = -536861694,
        FILE_NOT_FOUND = -536861693, FileMissing = -536861693, ProjectResultType_FileNotFound = -536861693,
        MC_E_UNSUPPORTED_AUDIO_FORMAT = -536861692,
        MC_TRACK_UNKNOWN_FORMAT = -536861691,
        MC_E_WMVTRACK_NOT_SUPPORTED = -536861688,
        MC_E_PROJECTCORRUPT = -536860415,
    }
}
