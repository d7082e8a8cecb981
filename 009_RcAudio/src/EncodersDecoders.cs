using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using Valletra.PluginFramework;
using Valletra.RCPlugin.RcBurnSupport;
using RCEngineLib;
using PelvaNia.Framework;
using Valletra.WPF.Windows;

namespace RcAudio
{
    class EncodersDecoders
    {
        /// <summary>
        /// Entries are lower-cased and joined with ", "; for "MP3" and "WAV" the result is "mp3,
        /// wav". An empty list yields an empty string.
        /// </summary>
        public static string GetCommaDelimitedList(List<string> list)
        {
            StringBuilder builder = new StringBuilder();

            foreach (string item in list)
            {
                builder.AppendFormat("{0}, ", item.ToLower());
            }

            // Drops the trailing ", " left by the last entry.
            if (builder.Length >= 2)
            {
                builder.Remove(builder.Length - 2, 2);
            }

            return builder.ToString();
        }

        public static List<string> GetList(CodecInfo[] list)
        {
            List<string> returnVal = new List<string>();
            foreach (CodecInfo item in list)
            {
                returnVal.Add(item.ToString());
            }
            return returnVal;
        }

        public static List<string> GetSearchFilterList(CodecInfo[] list)
        {
            List<string> returnVal = new List<string>();
            foreach (CodecInfo item in list)
            {
                // Builds shell search patterns from the description, so "MP3" gives "*.mp3" and
                // "MP3 VBR" gives "*.mp3 vbr".
                returnVal.Add("*." + item.ToString().ToLower());
            }
            return returnVal;
        }


        /// <summary>
        /// The five numbers are bitrates for poor, normal, good, better and best; a zero marks a
        /// level with no bitrate.
        /// </summary>
        static CodecInfo AAC = new CodecInfo(EncoderType.ET_AAC, "AAC",             "aac",   64, 0,  96, 0, 128, false);
        static CodecInfo AC3 = new CodecInfo(EncoderType.ET_AC3, "AC3",             "ac3",  128, 192, 0, 256, 384, false);
        static CodecInfo FLAC = new CodecInfo(EncoderType.ET_FLAC, "FLAC",           "flac",   0, 0,   0, 0,   0, false);
        static CodecInfo MP3 = new CodecInfo(EncoderType.ET_MP3, "MP3",             "mp3",   96, 128, 192, 256, 320, false);
        /// <summary>
        /// Shares ET_MP3 with MP3 and differs only by the VBR flag, which GetEncoderInfo uses to
        /// tell them apart.
        /// </summary>
        static CodecInfo MP3VBR = new CodecInfo(EncoderType.ET_MP3, "MP3 VBR",         "mp3",   96, 128, 192, 256, 0,   true );
        static CodecInfo OGG = new CodecInfo(EncoderType.ET_OGG, "OGG",             "ogg",   96, 128, 192, 256, 320, false);
        static CodecInfo WAV = new CodecInfo(EncoderType.ET_WAV, "WAV",             "wav",    0, 0,   0, 0,   0, false);
        static CodecInfo WMA = new CodecInfo(EncoderType.ET_WMA, "WMA",             "wma",   64, 0,  96, 0, 128, false);

        static CodecInfo M4A = new CodecInfo("M4A", "m4a");
        static CodecInfo CDA = new CodecInfo("CDA", "cda");
        static CodecInfo MPGA = new CodecInfo("MPGA", "mpga");
        static CodecInfo MP4 = new CodecInfo("MP4", "mp4");

        static CodecInfo ASX = new CodecInfo("ASX", "asx");
        static CodecInfo WPL = new CodecInfo("WPL", "wpl");
        static CodecInfo M3U = new CodecInfo("M3U", "m3u");
        
        /// <summary>
        /// MP3VBR is an encoder entry only; the decoder list has a single MP3 entry since both use
        /// the same extension.
        /// </summary>
        static CodecInfo[] AvailEncoderList = new CodecInfo[]{AAC, AC3, FLAC, MP3, MP3VBR, OGG, WAV, WMA};
        static CodecInfo[] AvailDecoderList = new CodecInfo[]{AAC, AC3, FLAC, MP3, OGG, WAV, WMA, M4A, CDA, MPGA, MP4 };
        static CodecInfo[] AvailPlaylistList = new CodecInfo[] { M3U, WPL, ASX };
        #region EncoderList

        static CodecInfo[] _EncoderList = null;

        /// <summary>
        /// A named system Mutex, so the codec probing is serialized across processes, not just
        /// threads.
        /// </summary>
        static Mutex _CodecListMutex = null;
        
        /// <summary>
        /// Returns a list of the encoders that are supported
        /// AAC is only supported if the matching WMA codec is installed
        /// </summary>
        public static CodecInfo[] EncoderList
        {
            get
            {
                // Polls every 5 ms while pumping UI events so the UI stays responsive while
                // another caller holds the lock.
                while (!RegisterCodecListMutex())
                {
                    Thread.Sleep(5);
                    ((Valletra.WPF.Windows.ApplicationBase)Application.Current).DoEvents();
                }

                // The list is built once and cached; a null return after a failure leaves the
                // cache empty so the next call retries.
                if (_EncoderList == null)
                {
                    List<CodecInfo> list;
                    ExtractTrackTaskPx ExtractTask;

                    try
                    {
                        ExtractTask = new ExtractTrackTaskPxClass();
                        list = new List<CodecInfo>();
                    }
                    catch (Exception exc)
                    {
                        UTrace.TraceOut.Error(exc);
                        ReleaseCodecListMutex();
                        return null;
                    }

                    // Stops early when StopPreloading was called, and the partial list is still
                    // cached as the final result.
                    foreach (CodecInfo item in AvailEncoderList)
                    {
                        // Skip MP3 encoding if MyPlugin reports
                        // the button to enable MP3 has not been
                        // pushed
                        if ((item != MP3 &&
                            item != MP3VBR) ||
                            MyPlugin.EnableMP3)
                        {
                            try
                            {
                                if (ExtractTask.CanEncode(item.EncoderType))
                                {
                                    list.Add(item);
                                }
                            }
                            catch { }
                        }

                        if (_StopPreloading)
                        {
                            break;
                        }
                    }

                    _EncoderList = list.ToArray();
                    #region Releasing ExtractTask

                    /* NOTE: DIRECT USE OF COM OBJECTS IS THE ONLY TIME TO USE ReleaseComObject!
                     * This is here because engine uses STA and could otherwise lead to crash. */

                    // Release the ExtractTrackTaskPx instance
                    if (Marshal.IsComObject(ExtractTask)) Marshal.ReleaseComObject(ExtractTask);
                    #endregion
                }

                ReleaseCodecListMutex();

                return _EncoderList;
            }
        }
        #endregion

        #region DecoderList

        static CodecInfo[] _DecoderList = null;

        /// <summary>
        /// Returns a list of the audio types this disc supports as well
        /// as playlist items
        /// </summary>
        public static CodecInfo[] DecoderList
        {
            get
            {
                while (!RegisterCodecListMutex())
                {
                    Thread.Sleep(5);
                    ((Valletra.WPF.Windows.ApplicationBase)Application.Current).DoEvents();
                }

                // Same locking and caching pattern as EncoderList, but built from the engine's
                // burn support for each extension.
                if (_DecoderList == null)
                {
                    #region Ensure Engine Initialization Completed

                    // CAUTION: This class may be called by the constructor of various
                    // items, and if it will not be constructed in the UI thread, your
                    // constructor should prevent the get for a few seconds or until the OS
                    // releases the main thread from background processing.  
                    // Otherwise, this class will throw an access denied exception if the
                    // CreateInstance for the engine fails because the engine service has
                    // not been initialized.

                    EnginePx rcEngine = PluginMgr.Current.ServiceList["RCEngine"].GetService(typeof(EnginePxClass)) as RCEngineLib.EnginePx;

                    if (null == rcEngine)
                    {
                        // This should not be possible and indicates an uninitializable service
                        ReleaseCodecListMutex();
                        MessageBoxWindow.Show(
                            RxCertificates.ProductName,
                            string.Format(global::PelvaNia.Properties.Resources.ResourceManager.GetString("RcsErrInitializing"), "RCEngine", RxCertificates.ProductName),
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);

                        // Unlike the task-creation failure below, a missing engine throws rather
                        // than returning null.
                        throw new SystemException("RCEngine failed to start.");
                    }
                    #endregion
                    AudioTaskPx AudioTask;
                    List<CodecInfo> list;

                    try
                    {
                        AudioTask = new AudioTaskPxClass();
                        list = new List<CodecInfo>();
                    }
                    catch (Exception exc)
                    {
                        UTrace.TraceOut.Error(exc);
                        ReleaseCodecListMutex();
                        return null;
                    }

                    foreach (CodecInfo item in AvailDecoderList)
                    {
                        // Skip MP3 decoding if MyPlugin reports
                        // the button to enable MP3 has not been
                        // pushed
                        if ((item != MP3 &&
                            item != MP3VBR) ||
                            MyPlugin.EnableMP3)
                        {
                            try
                            {
                                if (AudioTask.CanBurn(item.Extension))
                                {
                                    list.Add(item);
                                }
                            }
                            catch { }
                        }

                        if (_StopPreloading)
                        {
                            break;
                        }
                    }

                    _DecoderList = list.ToArray();

                    #region Releasing AudioTask

                    /* NOTE: DIRECT USE OF COM OBJECTS IS THE ONLY TIME TO USE ReleaseComObject!
                     * This is here because engine uses STA and could otherwise lead to crash. */

                    // Release the AudioTaskPx instance
                    if (Marshal.IsComObject(AudioTask)) Marshal.ReleaseComObject(AudioTask);
                    #endregion

                }

                ReleaseCodecListMutex();

                return _DecoderList;
            }
        }

        public static CodecInfo GetAudioCodecType(EncoderType encoderType, EncoderQuality encoderQuality)
        {
            // Unknown or undefined types return an entry with empty description and extension
            // rather than null.
            CodecInfo retval = new CodecInfo("", "");
            switch (encoderType)
            {
                case EncoderType.ET_AAC:
                    retval = AAC;
                    break;
                case EncoderType.ET_AC3:
                    retval = AC3;
                    break;
                case EncoderType.ET_FLAC:
                    retval = FLAC;
                    break;
                case EncoderType.ET_MP3:
                    // The choice between MP3 and MP3VBR follows the saved setting's VBR flag, not
                    // the encoderQuality argument, which is not used.
                    if ((Properties.Settings.Default.EncoderQuality & (int)EncoderFlags.EncoderFlag_VariableBitRate) == (int)EncoderFlags.EncoderFlag_VariableBitRate)
                        retval = MP3VBR;
                    else
                        retval = MP3;
                    break;
                case EncoderType.ET_OGG:
                    retval = OGG;
                    break;
                case EncoderType.ET_WAV:
                    retval = WAV;
                    break;
                case EncoderType.ET_WMA:
                    retval = WMA;
                    break;
                case EncoderType.ET_UNDEFINED:
                default:
                    break;
            }
            return retval;
        }

        /// <summary>
        /// Returns true only when this call created the named mutex and got ownership. While the
        /// field is set, later calls return false and keep waiting until it is released; a mutex
        /// held elsewhere is let go, so a later call can take it once it is free.
        /// </summary>
        private static bool RegisterCodecListMutex()
        {
            bool result = false;

            if (_CodecListMutex == null)
            {
                _CodecListMutex = new Mutex(true, "51474890-6C32-45F6-9A94-599C534AD0FA", out result);
                if (!result)
                {
                    // Held elsewhere: not ours, so the next call tries again.
                    _CodecListMutex.Close();
                    _CodecListMutex = null;
                }
            }

            return result;
        }

        private static void ReleaseCodecListMutex()
        {
            if (_CodecListMutex != null)
            {
                // Close disposes the handle without calling ReleaseMutex.
                _CodecListMutex.Close();
                _CodecListMutex = null;
            }
        }

        #endregion

        #region JukeBoxList
        /// <summary>
        /// Returns the full static decoder set, unfiltered by engine support or the MP3 setting.
        /// </summary>
        public static CodecInfo[] JukeBoxList
        {
            get
            {
                return AvailDecoderList;
            }
        }
        #endregion

        #region PlaylistList
        public static CodecInfo[] PlaylistList
        {
            get
            {
                return AvailPlaylistList;
            }
        }
        #endregion

        #region StopPreloading
        static bool _StopPreloading = false;

        public static void StopPreloading()
        {
            _StopPreloading = true;
        }
        #endregion

        #region List
        /// <summary>
        /// Returns an array of Audio types (playlist and decoders)
        /// </summary>
        public static CodecInfo[] AllAudioList
        {
            get
            {
                // DecoderList is read once here; it may return null when engine task creation
                // fails, in which case only the playlist types are returned.
                CodecInfo[] decoders = DecoderList ?? new CodecInfo[0];
                int arrayLength = decoders.Length + PlaylistList.Length;
                CodecInfo[] retval = new CodecInfo[arrayLength];
                System.Array.Copy(decoders, retval, decoders.Length);
                System.Array.Copy(PlaylistList, 0, retval, decoders.Length, PlaylistList.Length);
                return retval;
            }
        }
        #endregion

        #region GetEncoderInfo
        /// <summary>
        /// Returns the CodecInfo for the passed in encoder and VBR (if applicable)
        /// parameters
        /// </summary>
        /// <param name="encoder">The EncoderType enum</param>
        /// <param name="VBR">true if VBR only</param>
        /// <returns>The CodecInfo for the encoder</returns>
        public static CodecInfo GetEncoderInfo(EncoderType encoder, bool VBR)
        {
            // Iterates EncoderList, which may be null on a failed engine call, so this throws in
            // that case.
            foreach (CodecInfo item in EncodersDecoders.EncoderList)
            {
                if (item.EncoderType == encoder &&
                    item.VBR == VBR)
                {
                    return item;
                }
            }

            return null;
        }
        #endregion

        #region GetQualities
        /// <summary>
        /// Returns the qualities for a given encoder.  
        /// </summary>
        /// <param name="encoder">The EncoderType enum</param>
        /// <param name="qualities">The output associated qualities</param>
        /// <returns>true if found</returns>
        public static bool GetQualities(EncoderType encoder, out EncoderQualities qualities)
        {
            bool retval = false;
            qualities = new EncoderQualities();
            foreach (CodecInfo item in EncodersDecoders.EncoderList)
            {
                // The first match wins, so for ET_MP3 the constant-bitrate MP3 entry's qualities
                // are returned.
                if (item.EncoderType == encoder)
                {
                    qualities = item.EncoderQualities;
                    retval = true;
                    break;
                }
            }

            return retval;
        }
        #endregion

        #region GetEncoderTypeExtension
        public static string GetEncoderTypeExtension(EncoderType encoder)
        {
            foreach (CodecInfo item in EncodersDecoders.EncoderList)
            {
                if (item.EncoderType == encoder)
                {
                    return item.Extension;
                }
            }

            // Falls back to "mp3" when the encoder is not in the supported list.
            return "mp3";
        }
        #endregion

        public static string TranslateEncoderTypeToDescription(RCEngineLib.EncoderType type)
        {
            foreach (CodecInfo item in EncodersDecoders.EncoderList)
            {
                if (item.EncoderType == type)
                {
                    return item.Description;
                }
            }

            // Falls back to "MP3" when the type is not in the supported list.
            return "MP3";
        }

    }
}
