using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using RCEngineLib;
using Valletra.PluginFramework;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// One recorder of the engine, as a drive list shows it.
    /// </summary>
    public class DriveItem
    {
        public DriveItem(int engineIndex, string path, string description)
        {
            _EngineIndex = engineIndex;
            _Path = path;
            _Description = description;
        }

        /// <summary>The drive's index in the engine; -1 for the no-drives entry.</summary>
        public int EngineIndex
        {
            get { return _EngineIndex; }
        }

        public string Path
        {
            get { return _Path; }
        }

        public string Description
        {
            get { return _Description; }
        }

        int _EngineIndex;
        string _Path;
        string _Description;
    }

    /// <summary>
    /// The engine's recorders, for a drive combo box (created from XAML). The selected drive is the
    /// current item of View; with no recorder the list holds one entry that says so.
    /// </summary>
    public class DriveList : ObservableCollection<DriveItem>
    {
        private EnginePx _EnginePx;

        public DriveList()
        {
            _EnginePx = RxBurnEngine.GetEngine();
            for (int i = 0; i < _EnginePx.DriveCount; i++)
            {
                DrivePx drive = _EnginePx.get_drive(i);
                Add(new DriveItem(i, drive.Path, drive.GetDescription(PluginMgr.Current.Language)));
            }
            if (Count == 0)
            {
                Add(new DriveItem(-1, string.Empty, PelvaNia.Properties.Resources.RcsNoDrives));
            }
        }

        public ICollectionView View
        {
            get { return CollectionViewSource.GetDefaultView(this); }
        }

        /// <summary>The drive of the current item, or null when there is none.</summary>
        public DrivePx GetSelectedDrive()
        {
            DriveItem item = View.CurrentItem as DriveItem;
            return (item != null) ? _EnginePx.get_drive(item.EngineIndex) : null;
        }
    }
}
