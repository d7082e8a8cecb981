using System.Windows;

namespace ShareVideo14
{
    /// <summary>
    /// The window the entry class opens. It starts a fresh FBService for the chosen service and
    /// hosts FaceBookTaskCtrl, which is built once the window loads, after the launcher has handed
    /// the files or the transcoder to FBService.
    /// </summary>
    public partial class Window2 : Window
    {
        private FaceBookTaskCtrl _taskCtrl;

        public Window2(bool isVideo, WhereToShare iWhereToShare)
        {
            FBService.Init();
            FBService.Instance.InitSvr(iWhereToShare);
            FBService.Instance.SetCallbackDispatcher(Dispatcher);
            InitializeComponent();
            Title = isVideo ? Properties.Resources.fs_Title_ShareYourVideos : Properties.Resources.fs_Title_ShareYourPhotos;

            Loaded += delegate
            {
                _taskCtrl = new FaceBookTaskCtrl();
                Content = _taskCtrl;
                _taskCtrl.IsVideoShare = isVideo;
            };
            Closing += delegate
            {
                if (null != _taskCtrl)
                {
                    _taskCtrl.NotifyRootWndClosing();
                }
                // A transcoding still running when the window closes is stopped.
                if (null != FBService.Instance.TransCodingHandler)
                {
                    FBService.Instance.TransCodingHandler.CancelTranscoding();
                }
            };
            Closed += delegate { ExactThubm.TerminateVCServer(); };
        }
    }
}
