/*
 * Holds files found to have problems, each path paired with a file error or project result, and
 * turns file errors into text for the user. FileListItems is an observable collection of these
 * items that can add from another thread through a Dispatcher, and that can check whether an equal
 * entry is already present. Each error-setting constructor sets only one of the two error fields
 * and leaves the other at its default.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Threading;
using RCEngineLib;
using PelvaNia.Framework;
using System.Threading;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// A class to describe a list of files with error information
    /// </summary>
    public class FileListItem
    {
        public FileListItem()
        {
        }

        /// <summary>
        /// Only the file error is set here; ProjectError keeps its default value.
        /// </summary>
        public FileListItem(string path, FileErrorType error)
        {
            _Path = path;
            _Error = error;
        }

        public FileListItem(string path, ProjectResultType error)
        {
            _Path = path;
            _ProjectError = error;
        }

        /// <summary>
        /// A display text given here takes priority, since ErrorText maps the error only when the
        /// text is empty.
        /// </summary>
        public FileListItem(string path, FileErrorType error, string displayText)
        {
            _Path = path;
            _Error = error;
            _DisplayText = displayText;
        }

        public FileListItem(string path, ProjectResultType error, string displayText)
        {
            _Path = path;
            _ProjectError = error;
            _DisplayText = displayText;
        }

        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }

        public string ErrorText
        {
            get
            {
                // The text is computed only while _DisplayText is empty, and the mapped result is
                // stored, so later reads skip the switch; a null mapping is computed again on each
                // read.
                if (string.IsNullOrEmpty(_DisplayText))
                {
                    // process the FileError
                    switch (Error)
                    {
                        case FileErrorType.BadFilenameChars:
                            _DisplayText = PelvaNia.Properties.Resources.RcsErrInvalidChars;
                            break;
                        case FileErrorType.FileBusy:
                            _DisplayText = PelvaNia.Properties.Resources.RcsErrFileBusy;
                            break;
                        case FileErrorType.FileIsMissing:
                            _DisplayText = PelvaNia.Properties.Resources.RcsErrFileMissing;
                            break;
                        case FileErrorType.FileTooBigForDiscType:
                            _DisplayText = PelvaNia.Properties.Resources.RcsErrFileSizeTooLarge;
                            break;
                        case FileErrorType.FilenameExceedsDVDLimits:
                            // Each length limit goes into the message as a string, so a DVD name
                            // limit yields the resource text with "212" inserted.
                            _DisplayText = string.Format(PelvaNia.Properties.Resources.RcsErrFileNameTooLong, "212");
                            break;
                        case FileErrorType.NameTooLongForJolietName:
                            _DisplayText = string.Format(PelvaNia.Properties.Resources.RcsErrFileNameTooLong, "106");
                            break;
                        case FileErrorType.NameTooLongForJolietPath:
                            _DisplayText = string.Format(PelvaNia.Properties.Resources.RcsErrFileNameTooLong, "128");
                            break;
                        case FileErrorType.FileNameExceedsLengthLimit:
                            _DisplayText = string.Format(PelvaNia.Properties.Resources.RcsErrFileNameTooLong, "254");
                            break;
                        case FileErrorType.PathExceedsLengthLimit:
                        case FileErrorType.UnableToOpenForVerify:
                        // These error kinds and any value not listed leave ErrorText null;
                        // ProjectError is never consulted for the text.
                        default:
                            _DisplayText = null;
                            break;
                    }
                }

                return _DisplayText;

            }
            set { _DisplayText = value; }
        }

        public FileErrorType Error
        {
            get { return _Error; }
            set { _Error = value; }
        }

        public ProjectResultType ProjectError
        {
            get { return _ProjectError; }
            set { _ProjectError = value; }
        }

        public string FileName
        {
            // The name is taken from the stored path, so a path ending in a separator gives an
            // empty name.
            get { return System.IO.Path.GetFileName(_Path); }
        }


        // Assume all files in the list are locally accessible
        string _Path;
        string _DisplayText;
        FileErrorType _Error;
        ProjectResultType _ProjectError;
    }

    /// <summary>
    /// An ObservableCollection for FileListItem that allows an access by another thread
    /// </summary>
    public class FileListItems : ObservableCollection<FileListItem>
    {
        public void Add(FileListItem fli, Dispatcher callingThread)
        {
            // If the items current thread is not the issuing thread, we must Invoke to avoid cross-thread errors
            if (callingThread.Thread != Thread.CurrentThread)
            {
                // The method group binds to the one-argument Add inherited from the base
                // collection, which matches the delegate signature.
                AddItemDelegate del = new AddItemDelegate(Add);
                // Invoke is synchronous, so this method returns only after the item has been added
                // on the dispatcher's thread.
                callingThread.Invoke(DispatcherPriority.Normal, del, fli);
            }
            else
            {
                // Just call Add since we're already running in the "control"-thread.
                Add(fli);
            }
        }

        public bool Exist(FileListItem fli)
        {
            // A linear scan: an entry matches only when path, file error and project error are all
            // equal; Path is compared with the culture-sensitive CompareTo, and a stored null path
            // throws.
            for (int i=0; i<Count; i++)
            {
                if (this[i].Path.CompareTo(fli.Path) == 0 &&
                    this[i].Error == fli.Error &&
                    this[i].ProjectError == fli.ProjectError)
                {
                    return true;
                }
            }
            return false;
        }

        private delegate void AddItemDelegate(FileListItem fli);
    }


}
