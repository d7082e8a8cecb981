/*
 * Gets a video thumbnail from a native library as a GDI bitmap handle, turns it into a WPF
 * ImageSource and then frees the handle. A static flag records that the native side has been used,
 * so TerminateVCServer asks it to shut down only after an extraction attempt, and only once for
 * each run of attempts.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace ShareVideo14
{
    internal sealed class ExactThubm
    {
        [DllImport("ExtractThumb.dll", CharSet = CharSet.Unicode)]
        private static extern System.IntPtr ExactVideoThumbnailByVC(string strFileName, int nWidth, int nHeight, double position);

        [DllImport("gdi32", EntryPoint = "DeleteObject")]
        public static extern int DeleteObject(IntPtr o);

        private static bool _VCFileServerStarted = false;

        [DllImport("ExtractThumb.dll", EntryPoint = "TermminateServer")]
        private static extern void TermminateServer();

        public static ImageSource ExactVideoThumbnail(string strFileName, int nWidth, int nHeight)
        {
            // Set before the call, so a later shutdown is still requested when extraction fails.
            _VCFileServerStarted = true;
            IntPtr ptr = IntPtr.Zero;

            try
            {
                // A missing library or a native failure is swallowed here and leaves ptr at zero,
                // so the caller gets null.
                ptr = ExactVideoThumbnailByVC(strFileName, nWidth, nHeight, 0.4);
            }
            catch (System.Exception)
            {
            }
            
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            
            ImageSource imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // The BitmapSource no longer needs the GDI handle, so it is released here; without
            // this each thumbnail would keep a GDI object alive.
            DeleteObject(ptr);
            return imgSource;
        }

        public static void TerminateVCServer()
        {
            if (_VCFileServerStarted)
            {
                // Cleared before the native call, so a repeated call, or one after a throwing
                // call, does not reach it again.
                _VCFileServerStarted = false;
                try
                {
                    TermminateServer();
                }
                catch (System.Exception)
                {//To prevent the unknow reason for VC server failure
                }
            }
        }
    }
}
