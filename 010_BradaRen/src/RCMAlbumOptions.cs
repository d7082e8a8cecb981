namespace BradaRen
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface: new RCMAlbumOptions() creates RCMAlbumOptionsClass. Its GUID is that of
    /// the default interface, ICPSAlbumOptions.
    /// </summary>
    [ComImport, Guid("B3EDA6AF-F312-42F1-B8F4-3DC4D6E806A3"), CoClass(typeof(RCMAlbumOptionsClass))]
    public interface RCMAlbumOptions : ICPSAlbumOptions, ICPSAlbumOptionsEvents_Event
    {
    }
}
