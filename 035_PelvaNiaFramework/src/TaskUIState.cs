using System;

namespace PelvaNia.Framework
{
    /// <summary>
    /// The state a task screen is in. The plugins name the same five states in several ways, so
    /// each name that means one state shares that state's value: ready and options mean normal,
    /// busy means progress, success means complete, and an error while running is ShowError.
    /// </summary>
    public enum TaskUIState
    {
        Normal = 0,
        Ready = Normal,
        None = Normal,
        Options = Normal,

        ShowProgress = 1,
        Progress = ShowProgress,
        ProgressBusy = ShowProgress,
        Busy = ShowProgress,

        ProgressComplete = 2,
        Complete = ProgressComplete,
        Success = ProgressComplete,

        ShowError = 3,
        Error = ShowError,
        ErrorDuringProgress = ShowError,

        ErrorAtStart = 4,
        Error_Prompt = ErrorAtStart,
    }

    /// <summary>
    /// The buttons of the error panel, as flags in panel order: Button1 is OK, Button2 Retry and
    /// Button3 Cancel, so Button1 | Button3 is OkCancel.
    /// </summary>
    [Flags]
    public enum ErrorButtons
    {
        Button1 = 0x1,
        Ok = Button1,
        Retry = 0x2,
        Button3 = 0x4,
        Cancel = Button3,
        CancelOnly = Cancel,
        OkRetry = Ok | Retry,
        OkCancel = Ok | Cancel,
        OkRetryCancel = Ok | Retry | Cancel,
    }
}
