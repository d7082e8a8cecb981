// Stands in for the Windows Media Player interfaces IWMPMedia and IWMPPlaylist (WMPLib), as RcAudio calls them.
namespace WMPLib
{
    public interface IWMPMedia
    {
        string sourceURL { get; }

        /// <summary>Length in seconds.</summary>
        double duration { get; }

        string getItemInfo(string bstrItemName);
    }

    public interface IWMPPlaylist
    {
        int count { get; }

        IWMPMedia this[int lIndex] { get; }
    }
}
