/*
 * Adds to a content task how it is created, a long name, text to show while busy, and whether it
 * joins the active list. New instances default to CreateKind.OnlyOnce and to joining the active
 * list.
 */
namespace Valletra.PluginFramework
{
    public class EmbeddedTask : ContentTask
    {
        string _LongName = "";
        string _BusyText = "";
        bool _AddToActiveList = true;
        CreateKind _CreateKind = CreateKind.OnlyOnce;

        public CreateKind CreateKind
        {
            get { return _CreateKind; }
            set { _CreateKind = value; }
        }

        #region LongName
        public string LongName
        {
            get { return _LongName; }
            set 
            {
                _LongName = value;
                // LongName is the only property here that raises PropertyChanged.
                NotifyPropertyChanged("LongName");
            }
        }
        #endregion // LongName
        #region BusyText
        public string BusyText
        {
            get { return _BusyText; }
            set { _BusyText = value; }
        }
        #endregion // BusyText
        #region AddToActiveList
        public bool AddToActiveList
        {
            get { return _AddToActiveList; }
            set { _AddToActiveList = value; }
        }
        #endregion // AddToActiveList

    }
}
