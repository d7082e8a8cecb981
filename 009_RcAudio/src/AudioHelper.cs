/*
 * Static helpers for the audio disc, playlist and track-extraction tasks. They turn engine result
 * codes into error text and buttons on a task UI, convert audio CD sector counts to clock times,
 * and filter incoming files by decoder extension or expand playlists through Windows Media Player.
 * They also write M3U playlists and keep remembered folders in the application settings. ShowError
 * and UnlockTask switch to the task UI's dispatcher thread before touching it, so worker threads
 * can call them. The progress methods keep a running sum and sample count in ref parameters, which
 * the caller must hold between updates.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

using RCEngineLib;
using WMPLib;
using PelvaNia;
using PelvaNia.Framework;

using Microsoft.Win32;

using UTrace;

using FileErrorType = RCEngineLib.FileErrorType;
using ProjectResultType = RCEngineLib.ProjectResultType;
using TrackType = RCEngineLib.TrackType;
using DiscTaskHelperPx = Valletra.RCPlugin.RcBurnSupport.DiscTaskHelper;
using EncoderType = RCEngineLib.EncoderType;

#endregion

namespace RcAudio
{
    public class AudioHelper
    {
        /// <summary>
        /// Audio CD data runs at 75 sectors per second. Sector counts are divided by this to get
        /// seconds, and rounded up to multiples of it for display.
        /// </summary>
        public const int SECTORS_PER_SECOND = 75;

        #region ShowError()

        /// <summary>
        /// Has the same signature as _ShowErrorWorker, so the worker and its arguments can be
        /// passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void ShowErrorDelegate(
            ProjectResultType error,
            RcTaskUI taskUI,
            TaskUIState taskUIState,
            AudioTaskPx audioTask,
            PlaylistTaskPx playlistTask,
            DiscTaskPx discTask,
            TaskErrorPx taskError);

        /// <summary>
        /// Passes the audio task both as itself and, through an as cast, as the disc task. The disc
        /// task is null when the audio task is not a DiscTaskPx.
        /// </summary>
        public static void ShowError(ProjectResultType error, RcTaskUI taskUI, TaskUIState taskUIState,
                                     AudioTaskPx audioTask, TaskErrorPx taskError)
        {
            _ShowError(error, taskUI, taskUIState, audioTask, null, audioTask as DiscTaskPx, taskError);
        }

        public static void ShowError(ProjectResultType error, RcTaskUI taskUI, TaskUIState taskUIState,
                                     PlaylistTaskPx playlistTask, TaskErrorPx taskError)
        {
            _ShowError(error, taskUI, taskUIState, null, playlistTask, playlistTask as DiscTaskPx, taskError);
        }

        /// <summary>
        /// An extract task supplies neither an audio nor a playlist task. An unmatched error
        /// therefore shows the hard-disk write message, and TE_NoDestSpace reaches the throw in the
        /// worker.
        /// </summary>
        public static void ShowError(ProjectResultType error, RcTaskUI taskUI, TaskUIState taskUIState,
                                     ExtractTrackTaskPx extractTask, TaskErrorPx taskError)
        {
            _ShowError(error, taskUI, taskUIState, null, null, extractTask as DiscTaskPx, taskError);
        }

        /// <summary>
        /// Runs the worker on the task UI's dispatcher thread. Dispatcher.Invoke blocks the caller
        /// until the worker has finished there, so the error state is set before this method
        /// returns on either path.
        /// </summary>
        private static void _ShowError(ProjectResultType error, RcTaskUI taskUI, TaskUIState taskUIState,
                                       AudioTaskPx audioTask, PlaylistTaskPx playlistTask, DiscTaskPx discTask,
                                       TaskErrorPx taskError)
        {
            if (taskUI.Dispatcher.Thread != Thread.CurrentThread)
            {
                ShowErrorDelegate showErrorDelegate = new ShowErrorDelegate(_ShowErrorWorker);

                taskUI.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, showErrorDelegate,
                                         error, taskUI, taskUIState, audioTask, playlistTask, discTask, taskError);
                return;
            }

            _ShowErrorWorker(error, taskUI, taskUIState, audioTask, playlistTask, discTask, taskError);
        }

        /// <summary>
        /// Rebuilds the task UI's error data for one result code. Each case picks the message text
        /// and a Retry or Cancel button, and the default case adds the code and sense details. The
        /// last step moves the UI to the given state, or back to None for a user cancel. Must run
        /// on the dispatcher thread.
        /// </summary>
        private static void _ShowErrorWorker(ProjectResultType error, RcTaskUI taskUI, TaskUIState taskUIState,
                                       AudioTaskPx audioTask, PlaylistTaskPx playlistTask, DiscTaskPx discTask,
                                       TaskErrorPx taskError)
        {
            // Clears earlier text and flags first, so fields a case leaves unset, such as
            // ShowAdvanced, don't carry over from a previous error.
            taskUI.ErrorData.Reset();

            bool shouldEject = false;
            bool shouldSwitchToErrorState = true;

            switch (error)
            {
                case ProjectResultType.TE_BURN_IN_PROGRESS:
                    {
                        taskUI.ErrorData.ErrorButtons = ErrorButtons.Retry;
                        taskUI.ErrorData.Text = PelvaNia.Properties.Resources.RcsErrorBUR;
                    }
                    break;

                case ProjectResultType.TE_DRIVE_BUSY:
                    {
                        taskUI.ErrorData.ErrorButtons = ErrorButtons.Retry;
                        taskUI.ErrorData.Text = Valletra.RCPlugin.RcBurnSupport.DiscTaskHelper.CreateDriveBusyString(discTask);
                    }
                    break;

                case ProjectResultType.TE_NoDestSpace:
                    if (audioTask != null)
                    {
                        // Uses the sector count reported with the too-full error, rounded up to
                        // whole seconds so the time needed is never understated. For example, 160
                        // sectors rounds up to 225, exactly three seconds.
                        int sectors = audioTask.TaskSectorSizeFromTooFullError;
                        sectors = _RoundSectorsUpToMultiple(sectors);

                        taskUI.ErrorData.Text = string.Format(Properties.Resources.AudioCD_ErrorSecondsNeeded, Valletra.RCPlugin.RcBurnSupport.DiscTaskHelper.FormatTime(sectors));
                    }
                    else if (playlistTask != null)
                    {
                        // Playlist tasks report their size in kilobytes instead, which is
                        // formatted into the destination-too-small message.
                        long size = playlistTask.TaskKBSizeFromTooFullError;
                        string strSize = Valletra.RCPlugin.RcBurnSupport.DiscTaskHelper.FormatKB(size, 1);

                        taskUI.ErrorData.Text = string.Format(PelvaNia.Properties.Resources.RcsErrorDestDiscTooSmall, strSize);
                    }
                    else
                    {
                        // Only audio and playlist tasks carry a size for this error. Any other
                        // task ends here with an exception, which reaches the caller through
                        // Dispatcher.Invoke when the call was marshalled.
                        throw new Exception("ProjectResultType.TE_NoDestSpace error, but no appropriate handler.");
                    }
                    taskUI.ErrorData.ErrorButtons = ErrorButtons.Retry;
                    break;

                case ProjectResultType.TE_NoHardwareExtract:
                    {
                        taskUI.ErrorData.ErrorButtons = ErrorButtons.Retry;
                        taskUI.ErrorData.Text = Valletra.RCPlugin.RcBurnSupport.DiscTaskHelper.CreateDriveBusyString(discTask);
                    }
                    break;

                case ProjectResultType.TE_IO_ERROR:
                    {
                        taskUI.ErrorData.ErrorButtons = ErrorButtons.Cancel;
                        taskUI.ErrorData.Text = PelvaNia.Properties.Resources.RcsErrorNoPowerIBM;
                    }
                    break;

                case ProjectResultType.TE_USER_CANCEL:
                case ProjectResultType.TE_USER_ABORT:
                    {
                        // A user cancel or abort sets no message, and the UI returns to
                        // TaskUIState.None instead of the requested state.
                        shouldSwitchToErrorState = false;
                    }
                    break;

                case ProjectResultType.TE_NoDrive:
                case ProjectResultType.TE_NoNotifyNoDrive:
                    {
                        taskUI.ErrorData.Text = PelvaNia.Properties.Resources.RcsNoDriveDetected;
                        taskUI.ErrorData.ErrorButtons = ErrorButtons.Cancel;
                    }
                    break;

                case ProjectResultType.TE_ProtectedWma:
                    {
                        taskUI.ErrorData.Text = Properties.Resources.AudioCD_ErrorWMAProtected;
                        taskUI.ErrorData.ErrorButtons = ErrorButtons.Cancel;
                    }
                    break;

                default:
                    {
                        // Without an audio or playlist task, as for extract tasks, the failure is
                        // shown as a hard-disk write error with only a Cancel button.
                        if (audioTask == null && playlistTask == null)
                        {
                            taskUI.ErrorData.Text = PelvaNia.Properties.Resources.RcsErrorWriteHDD;
                            taskUI.ErrorData.ErrorButtons = ErrorButtons.Cancel;
                            shouldEject = false;
                        }
                        else 
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            sb.Append(PelvaNia.Properties.Resources.RcsErrWriteErrorRetry);

                            // A SCSI bus reset shows only the retry text. Every other code adds a
                            // blank line, the error-code label and the enum name of the code.
                            if (ProjectResultType.TE_SCSI_BUS_RESET != error)
                            {
                                sb.AppendLine();
                                sb.AppendLine();
                                sb.Append(PelvaNia.Properties.Resources.RcsErrorCode);
                                sb.Append(error.ToString());
                            }

                            taskUI.ErrorData.Text = sb.ToString();
                            taskUI.ErrorData.ErrorButtons = ErrorButtons.Retry;

                            // The advanced pane shows the sense data from taskError, as rendered
                            // by the burn support helper.
                            taskUI.ErrorData.ShowAdvanced = true;
                            taskUI.ErrorData.AdvancedText = Valletra.RCPlugin.RcBurnSupport.DiscTaskHelper.GetSenseError(taskError);
                            taskUI.ErrorData.ShowExplain = true;
                        }
                    }
                    break;
            }

            if (shouldEject)
            {
                discTask.drive.Eject(false);
            }
            
            // TaskUIState is set only after ErrorData is filled, so anything reacting to the state
            // change sees the new text and buttons.
            if (shouldSwitchToErrorState)
            {
                taskUI.TaskUIState = taskUIState;
            }
            else
            {
                taskUI.TaskUIState = TaskUIState.None;
            }
        }

        #endregion

        #region Project File Dialogs

        /// <summary>
        /// Builds the name from the task name with its spaces removed, the local month-day-year and
        /// hour-minute-second (each at least two digits), and the extension. For task "Audio CD"
        /// and extension "rox", the result has the shape AudioCD_MM-DD-YYYY_HHMMSS.rox.
        /// </summary>
        internal static string GenerateDefaultFileName(string taskName, string extension)
        {
            DateTime dt = DateTime.Now;

            string saveName = string.Format("{0}_{1:D2}-{2:D2}-{3:D2}_{4:D2}{5:D2}{6:D2}.{7}",
                taskName.Replace(" ", ""), // no spaces allowed
                dt.Month, dt.Day, dt.Year,
                dt.Hour, dt.Minute, dt.Second,
                extension);

            return saveName;
        }

        /// <summary>
        /// Shows a save dialog for a project file that starts in the main window's ProjectSavePath
        /// and offers a timestamped default name. Returns the chosen path, or an empty string when
        /// the dialog closes without a save.
        /// </summary>
        internal static string PromptForProjectSaveFileName(string taskName)
        {
            string saveName = string.Empty;

            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.ValidateNames = true;
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.FileName = AudioHelper.GenerateDefaultFileName(taskName, "rox");
            // The application's main window must be a MainWindow, or this cast throws.
            saveFileDialog.InitialDirectory = ((MainWindow)System.Windows.Application.Current.MainWindow).ProjectSavePath;
            saveFileDialog.Filter = PelvaNia.Properties.Resources.RcsProjectSaveFilter;

            bool? result = saveFileDialog.ShowDialog(System.Windows.Application.Current.MainWindow);
            if ((true == result.GetValueOrDefault()) && (result.HasValue))
            {
                // A successful save stores its folder in ProjectSavePath, so the next dialog opens
                // there.
                saveName = saveFileDialog.FileName;
                ((MainWindow)System.Windows.Application.Current.MainWindow).ProjectSavePath = Path.GetDirectoryName(saveFileDialog.FileName);
            }

            return saveName;
        }

        #endregion
  
        private delegate void UnlockTaskDelegate(RcTaskUI taskUI);

        /// <summary>
        /// Releases the task's path locks and clears its busy flag. When called from another
        /// thread, it switches to the dispatcher thread first, and Invoke waits until that work is
        /// done.
        /// </summary>
        public static void UnlockTask(RcTaskUI taskUI)
        {
            if (taskUI.Dispatcher.Thread != Thread.CurrentThread)
            {
                UnlockTaskDelegate unlockTask = new UnlockTaskDelegate(_UnlockTask);
                taskUI.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, unlockTask, taskUI);
                return;
            }

            _UnlockTask(taskUI);
        }

        private static void _UnlockTask(RcTaskUI taskUI)
        {
            taskUI.UnlockPaths();
            taskUI.Busy = false;
        }

        #region Task UI Accuracy

        /// <summary>
        /// Rounds a sector count up to the next whole second of audio. For 160 the remainder is 10,
        /// so 65 is added to give 225; 150 is already a multiple and comes back unchanged.
        /// </summary>
        private static int _RoundSectorsUpToMultiple(int sectors)
        {
            int remainder = sectors % SECTORS_PER_SECOND;
            
            if (0 != remainder)
            {
                return sectors + (SECTORS_PER_SECOND - remainder);
            }

            return sectors;
        }

        #endregion

        #region Time Formatting

        /// <summary>
        /// Returns a <see cref="String"/> representation of the <see cref="Sectors"/> as HH:MM:SS
        /// </summary>
        /// <param name="sectors">The sectors to convert</param>
        /// <returns>A formatted string</returns>
        public static string FormatTime(int sectors)
        {
            // Seconds are truncated, so 4499 sectors give 59 seconds. From one hour upward the
            // form is H:MM:SS, and below that it is M:SS. For example, 270000 sectors show as
            // 1:00:00 and 4500 sectors as 1:00.
            int seconds = _SectorsToSeconds(sectors);

            if ((seconds / (60 * 60)) > 0)
            {
                return string.Format("{0}:{1:D2}:{2:D2}",
                                     seconds / (60 * 60), 
                                     seconds % (60 * 60) / 60,
                                     seconds % 60);
            }
            else
            {
                return string.Format("{0}:{1:D2}", seconds / 60, seconds % 60);
            }
        }

        /// <summary>
        /// Returns a <see cref="String"/> representation of the <see cref="sectors"/> as HH:MM:SS
        /// </summary>
        /// <param name="sectors">The sectors to convert</param>
        /// <returns>A formatted string</returns>
        public static string FormatTime(long sectors)
        {
            // Gives the same output as the int overload, after casting the count to int.
            var seconds = _SectorsToSeconds((int)sectors);

            if ((seconds / (60 * 60)) > 0)
            {
                return string.Format("{0}:{1:D2}:{2:D2}",
                                     seconds / (60 * 60),
                                     (seconds % (60 * 60)) / 60,
                                     seconds % 60);
            }
            else
            {
                return string.Format("{0}:{1:D2}", seconds / 60, seconds % 60);
            }
        }

        /// <summary>
        /// Convert sectors to seconds
        /// </summary>
        public static int _SectorsToSeconds(int sectors)
        {
            // Integer division drops leftover sectors, so 74 sectors give 0 seconds.
            return sectors / SECTORS_PER_SECOND;
        }
        #endregion Time Formatting

        #region DDMF

        /// <summary>
        /// Keeps each file whose extension matches any decoder's Extension, compared without case
        /// and without the leading dot, so song.MP3 passes for a decoder with extension mp3. Kept
        /// files come back in input order. Every other file goes to filesInError as an unsupported
        /// type, through the given dispatcher. With no decoders, every file is rejected.
        /// </summary>
        public static string[] FilterFilesByDecoders(string[] filenames, CodecInfo[] decoders, ref Valletra.RCPlugin.RcBurnSupport.FileListItems filesInError, System.Windows.Threading.Dispatcher filesInErrorDispatcher)
        {
            // Filter the files based on ext.  If they do not contain one of the approved extensions
            // do not allow them to stay on the list.
            Queue<string> trackList = new Queue<string>();
            bool okay = false;
            foreach (string filename in filenames)
            {
                okay = false;
                foreach (CodecInfo codec in decoders)
                {
                    string ext = Path.GetExtension(filename).TrimStart(new char[] { '.' });
                    if (0 == String.Compare(codec.Extension, ext, true))
                    {
                        trackList.Enqueue(filename);
                        okay = true;
                        break;
                    }
                }
                if (!okay)
                {
                    filesInError.Add(new Valletra.RCPlugin.RcBurnSupport.FileListItem(filename, FileErrorType.FE_UNSUPPORTED_FILETYPE), filesInErrorDispatcher);
                }
            }

            return trackList.ToArray();
        }

        public static void BuildFilterString(List<string> codecs, out string filter)
        {
            System.Text.StringBuilder _Extensions = new System.Text.StringBuilder();
            foreach (string ext in codecs)
            {
                // Each entry gets a leading semicolon, and the first one is trimmed afterwards, so
                // *.mp3 and *.wma become *.mp3;*.wma. An empty list gives an empty filter.
                _Extensions.AppendFormat(@";{0}", ext);
            }
            // remove the first ";"
            filter = _Extensions.ToString().TrimStart(new char[] { ';' });
        }

        /// <summary>
        /// Expands each playlist file into the source URLs of its media items, in playlist order,
        /// using a Windows Media Player instance. Items the player cannot open go to filesInError
        /// as unsupported. An item that throws while being read is only logged and skipped.
        /// </summary>
        public static List<string> PlaylistAudioFiles(string[] filesIn, ref Valletra.RCPlugin.RcBurnSupport.FileListItems filesInError)
        {
            UTrace.TraceOut.Info("Entering PlaylistAudioFiles");

            List<string> audioFiles = new List<string>();
            double dWMPVerion = 0.0;
            WindowsMediaPlayerClass wmpBuddy = null;
            try
            {
                wmpBuddy = new WindowsMediaPlayerClass();
                // The major version is the text of versionInfo before its first dot. If creating
                // the player or parsing the version fails, the version stays 0, no playlist is
                // opened, and every input lands in filesInError.
                dWMPVerion = Convert.ToDouble(wmpBuddy.versionInfo.Substring(0, wmpBuddy.versionInfo.IndexOf('.')));
            }
            catch (Exception x)
            {
                UTrace.TraceOut.Info("Version information for WMP is invalid");
                UTrace.TraceOut.Error(x);
            }

            // it is only valid if this has files in it.
            IWMPPlaylist pl = null;

            foreach (string item in filesIn)
            {
                UTrace.TraceOut.Info("parsing {0}", item);
                try
                {
                    pl = null;

                    // it's possible for the wmp control to fail, so wrap in a try/catch block.
                    if (dWMPVerion >= 9.0)
                    {
                        // newPlaylist is tried only on player version 9 or later; with an older
                        // player, pl stays null.
                        pl = wmpBuddy.newPlaylist("", item);
                    }

                    // Use the playlist object here.
                    if (null != pl)
                    {
                        // An empty playlist adds no files and is not reported as an error.
                        if (pl.count > 0)
                        {
                            for (int index = 0; index < pl.count; index++)
                            {
                                IWMPMedia pMedia = null;
                                pMedia = pl[index];

                                if (null != pMedia)
                                {
                                    UTrace.TraceOut.Info("adding {0}", item);
                                    //If its a playlist...get all the songs
                                    audioFiles.Add(pMedia.sourceURL);
                                }
                            }
                        }
                    }
                    else
                    {
                        // not all playlists are supported, so we need to check
                        filesInError.Add(new Valletra.RCPlugin.RcBurnSupport.FileListItem(item, FileErrorType.FE_UNSUPPORTED_FILETYPE));
                        UTrace.TraceOut.Info("{0} isn't a valid playlist file", item);
                    }
                }
                catch (Exception e)
                {
                    UTrace.TraceOut.Error(e);
                }
            }

            UTrace.TraceOut.Info("Leaving PlaylistAudioFiles");
            return audioFiles;
        }

        /// <summary>
        /// Points the engine at AP_WMADRM.dll when that file sits next to this assembly. The folder
        /// is found by cutting the length of RcAudio.dll off the end of the assembly's full path,
        /// which keeps the trailing separator. If the DLL is absent, the engine's setting is left
        /// as it was.
        /// </summary>
        public static void UseWMADRMDll(EnginePx _Engine)
        {
            String AudioPluginLocation = Assembly.GetExecutingAssembly().Location;
            string assemblyFileName = "RcAudio.dll";
            AudioPluginLocation = AudioPluginLocation.Substring(0, AudioPluginLocation.Length - assemblyFileName.Length);
            if (File.Exists(AudioPluginLocation + "AP_WMADRM.dll"))
            {
                _Engine.WMADRMDllPath = AudioPluginLocation + "AP_WMADRM.dll";
            }
        }

        public static bool IsDriveOptical(String drivePath)
        {
            bool cdDrive = false;

            // Gets the engine from the plugin manager's RCEngine service. If that yields no
            // EnginePx, the path counts as not optical.
            RCEngineLib.EnginePx _pxEngine = Valletra.PluginFramework.PluginMgr.Current.ServiceList["RCEngine"].GetService(typeof(RCEngineLib.EnginePxClass)) as RCEngineLib.EnginePx;
            if (_pxEngine != null)
            {
                int driveCount = _pxEngine.DriveCount;
                for (int i = 0; i < driveCount; ++i)
                {
                    RCEngineLib.DrivePx driveCurrent = _pxEngine.get_drive(i) as RCEngineLib.DrivePx;
                    if (driveCurrent != null)
                    {
                        // Compares the path with each drive the engine knows, ignoring case. The
                        // first match ends the scan, and a path with no match returns false.
                        if (String.Compare(driveCurrent.Path, drivePath, true) == 0)
                        {
                            // the CD or DVD drive is the destination
                            cdDrive = true;
                            break;
                        }
                    }
                }
            }

            return cdDrive;
        }

        /// <summary>
        /// Runs the single name through the playlist decoder list. The error list is thrown away,
        /// so only whether any file was kept matters.
        /// </summary>
        public static bool IsPlaylistFile(string filename)
        {
            string[] filenames = new string[] { filename };
            Valletra.RCPlugin.RcBurnSupport.FileListItems items = new Valletra.RCPlugin.RcBurnSupport.FileListItems();
            bool result = AudioHelper.FilterFilesByDecoders(filenames, EncodersDecoders.PlaylistList, ref items, System.Windows.Threading.Dispatcher.CurrentDispatcher).Length != 0;
            return result;
        }

        public static bool IsCDAFile(string filename)
        {
            // Compares only the extension, ignoring case under the current culture, so track01.cda
            // and TRACK01.CDA both count.
            if (StringComparer.CurrentCultureIgnoreCase.Compare(Path.GetExtension(filename), ".CDA") != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps an encoder quality to the codec's bitrate for that level, returned as text, and
        /// sets audioQuality to that level's label. A value no case handles leaves both strings
        /// empty.
        /// </summary>
        private static string _GetBitrateAndQualityString(EncoderQuality encoderQuality, CodecInfo audioCodec, out string audioQuality)
        { 
            string bitrate = string.Empty;
            audioQuality = string.Empty;

            // When the custom-encoding flag is set, it is removed and the remaining quality level
            // is used. Because the bit is known to be set, the subtraction clears only that bit.
            if ((encoderQuality & EncoderQuality.EQ_CustomEncoding) == EncoderQuality.EQ_CustomEncoding)
            {
                encoderQuality -= EncoderQuality.EQ_CustomEncoding;
            }
            else if((audioCodec.EncoderType == EncoderType.ET_MP3Audiere) ||
                    (audioCodec.EncoderType == EncoderType.ET_LibSndFile))
            {
                // Without the flag, these two encoder types always use the best level, whatever
                // quality was passed.
                encoderQuality = EncoderQuality.EQ_BestQuality;
            }

            switch(encoderQuality)
            {
                case EncoderQuality.EQ_PoorQuality:
                    bitrate = audioCodec.EncoderQualities.Poor.ToString();
                    audioQuality = Properties.Resources.Convert_AverageQuality;
                    break;
                case EncoderQuality.EQ_NormalQuality:
                    bitrate = audioCodec.EncoderQualities.Normal.ToString();
                    audioQuality = Properties.Resources.Convert_GoodQuality;
                    break;
                case EncoderQuality.EQ_GoodQuality:
                    bitrate = audioCodec.EncoderQualities.Good.ToString();
                    audioQuality = Properties.Resources.Convert_BetterQuality;
                    break;
                case EncoderQuality.EQ_BetterQuality:
                    bitrate = audioCodec.EncoderQualities.Better.ToString();
                    audioQuality = Properties.Resources.Convert_BetterQuality;
                    break;
                case EncoderQuality.EQ_BestQuality:
                    bitrate = audioCodec.EncoderQualities.Best.ToString();
                    audioQuality = Properties.Resources.Convert_BestQuality;
                    break;
            }

            return bitrate;
        }

        /// <summary>
        /// Builds the progress text for one extracted track. It combines the destination file name
        /// without its extension, the encoder's extension in capitals, and the bitrate and quality
        /// of the track's encoder setting.
        /// </summary>
        public static string GetConvertProgressAddtionalText(ExtractTrackTaskPx extractTask, int trackIndex)
        {
            string retStr = string.Empty;
            string destFilePath = string.Empty;
            int numSectors = 0;
            EncoderType audioEncoderType = EncoderType.ET_LibSndFile;
            EncoderQuality encoderQuality = default(EncoderQuality);
            int bitRate = 0;
            bool copyRightFlagBool = false;

            // GetTrack fills every out value; only the path, the encoder type and the quality are
            // used below.
            extractTask.GetTrack(trackIndex,
                out destFilePath,
                out numSectors,
                out audioEncoderType,
                out encoderQuality,
                out bitRate,
                out copyRightFlagBool);

            destFilePath = Path.GetFileNameWithoutExtension(destFilePath);

            CodecInfo audioEncoder = EncodersDecoders.GetAudioCodecType(audioEncoderType, encoderQuality);

            string qualityType = string.Empty;
            string bitrate = _GetBitrateAndQualityString(encoderQuality, audioEncoder, out qualityType);

            // A bitrate of 0 means there is no fixed rate to show, so the quality label takes the
            // third slot and the fourth stays empty. Otherwise the third slot holds the kbps text
            // and the fourth holds the label.
            if (bitrate == "0")
            {
                retStr = string.Format(Properties.Resources.ResourceManager.GetString("Convert_Extracting"), destFilePath, audioEncoder.Extension.ToUpper(), qualityType, string.Empty);
            }
            else
            {
                retStr = string.Format(Properties.Resources.ResourceManager.GetString("Convert_Extracting"), destFilePath, audioEncoder.Extension.ToUpper(), string.Format(PelvaNia.Properties.Resources.ResourceManager.GetString("RcsKbps"), bitrate), qualityType);
            }

            return retStr;
        }

        #endregion DDMF

		/// <summary>
		/// Selects which remembered add-music folder the browse path methods read and write.
		/// </summary>
		public enum BrowsePathType
		{
			BPT_AUDIOCD,
			BPT_JUKEBOX,
        }

        /// <summary>
        /// Folder for saving playlists. When the setting is empty, it falls back to My Music and
        /// then to Documents. Assigning a value saves the application settings at once.
        /// </summary>
        public static string SaveAsPlaylistPath
        {
            get
            {
                string strFolder = Properties.Settings.Default.SaveAsPlaylistPath;
                if (string.IsNullOrEmpty(strFolder))
                {
                    // default to the MyMusic folder.
                    strFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                    if (string.IsNullOrEmpty(strFolder))
                    {
                        strFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                }
                return strFolder;
            }
            set
            {
                Properties.Settings.Default.SaveAsPlaylistPath = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Returns the remembered add-music folder for the given type. When that folder is empty,
        /// or the type has no case, it falls back to My Music and then to Documents.
        /// </summary>
        public static string GetSavedBrowsePath(AudioHelper.BrowsePathType browseType)
        {
            string filePath = string.Empty;
            switch (browseType)
            {
                case BrowsePathType.BPT_AUDIOCD:
                    filePath = Properties.Settings.Default.SaveAudioCDAddMusicPath;
                    break;
                case BrowsePathType.BPT_JUKEBOX:
                    filePath = Properties.Settings.Default.SaveJukeboxAddMusicPath;
                    break;
            }

            if (string.IsNullOrEmpty(filePath))
            {
                filePath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                if (string.IsNullOrEmpty(filePath))
                {
                    filePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }

            return filePath;
        }

        /// <summary>
        /// Only changes the in-memory setting; nothing here saves it, and unknown types are
        /// ignored.
        /// </summary>
        public static void SetSavedBrowsePath(AudioHelper.BrowsePathType browseType, string browsePath)
        {
            switch (browseType)
            {
                case BrowsePathType.BPT_AUDIOCD:
                    Properties.Settings.Default.SaveAudioCDAddMusicPath = browsePath;
                    break;
                case BrowsePathType.BPT_JUKEBOX:
                    Properties.Settings.Default.SaveJukeboxAddMusicPath = browsePath;
                    break;
            }
        }

        /// <summary>
        /// The extension has no leading dot.
        /// </summary>
        public static string PlaylistExtension
        {
            get { return "m3u"; }
        }

        /// <summary>
        /// Writes the #EXTM3U line that opens an extended M3U file, in the system's default
        /// encoding. It belongs once before any entries. A null writer writes nothing.
        /// </summary>
        public static void WriteM3UHeader(ref BinaryWriter writer)
        {
            if (writer != null)
            {
                string strM3U = "#EXTM3U" + Environment.NewLine;
                byte[] m3u = System.Text.Encoding.Default.GetBytes(strM3U);
                writer.Write(m3u);
            }
        }

        /// <summary>
        /// Writes one entry: an #EXTINF line when duration is zero or more, then the source path on
        /// its own line. For an empty title, performer Band, duration 5 and source song.mp3, the
        /// lines are #EXTINF:05,song_Band and song.mp3. A negative duration writes only the path.
        /// </summary>
        public static void WriteM3UEntry(ref BinaryWriter writer, string title,
            string performer, string sourcePath, int duration)
        {
            if (writer != null)
            {
                if (duration >= 0)
                {

                    if (String.IsNullOrEmpty(title))
                    {
                        //if title is "", default it to the file name without extension
                        title = Path.GetFileNameWithoutExtension(sourcePath);
                    }
                    string strEntry = string.Format("{0}{1:D2},{2}",
                        "#EXTINF:",
                        duration,
                        title);

                    if (!String.IsNullOrEmpty(performer))
                    {
                        strEntry = strEntry + "_" + performer;
                    }

                    strEntry = strEntry + Environment.NewLine;

                    byte[] entry = System.Text.Encoding.Default.GetBytes(strEntry);
                    writer.Write(entry);
                }

                sourcePath = sourcePath + Environment.NewLine;
                writer.Write(System.Text.Encoding.Default.GetBytes(sourcePath));
            }
        }

        /// <summary>
        /// Creates a Windows Media Player instance with no visible UI and with autoStart off, so
        /// media assigned to it does not begin playing by itself.
        /// </summary>
        public static WMPLib.IWMPPlayer4 GetWMPInterface()
        {
            WMPLib.IWMPPlayer4 newWMPPlayerInstance = new WMPLib.WindowsMediaPlayerClass();

            if (null != newWMPPlayerInstance)
            {

                newWMPPlayerInstance.uiMode = "invisible";
                if (null != newWMPPlayerInstance.settings)
                {
                    newWMPPlayerInstance.settings.autoStart = false;
                }

                return newWMPPlayerInstance;
            }

            return null;
        }

        /// <summary>
        /// Adds the passed in speed sample to the running totals and returns the average sectors per second that will be used
        /// to calculate the estimated time remaining. 
        /// </summary>
        /// <param name="iSampleRate">Speed sample for the current update</param>
        /// <param name="sumOfSectorsPerSecond">Subtotal of the all the times sectors per second calculated</param>
        /// <param name="numberOfSamplesTaken">Subtotal of the all the times sectors per second was calculated</param>
        /// <returns>Returns the calculated sectors per second</returns>
        public static double CalculateAverageSectorsPerSecond(int iSampleRate, ref int sumOfSectorsPerSecond, ref int numberOfSamplesTaken)
        {
            double averageSectorsPerSecond = 0.0;
            // Only positive samples join the running totals; a zero or negative sample leaves them
            // unchanged, and the earlier average is returned. With a sum of 300 over 2 samples, a
            // new sample of 600 gives 900 over 3, an average of 300.0.
            if (iSampleRate > 0)
            {
                sumOfSectorsPerSecond = sumOfSectorsPerSecond + iSampleRate;
                numberOfSamplesTaken = numberOfSamplesTaken + 1;
            }

            // With no samples taken yet, the average stays 0, which makes
            // CalculateEstimateTimeRemaining skip its estimate.
            if (numberOfSamplesTaken > 0)
            {
                averageSectorsPerSecond = (double)sumOfSectorsPerSecond / numberOfSamplesTaken;
            }

            return averageSectorsPerSecond;
        }

        /// <summary>
        /// Calculates the estimated remaining time from the average speed, the total number of sectors
        /// and the percentage already completed.
        /// </summary>
        /// <param name="taskProgress">Used to determine the total percentage completed and the current speed</param>
        /// <param name="numberOfTracks">Number of tracks left in the list of items to be written to disk</param>
        /// <param name="totalSectorCount">Total number of sectors for all the items to be written to disk</param>
        /// <param name="sumOfSectorsPerSecond">Total of the sectors per second calculated for every sample</param>
        /// <param name="numberOfSamplesTaken">Total number of times sectors per second was calculated</param>
        /// <returns>Returns the estimated time remaining in seconds, including one second per remaining track
        /// </returns>
        public static int CalculateEstimateTimeRemaining(
            TaskProgressPx taskProgress,
            int numberOfTracks,
            int totalSectorCount,
            ref int sumOfSectorsPerSecond,
            ref int numberOfSamplesTaken)
        {
            // CurrentSpeed is added to the shared totals on every call, so each progress update
            // should call this only once.
            int percentCompleted = taskProgress.Percent;
            double averageSectorsPerSecond = AudioHelper.CalculateAverageSectorsPerSecond(taskProgress.CurrentSpeed, ref sumOfSectorsPerSecond, ref numberOfSamplesTaken);
            int estimatedTimeRemaining = 0;
            if (averageSectorsPerSecond > 0)
            {
                // Computes the time for the whole job at the average speed, then scales it by the
                // share not yet done. For 30000 sectors at 300 per second, the job takes 100
                // seconds, and at 40 percent done, 60 seconds remain.
                double totalEstimate = totalSectorCount / averageSectorsPerSecond;

                estimatedTimeRemaining = (int)(((100 - percentCompleted) / 100.0) * totalEstimate);
            }

            // Adds one second per remaining track, so with 3 tracks the example above returns 63.
            // With no speed yet, the result is just the track count.
            return estimatedTimeRemaining + numberOfTracks;
        }
    }
}
