/*
 * Exposes a COM class through which native code opens the sharing window. Each entry point builds
 * a file list or a transcoder wrapper and hands it to LaunchWindow. LaunchWindow parents the
 * window to the native handle, stores these settings in FBService and shows the window modally.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ShareVideo14;
using WebShareTranscoderLib;
using System.Windows.Threading;

namespace ShareVideo14
{
[Guid("F1B91C0F-040D-482f-9C45-D5820DD9C4A9")]
[ClassInterface(ClassInterfaceType.None)]
public class LaunchShareFileToFaceBookClass : ILaunchShareFileToFaceBook
{
    public LaunchShareFileToFaceBookClass()
    { }

    #region ILaunchShareFileToFaceBook 成员
    public void ShareFileToFaceBookWithTranscodingHandler(IntPtr transcodeHandler, IntPtr hwndParent, int iWhereToShare)
    {
        TranscodeFormat format;

        format = new TranscodeFormat();
        format.format = MediaFormatEnum.MFE_WMV;

        ITranscoderHost oHtr = null;

        if (transcodeHandler != IntPtr.Zero)
        {
            // An IUnknown that is not an ITranscoderHost yields null, and the window then opens
            // without a transcoder.
            oHtr = Marshal.GetObjectForIUnknown(transcodeHandler) as ITranscoderHost;
        }

        // The int is cast to WhereToShare without a range check.
        ShareFile(oHtr, format, hwndParent, (WhereToShare)iWhereToShare);
    }
	
    public void ShareFile(ITranscoderHost transcodeHandler, TranscodeFormat format,IntPtr hwndParent, WhereToShare iWhereToShare)
    {
        TranscodingHandlerData transHandler = null;

        if (null != transcodeHandler)
        {
            transHandler = new TranscodingHandlerData(transcodeHandler);
            // The requested output format is kept with the host; StartTranscoding later adds the
            // size cap and passes the format on.
            transHandler.mFormat = format;
        }

        // Transcoder sessions are always video and start with no file list; the list is filled
        // when transcoding completes.
        LaunchWindow(true, hwndParent, iWhereToShare, null, transHandler);
    }

    /// <summary>
    /// An empty or null name opens the window with no file listed.
    /// </summary>
    public void ShareFile(string file, bool isVideo, IntPtr hwndParent, WhereToShare iWhereToShare)
    {
        IList<string> lstFiles = null;
        if (!string.IsNullOrEmpty(file))
        {
            lstFiles = new List<string>();
            lstFiles.Add(file);
        }
        LaunchWindow(isVideo, hwndParent, iWhereToShare, lstFiles,null);
    }

    public void ShareFiles(IList<string> files, bool isVideo,
        IntPtr hwndParent, WhereToShare iWhereToShare)
    {
        LaunchWindow(isVideo, hwndParent, iWhereToShare, files,null);
    }

    private void LaunchWindow(bool isVideo,
        IntPtr hwndParent, WhereToShare iWhereToShare,
        IList<string> files, TranscodingHandlerData transcodeHandler)
    {
        Window2 window = new Window2(isVideo, iWhereToShare);

        if (hwndParent != IntPtr.Zero)
        {
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(window);
            // Makes the WPF window a child of the native parent; EnsureHandle creates the window
            // handle before the window is shown.
            Win32API.SetParent(helper.EnsureHandle(), hwndParent);
        }

        // Window2 has started a fresh FBService; its content is built on Loaded, after this.
        if (null != files && files.Count > 0)
        {
            FBService.Instance.UploadedFiles = files;
        }

        if (null != transcodeHandler)
        {
            FBService.Instance.TransCodingHandler = transcodeHandler;
            // Always true inside this branch; DeleteTranscodedFiles checks this flag before
            // removing transcoder output.
            FBService.Instance.UseTranscodeHandler = (FBService.Instance.TransCodingHandler == null) ? false : true;
        }

        // Blocks until the window closes.
        window.ShowDialog();
    }
    #endregion
}
}
