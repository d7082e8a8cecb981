/*
 * Wraps a transcoder host passed in from native code, adding null checks and a flag that tracks
 * whether a transcode is running. FBService asks it for the source duration before uploading and
 * starts transcoding with the service's size cap. The progress handler's Complete then clears the
 * flag. The other calls read a default tag, a project name and a thumbnail from the host.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Diagnostics;

namespace ShareVideo14
{
    internal sealed class TranscodingHandlerData
    {
        public WebShareTranscoderLib.ITranscoderHost TransCodingHandler;
        /// <summary>
        /// True from StartTranscoding until CompleteTranscoding or CancelTranscoding.
        /// </summary>
        public bool mIsTranscoding;
        public WebShareTranscoderLib.TranscodeFormat mFormat;

        public TranscodingHandlerData(WebShareTranscoderLib.ITranscoderHost oTranscodingHandler)
        {
            TransCodingHandler = oTranscodingHandler;
        }

        public void StartTranscoding(object transcoderCallback, long maxVideoSize)
        {
            if (null != TransCodingHandler)
            {
                mIsTranscoding = true;
                // The cap is written into the format before SetFormat, so the host receives it
                // together with the output format.
                mFormat.maxSize = maxVideoSize;
                TransCodingHandler.SetFormat(mFormat);
                TransCodingHandler.StartTranscoding(transcoderCallback);
            }
        }
        public void CompleteTranscoding()
        {
            mIsTranscoding = false;
        }
        public void CancelTranscoding()
        {
             // Only a running transcode is cancelled, and the flag is cleared first, so a second
             // call does nothing.
             if (null != TransCodingHandler && mIsTranscoding)
             {
                 mIsTranscoding = false;
                 TransCodingHandler.CancelTranscoding();
             }
        }

        public string GetDefaultTag()
        {
            string tag = null;

            if (null != TransCodingHandler)
            {
                tag = TransCodingHandler.GetDefaultTag();
            }
            return tag;
        }
        public string GetProjectName()
        {
            string projectName = null;

            if (null != TransCodingHandler)
            {
                projectName = TransCodingHandler.GetProjectName();
            }
            return projectName;
        }

        public ImageSource GetThumbnail(int nWidth, int nHeight)
        {
            ImageSource source = null;

            if (null != TransCodingHandler)
            {
                try
                {
                    // The host returns a GDI bitmap handle, which is converted to a WPF image and
                    // then released with DeleteObject.
                    IntPtr bitmap = (IntPtr)TransCodingHandler.GetImage(nWidth, nHeight, 0.4);
                    if (bitmap != IntPtr.Zero)
                    {
                        source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    }
                    ExactThubm.DeleteObject(bitmap);
                }
                catch (System.Exception  e )
                {
                    // Failures are traced, and the caller gets null.
                    Trace.TraceError( e.Message );
                }
            }
            return source;
        }

        public uint  GetTranscodeMediaDuration()
        {
            uint	ulMediaDuration = 0;
            if (null != TransCodingHandler)
            {
                // Stays 0 without a host, which passes the length check in
                // FBService.UploadVideoFile.
                ulMediaDuration = TransCodingHandler.GetTranscodeMediaDuration();
            }
            return ulMediaDuration;
        }
    }
}
