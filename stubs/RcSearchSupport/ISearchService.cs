// Stands in for the media search service's interface and event delegates (RcSearchSupport), members as RcAudio's QuickFind calls them.
using System.Collections.ObjectModel;
using Valletra.RCPlugin.RcSearchSupport.SearchData;

namespace Valletra.RCPlugin.RcSearchSupport
{
    public delegate void ISearchEvents_OnQueryMediaItemsCompletedEventHandler(ObservableCollection<MediaInfo> items, bool showProgress);

    public delegate void ISearchEvents_OnMediaItemsDestroyedEventHandler(Collection<int> items);

    public delegate void ISearchEvents_OnMediaItemsChangedEventHandler(ObservableCollection<MediaInfo> mediaItems);

    /// <summary>The events are raised on the service's own threads.</summary>
    public interface ISearchService
    {
        /// <summary>Raised with every item found once QueryMediaItems has searched.</summary>
        event ISearchEvents_OnQueryMediaItemsCompletedEventHandler OnQueryMediaItemsCompleted;

        /// <summary>Raised with the IDs of listed files that were deleted or renamed.</summary>
        event ISearchEvents_OnMediaItemsDestroyedEventHandler OnMediaItemsDestroyed;

        /// <summary>Raised with the new tags of listed files that changed.</summary>
        event ISearchEvents_OnMediaItemsChangedEventHandler OnMediaItemsChanged;

        void ShowSettingDlg();

        void QueryMediaItems();

        bool IsStarted();
    }
}
