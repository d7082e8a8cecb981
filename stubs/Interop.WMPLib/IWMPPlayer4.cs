// Stands in for the Windows Media Player interfaces IWMPPlayer4 and IWMPSettings (WMPLib), as RcAudio calls them.
namespace WMPLib
{
    public interface IWMPPlayer4
    {
        string uiMode { get; set; }

        IWMPSettings settings { get; }

        IWMPMedia newMedia(string bstrURL);
    }

    public interface IWMPSettings
    {
        bool autoStart { get; set; }
    }
}
