/*
 * Starts a lowest-priority background thread that reads the encoder list and then the decoder
 * list, discarding both results, so the reads happen before other code needs them. Stop sets a
 * static exit flag, asks EncodersDecoders to stop preloading, and blocks until the thread has
 * ended. The flag is checked before each read, so a stop that arrives between the two reads skips
 * the decoder list. GetService returns this instance only when asked for PreloaderService, and
 * null for any other type.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Valletra.PluginFramework;

namespace RcAudio
{
    internal class PreloaderService : IServicePlugin, IServiceProvider
    {
        private Thread _Thread;

        #region IServicePlugin implementation

        public PreloaderService()
        {
        }

        public bool Start()
        {
            // Each call creates a new thread, and Start returns true at once without waiting for
            // the work to finish.
            _Thread = new Thread(preloader_DoWork);
            _Thread.Priority = ThreadPriority.Lowest;
            _Thread.Start();
            return true;
        }

        static private bool _Exiting = false;
        private static void preloader_DoWork()
        {
            if (!_Exiting)
            {
                UTrace.TraceOut.Info("Preloading EncoderList.");
                // Only the property read matters here; the returned array is not used.
                CodecInfo[] encoders = EncodersDecoders.EncoderList;
                UTrace.TraceOut.Info("Preloading EncoderList Finished.");
            }
            if (!_Exiting)
            {
                UTrace.TraceOut.Info("Preloading DecoderList.");
                CodecInfo[] decoders = EncodersDecoders.DecoderList; 
                UTrace.TraceOut.Info("Preloading DecoderList Finished.");
            }
        }
        public void Stop()
        {
            // The flag is static and never reset, so once Stop runs, a later Start on any instance
            // skips both reads.
            PreloaderService._Exiting = true;
            // Stop relies on Start having run first, because _Thread is only assigned there; it
            // then polls every 10 ms until the thread is no longer alive.
            EncodersDecoders.StopPreloading();
            //Wait for the thread to exit.
            while (_Thread.IsAlive) Thread.Sleep(10);
        }

        #endregion
        #region IServiceProvider Members

        object System.IServiceProvider.GetService(Type serviceType)
        {
            object service = null;
            if (serviceType.Equals(typeof(PreloaderService)))
            {
                service = this;
            }
            return service;
        }

        #endregion
    }
}
