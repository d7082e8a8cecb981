/*
 * Keeps an observable list of FileInfoItem objects that mirrors one folder of a playlist task's
 * file container, and keeps the container's size in KB. Add, clear and refresh calls change the
 * container first, then update the size, then rebuild the list if the changed folder is the one
 * shown. List changes run on the UI thread through the Dispatcher that callers pass in. Most
 * operations are wrapped in busy begin and end events so listeners can show a wait state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.IO;

using RCEngineLib;
using UTrace;



namespace RcAudio {
    /// <summary>
    /// Shares the PlaylistTaskPx given at construction; FileContainer and the displayed items are
    /// both read through it.
    /// </summary>
    public class FileInfoItems {
        #region Events

        public event ContainerSizeKBChangedEventHandler ContainerSizeKBChanged;
        public event FileContainerBusyBeginEventHandler OnContainerBusyBegin;
        public event FileContainerBusyEndEventHandler OnContainerBusyEnd;

        #endregion

        #region Member Vars

        ObservableCollection<FileInfoItem> _DisplayedFiles;
        ReadOnlyObservableCollection<FileInfoItem> _ReadonlyDisplayedFiles;
        PlaylistTaskPx _PlaylistTask;
        string _CurrentMediaPath;
        long _ContainerSizeKB;

        #endregion

        #region private Delegates

        private delegate void AddFileToUICollectionDelegate(FileInfoPx fileInfoPx);
        private delegate void DisplayDelegate(string mediaPath);

        #endregion

        #region Implementation

        public FileInfoItems(PlaylistTaskPx task) {
            if (OnContainerBusyBegin != null) {
                OnContainerBusyBegin();
            }


            // The shown folder starts at the container root, the same path Clear resets to and
            // Exists always accepts.
            _CurrentMediaPath = "\\";
            _DisplayedFiles = new ObservableCollection<FileInfoItem>();
            _ReadonlyDisplayedFiles = new ReadOnlyObservableCollection<FileInfoItem>(_DisplayedFiles);

            _PlaylistTask = task;

            if (OnContainerBusyEnd != null) {
                OnContainerBusyEnd();
            }
        }

        #endregion

        #region Public Properties


        public long ContainerSizeKB {
            get { return _ContainerSizeKB; }
            // Raises ContainerSizeKBChanged on every assignment, even when the value is unchanged;
            // UpdateContainerSize only assigns when the size differs.
            set {
                _ContainerSizeKB = value;

                ContainerSizeKBChangedEventArgs args = new ContainerSizeKBChangedEventArgs(_ContainerSizeKB);
                OnContainerSizeKBChanged(args);

            }
        }

        public ObservableCollection<FileInfoItem> DisplayedFiles {

            get {
                return _DisplayedFiles;
            }
        }

        public string CurrentMediaPath {

            get { return _CurrentMediaPath; }
            set {
                // The comparison ignores case under the current culture, so setting "\MUSIC" while
                // "\Music" is current keeps the old spelling.
                if (StringComparer.CurrentCultureIgnoreCase.Compare(_CurrentMediaPath, value) != 0) {
                    _CurrentMediaPath = value;
                }
            }
        }

        public FileContainerPx FileContainer {
            get { return _PlaylistTask.fileContainer; }
        }

        #endregion

        #region Public Event Handling

        protected virtual void OnContainerSizeKBChanged(ContainerSizeKBChangedEventArgs args) {
            if (ContainerSizeKBChanged != null)
                ContainerSizeKBChanged(this, args);
        }

        #endregion

        #region Externally Callable Member Functions


        /// <summary>
        /// Returns false if the container throws. Even then it updates the size and redraws the
        /// current folder, so the UI shows whatever files were added before the failure.
        /// </summary>
        public bool AddFiles(string mediaPath, string[] sourceFiles, Dispatcher callingUIThread) {

            if (OnContainerBusyBegin != null) {
                OnContainerBusyBegin();
            }

            bool retVal = true; ;
            try {
                FileContainer.AddFiles(mediaPath, sourceFiles);
                UpdateContainerSize();

                // A folder other than the one shown is not redrawn; it only changes the size.
                if (StringComparer.CurrentCultureIgnoreCase.Compare(mediaPath, CurrentMediaPath) == 0) {
                    _Display(CurrentMediaPath, callingUIThread);
                }
            } catch (Exception ex) {
                retVal = false;

                UpdateContainerSize();

                if (StringComparer.CurrentCultureIgnoreCase.Compare(mediaPath, CurrentMediaPath) == 0) {
                    _Display(CurrentMediaPath, callingUIThread);
                }

                UTrace.TraceOut.Error(ex);
            }

            if (OnContainerBusyEnd != null) {
                OnContainerBusyEnd();
            }

            return retVal;
        }

        /// <summary>
        /// With FireBusyEvents true, the nested Refresh raises its own begin/end pair inside this
        /// pair, so listeners see nested busy events.
        /// </summary>
        public void Clear(Dispatcher callingUIThread, bool FireBusyEvents) {
            if (FireBusyEvents && OnContainerBusyBegin != null) {
                OnContainerBusyBegin();
            }

            _PlaylistTask.fileContainer.RemoveAllFiles();
            UpdateContainerSize();

            // Goes back to the root before Refresh so the rebuilt list shows the emptied root, not
            // a folder that no longer exists.
            CurrentMediaPath = "\\";
            Refresh(callingUIThread, FireBusyEvents);

            if (FireBusyEvents && OnContainerBusyEnd != null) {
                OnContainerBusyEnd();
            }
        }

        /// <summary>
        /// Wraps the single QuickFindItem's file name in a one-element array for the container.
        /// There is no catch here, so a throw from the container skips OnContainerBusyEnd.
        /// </summary>
        public void AddFiles(string mediaPath, QuickFindItem qfi, Dispatcher callingUIThread) {
            if (OnContainerBusyBegin != null) {
                OnContainerBusyBegin();
            }

            String[] srcFiles = new string[1];
            srcFiles[0] = qfi.Filename;
            _PlaylistTask.fileContainer.AddFiles(mediaPath, srcFiles);
            UpdateContainerSize();

            if (StringComparer.CurrentCultureIgnoreCase.Compare(mediaPath, CurrentMediaPath) == 0) {
                _Display(CurrentMediaPath, callingUIThread);
            }

            if (OnContainerBusyEnd != null) {
                OnContainerBusyEnd();
            }
        }

        public void AddFiles(string mediaPath, System.Collections.IList qfItems, Dispatcher callingUIThread) {
            if (OnContainerBusyBegin != null) {
                OnContainerBusyBegin();
            }

            // The array is sized from Count. Each element is cast to QuickFindItem in the loop, so
            // an element of another type throws before anything is added.
            String[] srcFiles = new string[qfItems.Count];
            int index = 0;

            foreach (QuickFindItem item in qfItems) {
                srcFiles[index++] = item.Filename;
            }

            FileContainer.AddFiles(mediaPath, srcFiles);
            UpdateContainerSize();

            if (StringComparer.CurrentCultureIgnoreCase.Compare(mediaPath, CurrentMediaPath) == 0) {
                _Display(CurrentMediaPath, callingUIThread);
            }

            if (OnContainerBusyEnd != null) {
                OnContainerBusyEnd();
            }
        }


        /// <summary>
        /// Indices refer to both the playlist order and the displayed order, which __Display builds
        /// in the same sequence.
        /// </summary>
        public void SwapItems(int iItemA, int iItemB) {
            if (OnContainerBusyBegin != null) {
                OnContainerBusyBegin();
            }

            // The playlist is swapped first and the same two displayed items are then swapped,
            // keeping both orders in step; this throws if either index is outside the displayed list.
            _PlaylistTask.SwapItems(iItemA, iItemB);

            FileInfoItem tmpItem = _DisplayedFiles[iItemA];
            _DisplayedFiles[iItemA] = _DisplayedFiles[iItemB];
            _DisplayedFiles[iItemB] = tmpItem;

            if (OnContainerBusyEnd != null) {
                OnContainerBusyEnd();
            }
        }

        public void Refresh(Dispatcher callingUIThread, bool FireBusyEvents) {

            if (FireBusyEvents && OnContainerBusyBegin != null) {
                OnContainerBusyBegin();
            }

            _Display(CurrentMediaPath, callingUIThread);
            UpdateContainerSize();

            if (FireBusyEvents && OnContainerBusyEnd != null) {
                OnContainerBusyEnd();
            }
        }

        /// <summary>
        /// Only the displayed list changes here; the file container and the playlist keep the item.
        /// </summary>
        public void Remove(FileInfoItem item) {

            if (OnContainerBusyBegin != null) {
                OnContainerBusyBegin();
            }

            _DisplayedFiles.Remove(item);

            if (OnContainerBusyEnd != null) {
                OnContainerBusyEnd();
            }
        }

        /// <summary>
        /// Returns true for the root separator. For any other path it returns true only if the
        /// container reports an entry with a non-empty name. Any exception, including a null info,
        /// is traced and gives false.
        /// </summary>
        public bool Exists(string mediaPath) {

            bool retVal = false;
            FileInfoPx info = null;

            if (mediaPath == Path.DirectorySeparatorChar.ToString()) {

                // always assume root directory exists
                retVal = true;
            } else {
                try {
                    this.FileContainer.GetFileInfo(mediaPath, out info);
                    if (string.IsNullOrEmpty(info.Name) == false) {
                        retVal = true;
                    }
                } catch (Exception x) {
                    UTrace.TraceOut.Error(x);
                }
            }

            return retVal;
        }


        #endregion

        #region Private Implementation

        // the displayed collection must be changed on the UI thread.  We use
        // a dispatcher to accomplish this if on a different thread.

        void _Display(string mediaPath, Dispatcher callingUIThread) {

            // if we're NOT on the UI thread, then dispatch the call to the UI thread
            if (callingUIThread.Thread != Thread.CurrentThread) {
                // Invoke is synchronous, so the caller waits until the UI thread has rebuilt the
                // list.
                DisplayDelegate del = new DisplayDelegate(__Display);
                callingUIThread.Invoke(DispatcherPriority.Normal, del, mediaPath);
            } else {
                // we're already on the UI thread, so just call it.
                __Display(mediaPath);
            }
        }

        void __Display(string mediaPath) {

            // The list is cleared first and then rebuilt in full, so items added earlier through
            // AddFileToUICollection disappear.
            _DisplayedFiles.Clear();

            int nFolders = 0;
            int nFiles = 0;
            FileInfoPx fileInfo = null;
            // nFiles receives a search handle that FindNextFile and FindClose use. The loop only
            // counts the entries the search returns; FindClose runs only when FindFirstFile
            // succeeded.
            if (FileContainer.FindFirstFile(mediaPath, out fileInfo, out nFiles)) {
                do {
                    nFolders++;
                    fileInfo = null;
                } while (FileContainer.FindNextFile(nFiles, out fileInfo));

                FileContainer.FindClose(nFiles);
            }


            // iterate over the playlist items and add each to the displayed collection
            for (int i = 0; i < nFolders; i++) {
                // Items are taken from the playlist by position, not from the search results. For
                // example, a folder with 3 entries shows GetItem(0), GetItem(1) and GetItem(2).
                fileInfo = _PlaylistTask.GetItem(i);

                _DisplayedFiles.Add(new FileInfoItem((fileInfo)));
            }
        }

        /// <summary>
        /// Assigns the size only when it differs from the stored value, so ContainerSizeKBChanged
        /// fires only on a real change.
        /// </summary>
        public void UpdateContainerSize() {
            int nFolders = 0;
            int nFiles = 0;
            int nFileSize = 0;


            // Only the size output is used; the folder and file counts are discarded.
            _PlaylistTask.fileContainer.GetCounts(out nFolders, out nFiles, out nFileSize);

            if (nFileSize != this.ContainerSizeKB) {
                this.ContainerSizeKB = nFileSize;
            }
        }
        #endregion

        #region public UI thread methods
        // this method should be typically called from a non-UI thread (like during a burn), and
        // all it does is make a UI thread call to add the fileInfoPx to our Observable list

        public void AddFileToUICollection(FileInfoPx fileInfoPx, Dispatcher callingUIThread) {
            // we're NOT on the UI thread, so need to dispatch the call to the UI thread
            if (callingUIThread.Thread != Thread.CurrentThread) {

                // As in _Display, Invoke blocks this thread until the UI thread has added the
                // item.
                AddFileToUICollectionDelegate del = new AddFileToUICollectionDelegate(_AddFileToUICollection);

                callingUIThread.Invoke(DispatcherPriority.Normal, del, fileInfoPx);
            } else {
                _AddFileToUICollection(fileInfoPx);
            }
        }

        private void _AddFileToUICollection(FileInfoPx fileInfoPx) {
            // Appends to the end of the list and does not clear or reorder it.
            _DisplayedFiles.Add(new FileInfoItem(fileInfoPx));
        }


        #endregion
    }
}
