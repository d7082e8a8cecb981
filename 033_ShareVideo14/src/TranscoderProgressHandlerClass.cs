/*
 * COM callback object handed to the transcoder. When transcoding completes, it makes the output
 * file the only file in FBService and checks its size. If the check passes, it starts the video
 * upload with the page's upload details.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace ShareVideo14
{
#region C++ VC callback interface
[Guid("0A9B4027-B173-44a7-968A-FD137E33BBAA")]
[ClassInterface(ClassInterfaceType.None)]
public class TranscoderProgressHandlerClass : ITranscoderProgressHandler
{
    private ShareVideo14.UploadingFileEventArgs _ue;

    public TranscoderProgressHandlerClass(ShareVideo14.UploadingFileEventArgs ue)
    {
        _ue = ue;
    }

    public void Progress(Int64 progress, Int64 total)
    {
    }
    public void Complete(String filePath)
    {
        try
        {
            // Clears the running flag, so a later CancelTranscoding does not try to cancel a
            // finished run.
            ShareVideo14.FBService.Instance.TransCodingHandler.CompleteTranscoding();

            Trace.TraceInformation("Transcode complete: {0}", filePath);

            List<String> files = new List<String>();
            files.Add(filePath);
            ShareVideo14.FBService.Instance.UploadedFiles = files;

            // A failed size check raises PreUploadFileEvent on the UI thread and the upload is
            // skipped.
            if (ShareVideo14.FBService.Instance.PreUploadVideoFile(filePath) == ShareAPI.fsUploadResult.OK)
            {
                ShareVideo14.FBService.Instance.UploadVideoFile(filePath, _ue);
            }
        }
        catch (System.Exception)
        {
        }
    }

    public void Error(Int64 errorCode, String errorMsg)
    {
    }
}
#endregion
}
