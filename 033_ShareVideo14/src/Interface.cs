/*
 * Declares COM-imported interfaces, each method with a fixed DispId: one launches sharing given a
 * transcode handler pointer, a parent window handle and an integer target, and one reports
 * progress, completion or errors. The WhereToShare enum and two plain interfaces describe share
 * targets, upload events and incoming file details.
 */
using System;
using System.Windows.Media;
using System.Runtime.InteropServices;
using ShareAPI;
using System.Windows;

namespace ShareVideo14
{
    [ComImport, Guid("675A94CE-F0A8-44d5-970C-E5906B87376C")]
    public interface ILaunchShareFileToFaceBook
    {
        [DispId(1)]
        void ShareFileToFaceBookWithTranscodingHandler(
            IntPtr transcodeHandler, IntPtr hwndParent, int iWhereToShare);
    }
    
    [ComImport, Guid("61C63B24-609F-4103-9F08-7AB47CCBEB88")]
    public interface ITranscoderProgressHandler
    {
        [DispId(1)]
        void Progress(long progress, long total);
        [DispId(2)]
        void Complete(string filePath);
        [DispId(3)]
        void Error(long errorCode, string errorMsg);
    }

    /// <summary>
    /// Members take implicit values 0 through 6, so ShareToYouTube is 2 and SharePhoto is 6.
    /// </summary>
    public enum WhereToShare
    {
        ShareVideo,
        ShareToFacebook,
        ShareToYouTube,
        ShareToGPlus,
        ShareToPhotoShow,
        ShareToWeGame,
        SharePhoto
    };

    public interface IUploadingFileEvents
    {
        event EventHandler ueCancelLoading;
        event EventHandler ueUploadingFiles;
    }

    public interface IShareFileInfo
    {
        void VideoFileInformation(String strFullPath, ImageSource imThumbnail);
        void PhotoFileInformation(fsAlbums albums, String location);
    }
}
