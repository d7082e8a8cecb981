using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PelvaNia.Framework.Libraries
{
    /// <summary>
    /// Passed as riid to shell calls. Each must equal the GUID on the matching interop declaration.
    /// </summary>
    public class IID_GUID
    {
        public const string IShellItem = "43826D1E-E718-42EE-BC55-A1E261C37BFE";
        public const string IShellItemArray = "B63EA76D-1F85-456F-A19C-48159EFA858B";
        public const string IShellLibrary = "11a66efa-382e-451a-9234-1e0e12ef3085";
        public const string ShellLibraryClass = "d9b3211d-e57f-4426-aaef-30a806add397";
    }

    /// <summary>
    /// Holds one IShellLibrary loaded read-only from a known folder. Dispose releases it and clears
    /// the field, so repeat calls and the finalizer's call do nothing more.
    /// </summary>
    public class ShellLibrary : IDisposable
    {
        private const uint _DefaultResolveTimeout = 1000;//timeout of resolving folder
        private IShellLibrary _shellLibrary;
        private uint _ResolveTimeout;

        public static bool IsLibraryAPIPresent()
        {
            try
            {
                // Creating the coclass throws where the library API is absent, and any exception
                // counts as absent.
                var lib = new ShellLibraryClass() as IShellLibrary;
                // If library API is present the above line does not throw exception
                return true;
            }
            catch
            {
                // No API found
                return false;
            }
        }

        /// <summary>
        /// Constructor to initialize private member instance and set the default timeout value of resolving folder.
        /// </summary>
        /// <param name="knownFolderId"></param>
        public ShellLibrary(Guid knownFolderId)
        {
            this.ResolveTimeout = _DefaultResolveTimeout;//set default value
            _shellLibrary = new ShellLibraryClass() as IShellLibrary;//create instance of shell library interface
            // Exceptions from loading propagate out of the constructor and out of Load.
            _shellLibrary.LoadLibraryFromKnownFolder(ref knownFolderId, StorageInstantiationModes.STGM_READ);//call API to get the instane of IShellLibrary interface which was constructed from given library guid.
        }

        //Destructor
        ~ShellLibrary()
        {
            this.Dispose();
        }

        /// <summary>
        /// method to get shell library instance(object of ShellLibrary class).This method can used to get video, picture, music or any known library view.
        /// </summary>
        /// <param name="knownFolderId"></param>
        /// <returns></returns>
        public static ShellLibrary Load(Guid knownFolderId)
        {
            return new ShellLibrary(knownFolderId);
        }

        /// <summary>
        /// Find the timeout of search in milli seconds
        /// </summary>
        public uint ResolveTimeout
        {
            // Milliseconds allowed per folder in ResolveFolder. At the 1000 default, five
            // unreachable folders can hold GetFolders for about five seconds.
            get
            {
                return this._ResolveTimeout;
            }
            set
            {
                this._ResolveTimeout = value;
            }
        }

        /// <summary>
        /// This method get folders included in the library
        /// </summary>
        /// <returns></returns>
        public IList<string> GetFolders()
        {
            IShellItemArray ShellItemArray;
            Guid guidShellItemArray = new Guid(IID_GUID.IShellItemArray);
            try
            {
                //Create IShellItemArray objects, which contain an array of IShellItem object
                _shellLibrary.GetFolders(LIBRARYFOLDERFILTER.LFF_ALLITEMS, ref guidShellItemArray, out ShellItemArray);
            }
            catch
            {
                // A library whose folder list cannot be read yields an empty list, not an
                // exception.
                return new List<string>();
            }

            uint count;//number of folders in the IShellItemArray
            ShellItemArray.GetCount(out count);
            List<String> folders = new List<string>((int)count);

            uint i;
            string folderPath;
            IShellItem shellItem, resolvedItem;
            Guid guidShellItem;
            for (i = 0; i < count; i++)
            {
                ShellItemArray.GetItemAt(i, out shellItem);
                //Shell Items in the ShellItemArray but they could not be the queried folder.
                //From platform SDK we can get information that ShellLibrary API is used to construct a view from one or more locations. 
                //So each location will be represented by an item in IShellItemArray.
                //To get exact shell item use method "ResolveFolder" of "IShellLibrary" interface
                try
                {
                    guidShellItem = new Guid(IID_GUID.IShellItem);
                    // If resolving fails, the unresolved item's path is used instead. An exception
                    // from that fallback leaves GetFolders.
                    _shellLibrary.ResolveFolder(shellItem, this.ResolveTimeout, ref guidShellItem, out resolvedItem);
                    resolvedItem.GetDisplayName(SIGDN.SIGDN_FILESYSPATH, out folderPath);
                    Marshal.ReleaseComObject(resolvedItem);
                }
                catch
                {
                    shellItem.GetDisplayName(SIGDN.SIGDN_FILESYSPATH, out folderPath);
                }

                // Each item is released inside the loop. The resolved item was already released
                // before this point.
                Marshal.ReleaseComObject(shellItem);
                folders.Add(folderPath);
            }

            Marshal.ReleaseComObject(ShellItemArray);

            return folders;
        }

        public void Dispose()
        {
            if (_shellLibrary != null)
            {
                Marshal.ReleaseComObject(_shellLibrary);
                _shellLibrary = null;
            }
        }
    }
}
