/*
 * Keeps the list of audio tracks shown in the UI in step with the burn engine's audio task. Each
 * import path creates a track through the task and fills its CD-Text from media metadata,
 * pipe-separated info or a quick-find item. It then appends the track at the end of the task and,
 * only if that succeeds, wraps it in a TrackInfoItem and adds it to the observable collection on
 * the UI dispatcher's thread. Afterwards the task's used size is read back and published through
 * ContainerSizeSectorsChanged, and failed files go into a caller-supplied FileListItems. Most
 * public operations are wrapped in busy begin/end events.
 */
using RCEngineLib;
using System;
using System.IO;
using System.Collections.ObjectModel;
using Valletra.RCPlugin.RcBurnSupport;
using System.Threading;
using System.Windows.Threading;
using UTrace;
using RcAudio;
using System.Collections.Generic;

namespace RcAudio
{
    /// <summary>
    /// Delegate for containersize changed events.
    /// </summary>
    public delegate void ContainerSizeSectorsChangedEventHandler( object sender, ContainerSizeSectorsChangedEventArgs e );
    /// <summary>
    /// Parameterless notifications; TrackInfoItems raises the TrackContainer pair through
    /// OnContainerBusyBegin and OnContainerBusyEnd around its add, import and move operations.
    /// </summary>
    public delegate void FileContainerBusyBeginEventHandler();
    public delegate void FileContainerBusyEndEventHandler();
    public delegate void TrackContainerBusyBeginEventHandler();
    public delegate void TrackContainerBusyEndEventHandler();

    /// <summary>
    /// Carries the size in sectors that was read from the audio task when ContainerSizeSectors was
    /// set; the value is fixed at construction.
    /// </summary>
    public class ContainerSizeSectorsChangedEventArgs : EventArgs
    {
        private readonly long _ContainerSizeSectors;

        public ContainerSizeSectorsChangedEventArgs(long sizeSeconds)
        {
            _ContainerSizeSectors = sizeSeconds;
        }

        public long ContainerSizeSectors
        {
            get{ return _ContainerSizeSectors; }
        }
    }

    /// <summary>
    /// Owns the displayed track collection and sends every addition through the audio task first,
    /// so a TrackInfoItem only appears after the engine has accepted its track.
    /// </summary>
    public class TrackInfoItems
    {
        /// <summary>
        /// Raised from the ContainerSizeSectors setter on each assignment, including when the size
        /// did not change.
        /// </summary>
        public event ContainerSizeSectorsChangedEventHandler ContainerSizeSectorsChanged;
        public event TrackContainerBusyBeginEventHandler OnContainerBusyBegin;
        public event TrackContainerBusyEndEventHandler OnContainerBusyEnd;

        /// <summary>
        /// After _Display this mirrors the task's tracks in task order; single adds append at the
        /// end, which matches AddFileToAudioTask inserting at the last index.
        /// </summary>
        private ObservableCollection<TrackInfoItem> _DisplayedFiles;
        private ReadOnlyObservableCollection<TrackInfoItem> _ReadonlyDisplayedFiles;

        private String _CurrentMediaPath;

        /// <summary>
        /// The engine-side track list; TrackCount, Used and GetTrack are read from it, and the
        /// displayed items wrap its tracks.
        /// </summary>
        private AudioTaskPx _AudioTask;

        /// <summary>
        /// Last value read from _AudioTask.Used; only UpdateContainerSize or an outside call to the
        /// setter changes it.
        /// </summary>
        private long _ContainerSizeSectors;

        public TrackInfoItems(AudioTaskPx task)
        {
            if (OnContainerBusyBegin != null)
            {
                OnContainerBusyBegin();
            }

            _CurrentMediaPath   = @"\";
            _DisplayedFiles     = new ObservableCollection<TrackInfoItem>();
            // The read-only wrapper shares the same list, so it sees every Add, Clear and Move
            // made on _DisplayedFiles.
            _ReadonlyDisplayedFiles = new ReadOnlyObservableCollection<TrackInfoItem>(_DisplayedFiles);
            _AudioTask          = task;

            if (OnContainerBusyEnd != null)
            {
                OnContainerBusyEnd();
            }
        }

        /// <summary>
        /// Handlers run synchronously on the thread that set ContainerSizeSectors, which can be a
        /// worker thread, because the size update is not marshalled to the dispatcher.
        /// </summary>
        protected virtual void OnContainerSizeSectorsChanged(ContainerSizeSectorsChangedEventArgs args)
        {
            if (ContainerSizeSectorsChanged != null)
            {
                ContainerSizeSectorsChanged(this, args);
            }
        }

        /// <summary>
        /// Import Different Audio Files
        /// </summary>
        /// <param name="mediaPath"> our assinged location to build the project </param>
        /// <param name="sourceFiles"> full SourcePath of files </param>
        /// <param name="callingUIThread"> our calling UI thread </param>
        public void AddFiles(string mediaPath, string[] sourceFiles, ref FileListItems fli, Dispatcher callingUIThread)
        {
            //call on busy begin
            if (OnContainerBusyBegin != null)
            {
                OnContainerBusyBegin();
            }

            // The enum's zero value; _AddFile always assigns it through its out parameter before
            // the switch reads it.
            ProjectResultType prjResult = new ProjectResultType();

            FileSystemInfo fsi;
            // Each path is handled on its own: a failure is reported to fli and the loop goes on
            // with the next path.
            foreach (string file in sourceFiles)
            {
                //if file is na folder, continue with next file in the array
                fsi = new FileInfo(file);
                // A path is skipped only when it exists as a directory and its attributes are
                // exactly Directory; a folder that carries other attribute bits as well still goes
                // to _AddFile.
                if (!Directory.Exists(file) || fsi.Attributes != FileAttributes.Directory)
                {
                    // The size is refreshed after every path that is tried, so
                    // ContainerSizeSectorsChanged fires once per file and once more after the
                    // loop.
                    _AddFile(file, callingUIThread, out prjResult);
                    UpdateContainerSize();                    
                }
                else
                {
                    continue;
                }
                // Maps the engine result to the error-list entry: project full, unsupported WMV
                // and corrupt project become FILE_PROTECTED, format errors keep the engine code
                // itself, and a missing file becomes FILE_NOT_FOUND. MC_E_NOERROR and any other
                // value fall to default and are not reported.
                switch (prjResult)
                {
                    case ProjectResultType.MC_FULL_PROJECTISFULL:            //-536861694
                    case ProjectResultType.MC_E_WMVTRACK_NOT_SUPPORTED:      //-536861688
                    case ProjectResultType.MC_E_PROJECTCORRUPT:              //-536860415
                        fli.Add(new FileListItem(file, FileErrorType.FILE_PROTECTED), callingUIThread);
                        continue;
                    case ProjectResultType.INCORRECT_FORMAT:                 //-536861695
                    case ProjectResultType.MC_E_UNSUPPORTED_AUDIO_FORMAT:    //-536861692
                    case ProjectResultType.MC_TRACK_UNKNOWN_FORMAT:          //-536861691
                        fli.Add(new FileListItem(file, prjResult), callingUIThread);
                        continue;
                    case ProjectResultType.FILE_NOT_FOUND:                   //-536861693
                        fli.Add(new FileListItem(file, FileErrorType.FILE_NOT_FOUND), callingUIThread);
                        continue;
                    default:
                        break;
                }
            }

            // Display rebuilds the whole collection from the task, so the list matches task order
            // even though each _AddFile has already appended its own item.
            UpdateContainerSize();
            Display(this.CurrentMediaPath, callingUIThread);
            if (OnContainerBusyEnd != null)
            {
                OnContainerBusyEnd();
            }
        }

        /// <summary>
        /// Takes pairs keyed 0 to Count-1, where [0] is the source path and [1] the pipe-separated
        /// track info; a gap in the keys throws KeyNotFoundException. Unlike the path overload, it
        /// raises no busy events and does not skip folders.
        /// </summary>
        public void AddFiles(Dictionary<int, string[]> files, ref FileListItems fli, Dispatcher callingUIThread)
        {
            ProjectResultType prt = new ProjectResultType();
            for (int i = 0; i < files.Count; i++)
            {
                string sourceFile = files[i][0];
                string fileInfo = files[i][1];

                _AddFile(sourceFile, fileInfo, callingUIThread, out prt);
                UpdateContainerSize();

                // Same result mapping as the path overload, with each entry reported under
                // sourceFile.
                switch (prt)
                {
                    case ProjectResultType.MC_FULL_PROJECTISFULL:            //-536861694
                    case ProjectResultType.MC_E_WMVTRACK_NOT_SUPPORTED:      //-536861688
                    case ProjectResultType.MC_E_PROJECTCORRUPT:              //-536860415
                        fli.Add(new FileListItem(sourceFile, FileErrorType.FILE_PROTECTED), callingUIThread);
                        continue;
                    case ProjectResultType.INCORRECT_FORMAT:                 //-536861695
                    case ProjectResultType.MC_E_UNSUPPORTED_AUDIO_FORMAT:    //-536861692
                    case ProjectResultType.MC_TRACK_UNKNOWN_FORMAT:          //-536861691
                        fli.Add(new FileListItem(sourceFile, prt), callingUIThread);
                        continue;
                    case ProjectResultType.FILE_NOT_FOUND:                   //-536861693
                        fli.Add(new FileListItem(sourceFile, FileErrorType.FILE_NOT_FOUND), callingUIThread);
                        continue;
                    default:
                        break;
                }
            }

            UpdateContainerSize();
            Display(this.CurrentMediaPath, callingUIThread);
        }
        
        /// <summary>
        /// Adds one quick-find track and returns the result through prt instead of an error list;
        /// the size is refreshed only on success. The list is not rebuilt, so the new item is the
        /// one _AddFile appended.
        /// </summary>
        public void AddFile(QuickFindItem qfi, out ProjectResultType prt, Dispatcher callingUIThread)
        {
            if (OnContainerBusyBegin != null)
            {
                OnContainerBusyBegin();
            }

            prt = ProjectResultType.MC_E_NOERROR;

            _AddFile(qfi, callingUIThread, out prt);

            if (prt == ProjectResultType.MC_E_NOERROR)
            {
                UpdateContainerSize();
            }
            
            if (OnContainerBusyEnd != null)
            {
                OnContainerBusyEnd();
            }
        }


        /// <summary>
        /// Add extracted .cda file
        /// </summary>
        /// <param name="qfi">QuickFindItem, of the cda file. for Artist, Album, Song name</param>
        /// <param name="extractedFile">Destination where cda file is extracted.</param>
        /// <param name="callingUIThread"></param>
        public void AddExtractedFile(QuickFindItem qfi, String extractedFile, ref FileListItems fli, Dispatcher callingUIThread)
        {
            if (OnContainerBusyBegin != null)
            {
                OnContainerBusyBegin();
            }

            ProjectResultType prt = new ProjectResultType();
            _AddExtractedFile(qfi, extractedFile, callingUIThread, out prt);
            // Only INCORRECT_FORMAT is written to fli, under qfi.Filename rather than the
            // extracted path; other failures leave no entry.
            switch (prt)
            {
                case ProjectResultType.INCORRECT_FORMAT:
                    {
                        UTrace.TraceOut.Info("Calling _FilesInError.Add({0})", qfi.Folder + System.IO.Path.DirectorySeparatorChar + qfi.Filename);

                        fli.Add(new FileListItem(qfi.Filename, prt), callingUIThread);

                        UTrace.TraceOut.Info("_FilesInError.Add returned.");
                    }
                    break;
            }

            // Refreshed whatever the result, unlike AddFile(QuickFindItem).
            UpdateContainerSize();
            
            if (OnContainerBusyEnd != null)
            {
                OnContainerBusyEnd();
            }

        }

        /// <summary>
        /// Display tracks with their file names for a given mediapath.
        /// </summary>
        /// <param name="mediaPath"></param>
        /// <param name="callingUIThread"></param>
        private void Display(string mediaPath, Dispatcher callingUIThread)
        {
            // Invoke is synchronous, so a caller on a worker thread waits until the UI thread has
            // rebuilt the list; the bound collection is thus only changed on the dispatcher's
            // thread.
            if (callingUIThread.Thread != Thread.CurrentThread)
            {
                DisplayDelegate displayDelegate = new DisplayDelegate(_Display);
                callingUIThread.Invoke(DispatcherPriority.Normal, displayDelegate, mediaPath);
            }
            else
            {
                _Display(mediaPath);
            }
        }

        /// <summary>
        /// Rebuilds from scratch: every TrackInfoItem is new, so values cached or set on the old
        /// items, such as Length or edited CD-Text, are dropped. mediaPath is not used, and every
        /// track of the task is listed by index.
        /// </summary>
        private void _Display(string mediaPath)
        {
            _DisplayedFiles.Clear();

            // Example: with TrackCount 3 the list becomes items for tracks 0, 1 and 2, in that
            // order.
            for (int i = 0; i < ((IAudioTaskPx)_AudioTask).TrackCount; i++)
            {
                TrackPx trackPx = ((IAudioTaskPx)_AudioTask).GetTrack(i);

                TrackInfoItem tii = new TrackInfoItem(trackPx);
                _DisplayedFiles.Add(tii);
            }
        }

        /// <summary>
        /// Rebuilds the list from the task, then reads and republishes the task's used size.
        /// </summary>
        public void Refresh(Dispatcher callingUIThread)
        {
            Display(CurrentMediaPath, callingUIThread);
            UpdateContainerSize();
        }

        public ObservableCollection<TrackInfoItem> DisplayedFiles
        {
            get { return _DisplayedFiles; }
        }

        public String CurrentMediaPath
        {
            get
            {
                return _CurrentMediaPath;
            }

            set
            {
                // A path that differs only in letter case counts as equal and is not stored, so
                // the old casing stays.
                if (StringComparer.CurrentCultureIgnoreCase.Compare(_CurrentMediaPath, value) != 0)
                {
                    _CurrentMediaPath = value;
                }
            }
        }

        /// <summary>
        /// ObservableCollection.Move takes the item at iItemA out and inserts it at iItemB,
        /// shifting the items in between; it is not an exchange. Example: moving 0 to 2 in A, B, C
        /// gives B, C, A. Only the displayed list changes, and a later Display brings back task
        /// order.
        /// </summary>
        public void SwapItems(int iItemA, int iItemB)
        {
            if (OnContainerBusyBegin != null)
            {
                OnContainerBusyBegin();
            }

            _DisplayedFiles.Move(iItemA, iItemB);

            if (OnContainerBusyEnd != null)
            {
                OnContainerBusyEnd();
            }
        }

        /// <summary>
        /// Expects trackInfo as up to eight fields, each ended by "|": title, performer,
        /// songwriter, the three Japanese counterparts, ISRC and pregap.
        /// </summary>
        private void _AddFile(String sourcePath, String trackInfo, Dispatcher callingUIThread, out ProjectResultType prt)
        {
            prt = ProjectResultType.MC_E_NOERROR;

            TrackPx track = _AudioTask.CreateTrack(sourcePath, true);				

            String tiTitle      = String.Empty;
            String tiPerformer  = String.Empty;
            String tiSongwriter = String.Empty;
            String tiTitleJPN      = String.Empty;
            String tiPerformerJPN  = String.Empty;
            String tiSongwriterJPN = String.Empty;
            String tiIsrc        = String.Empty;
            String tiIndex       = String.Empty;

            long   lInd          = 0;
            int    iPosCharFound;

            // Each pass cuts out the text before the first "|" and removes it together with the
            // separator. Example: "Song|Band|Writer|||||2|" yields Song, Band, Writer, four empty
            // fields and "2". Text after the last "|" is dropped, and fields past the eighth are
            // counted but ignored.
            while ((iPosCharFound = trackInfo.IndexOf("|", 0)) > -1)
            {
                String strInfo = trackInfo.Substring(0, iPosCharFound);
                trackInfo = trackInfo.Remove(0, iPosCharFound + 1);
                switch (lInd)
                {
                    case 0:
                        tiTitle = strInfo;
                        break;
                    case 1:
                        tiPerformer = strInfo;
                        break;
                    case 2:
                        tiSongwriter = strInfo;
                        break;
                    case 3:
                        tiTitleJPN = strInfo;
                        break;
                    case 4:
                        tiPerformerJPN = strInfo;
                        break;
                    case 5:
                        tiSongwriterJPN = strInfo;
                        break;
                    case 6:
                        tiIsrc = strInfo;
                        break;
                    case 7:
                        tiIndex = strInfo;
                        break;
                }
                lInd++;
            }
            // With no separator at all, the whole string becomes the title.
            if (lInd == 0) // no "|" found
            {
                tiTitle = trackInfo;
            }
            //Check If all cd-text and pregap are empty
            if (tiTitle.Length == 0 && tiPerformer.Length == 0 && tiSongwriter.Length == 0
                && tiTitleJPN.Length == 0 && tiPerformerJPN.Length == 0 && tiSongwriterJPN.Length == 0)
            {
                // ...to avoid strange characters and read the original name instead
                String strFileName = Path.GetFileNameWithoutExtension(sourcePath);
                // UseDBCS decides whether the file name fills the Japanese title or the plain
                // title; ISRC and pregap are not part of the emptiness check above.
                if (RcAudio.Properties.Settings.Default.UseDBCS)
                    tiTitleJPN = strFileName;
                else
                    tiTitle = strFileName;
                
            }

            track.SetCDText(tiTitle, tiPerformer, tiSongwriter);
            track.SetCDTextJPN(tiTitleJPN, tiPerformerJPN, tiSongwriterJPN);
            track.ISRC = tiIsrc;
            int iPregap;
            // An empty or non-numeric field leaves iPregap at 0, which then goes through
            // SecondsToSectors like any other value.
            Int32.TryParse(tiIndex, out iPregap);
            track.Pregap = (int)DiscTaskHelper.SecondsToSectors(iPregap);   // the project keeps the pregap in seconds
            // An exception from the insert or the UI add is traced and swallowed. prt keeps what
            // it held, which is MC_E_NOERROR if InsertTrack itself threw, so the caller reports
            // nothing for that file.
            try
            {
                prt = AddFileToAudioTask(ref track);
                if (prt == ProjectResultType.MC_E_NOERROR)
                {
                    AddFileToUICollection(track, callingUIThread);
                }
            }
            catch (Exception ex) { TraceOut.Error(ex); }			
        }

        /// <summary>
        /// Add file. This method is called when files are imported and when a track is created from a CD-ROM using RcCommon
        /// </summary>
        /// <param name="strFile">file path</param>
        private void _AddFile(String strFile, Dispatcher callingUIThread, out ProjectResultType prt)
        {
            prt = ProjectResultType.MC_E_NOERROR;

            TrackPx track = _AudioTask.CreateTrack(strFile, true);
            // When the engine found no title, Windows Media Player metadata fills all three
            // CD-Text fields; if the player or the media object is null, the track keeps what the
            // engine gave it.
            if (track.title.Length == 0)
            {
                WMPLib.IWMPPlayer4 wmpPlayer = AudioHelper.GetWMPInterface();

                if (wmpPlayer != null)
                {
                    WMPLib.IWMPMedia wmpMedia = wmpPlayer.newMedia(strFile);

                    if (wmpMedia != null)
                    {
                        // Title, Author and WM/Composer map to title, performer and songwriter;
                        // whatever getItemInfo returns is stored, empty strings included.
                        track.SetCDText(wmpMedia.getItemInfo("Title"),
                            wmpMedia.getItemInfo("Author"),
                            wmpMedia.getItemInfo("WM/Composer"));
                    }
                }
            }

            

            try
            {
                prt = AddFileToAudioTask(ref track);
            
                if (prt == ProjectResultType.MC_E_NOERROR)
                {
                    AddFileToUICollection(track, callingUIThread);
                }
            }
            catch (Exception ex) { TraceOut.Error(ex); }
        }

        /// <summary>
        /// Add the quickfind item in audio cd to the tracks list
        /// </summary>
        /// <param name="qfi"></param>
        /// <param name="callingUIThread"></param>
        /// <param name="prt"></param>
        private void _AddFile(QuickFindItem qfi, Dispatcher callingUIThread, out ProjectResultType prt)
        {
            prt = ProjectResultType.MC_E_NOERROR;

            bool result = true;

            if (result)
            {
                // The track is created from qfi.Filename, and its CD-Text comes from the
                // quick-find name, artist and composer, with no media-player lookup.
                TrackPx track = _AudioTask.CreateTrack(qfi.Filename, false);

                //removed setting to 'Track xx' here because
                //setting sPerformer = Track, confused users, and setting sTitle = Track
                //is unnecessary since sPerformer = Track
                String tiTitle = qfi.Name;
                String tiPerformer = qfi.Artist;
                String tiSongwriter = qfi.Composer;

                
                track.SetCDText(tiTitle, tiPerformer, tiSongwriter);

                try
                {
                    prt = AddFileToAudioTask(ref track);
                
                    if (prt == ProjectResultType.MC_E_NOERROR)
                    {
                        AddFileToUICollection(track, callingUIThread);
                    }
                }
                catch (Exception ex) { TraceOut.Error(ex); }
            }
        }

        /// <summary>
        /// Works in conjuction with AddFileToAudioTask(). Used to add a track with a delegate if necessary.
        /// </summary>
        /// <param name="track"></param>
        /// <returns></returns>
        private void AddFileToUICollection(TrackPx trackPx, Dispatcher callingUIThread)
        {
            // Same dispatcher check as Display: from a worker thread the append is marshalled with
            // a blocking Invoke, otherwise it runs inline.
            if (callingUIThread.Thread != Thread.CurrentThread)
            {
                AddFileToUICollectionDelegate addFileToUICollectionDelegate = new AddFileToUICollectionDelegate(_AddFileToUICollection);
                callingUIThread.Invoke(DispatcherPriority.Normal, addFileToUICollectionDelegate, trackPx);
            }
            else
            {
                _AddFileToUICollection(trackPx);
            }
        }


        /// <summary>
        /// Internal method for AddFileToUICollection.
        /// </summary>
        /// <param name="track"></param>
        /// <returns></returns>
        private void _AddFileToUICollection(TrackPx trackPx)
        {
            // Appends at the end, at the same position AddFileToAudioTask inserted at, so the list
            // stays in task order as long as only appends happen.
            _DisplayedFiles.Add(new TrackInfoItem(trackPx));
        }

        /// <summary>
        /// Add files after they are extracted from .cda file.
        /// </summary>
        /// <param name="extractedFile">File system part of complete file path. File path is where .cda file is extracted.</param>
        /// <param name="callingUIThread">Dispatcher object representing the UI thread that add the file to be stored with other tracks.</param>
        private void _AddExtractedFile(QuickFindItem qfi, String extractedFile, Dispatcher callingUIThread, out ProjectResultType prt)
        {
            prt = ProjectResultType.MC_E_NOERROR;

            TrackPx track = _AudioTask.CreateTrack(extractedFile, false);
            track.SetCDText(qfi.Name, qfi.Artist, qfi.Composer);

            // Unlike the other add paths, the insert is outside the try, so an exception from
            // AddFileToAudioTask reaches AddExtractedFile and skips its size update and busy-end
            // event.
            prt = AddFileToAudioTask(ref track);
            if (prt == ProjectResultType.MC_E_NOERROR)
            {
                try
                {
                    AddFileToUICollection(track, callingUIThread);
                }
                catch (Exception ex) { TraceOut.Error(ex); }
            }
        }

        #region ContainerSize
        
        /// <summary>
        /// The setter raises ContainerSizeSectorsChanged on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public long ContainerSizeSectors
        {
            get
            {
                return _ContainerSizeSectors;
            }
            set
            {
                _ContainerSizeSectors = value;
                ContainerSizeSectorsChangedEventArgs args = new ContainerSizeSectorsChangedEventArgs(_ContainerSizeSectors);
                OnContainerSizeSectorsChanged(args);
            }
        }

        /// <summary>
        /// Reads the task's Used figure directly, on whatever thread the caller is on.
        /// </summary>
        private void UpdateContainerSize()
        {
            ContainerSizeSectors = _AudioTask.Used;
        }
        #endregion
       
        #region Worker
        /// <summary>
        /// Signatures that let Dispatcher.Invoke call _Display and _AddFileToUICollection with one
        /// argument each.
        /// </summary>
        private delegate void DisplayDelegate(string mediaPath);
        private delegate void AddFileToUICollectionDelegate(TrackPx trackPx);

        #endregion


        /// <summary>
        /// Appends by inserting at the current count and, on success, replaces the caller's track
        /// with the instance the task now holds at that index, so the UI item wraps the stored
        /// track. Example: with 3 tracks the insert is at index 3 and GetTrack(3) is read back. On
        /// failure the caller's track stays as created.
        /// </summary>
        private ProjectResultType AddFileToAudioTask(ref TrackPx track)
        {
            ProjectResultType prt = ProjectResultType.MC_E_NOERROR;
            
            int lastIndex = _AudioTask.TrackCount;


            prt = _AudioTask.InsertTrack(lastIndex, track);
            if (prt == ProjectResultType.MC_E_NOERROR)
            {
                track = _AudioTask.GetTrack(lastIndex);
            }

            return prt;
        }


    }
}
