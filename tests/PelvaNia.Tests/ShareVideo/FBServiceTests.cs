using System;
using System.IO;
using System.Linq;
using System.Threading;
using GoogleWebServices;
using PelvaNia.Tests.Share;
using ShareAPI;
using ShareVideo14;
using WebShareTranscoderLib;
using Xunit;

namespace PelvaNia.Tests.ShareVideo
{
    /// <summary>FBService is one per process and the Facebook stand-in's folder is read from the environment.</summary>
    [CollectionDefinition("ShareVideo", DisableParallelization = true)]
    public class ShareVideoCollection
    {
    }

    /// <summary>
    /// FBService as Window2 starts it, with a transcoder handed over as the entry class does. Mono's
    /// Dispatcher does not implement Invoke(Delegate, object[]), so no window dispatcher is set:
    /// events come on the calling thread and a completion shows in UploadedFilesCount.
    /// </summary>
    [Collection("ShareVideo")]
    public class FBServiceTests
    {
        private readonly UploadingFileEventArgs ue = new UploadingFileEventArgs { FileTitle = "Holiday", DescritionText = "At the sea" };

        private static FBService Start(WhereToShare where, TestTranscoderHost host)
        {
            FBService.Init();
            FBService svc = FBService.Instance;
            Assert.True(svc.InitSvr(where));
            TranscodingHandlerData handler = new TranscodingHandlerData(host);
            handler.mFormat = new TranscodeFormat { format = MediaFormatEnum.MFE_WMV };
            svc.TransCodingHandler = handler;
            svc.UseTranscodeHandler = true;
            return svc;
        }

        /// <summary>A Facebook stand-in account whose limits are 100000 bytes (80000 after the service's margin) and 600 s.</summary>
        private static string FacebookAccount()
        {
            string account = StandIns.TempDir();
            File.WriteAllText(Path.Combine(account, "limits.txt"), "100000 600");
            Environment.SetEnvironmentVariable("FACEBOOK_STANDIN_DIR", account);
            return account;
        }

        [Fact]
        public void TranscodedVideoIsHandedToTheUpload()
        {
            Account account = StandIns.Server.AddAccount("video.host@example.org", "pw", "Video host");
            TestTranscoderHost transcoder = new TestTranscoderHost(3600, 5000);
            FBService svc = Start(WhereToShare.ShareToYouTube, transcoder);
            StandIns.SignInToYouTube((UploadToYoutube)svc.theSvr, "video.host@example.org", "pw");

            Assert.Equal(fsUploadResult.OK, svc.UploadVideoFile(ue));
            Assert.True(SpinWait.SpinUntil(() => svc.UploadedFilesCount == 1, 20000));

            Assert.Equal(MediaFormatEnum.MFE_WMV, transcoder.Format.format);
            Assert.Equal(svc.theSvr.MaxVideoSize, transcoder.Format.maxSize);
            Assert.False(svc.TransCodingHandler.mIsTranscoding);
            Assert.Equal(new[] { transcoder.OutputPath }, svc.UploadedFiles);
            Media video = account.Videos.Single();
            Assert.Equal(File.ReadAllBytes(transcoder.OutputPath), video.Data);
            Assert.Contains("<media:title type='plain'>Holiday</media:title>", video.Entry);
        }

        [Fact]
        public void ChecksBeforeUpload()
        {
            // ShareVideo shares to Facebook. Too long: a duration at the limit is refused before transcoding starts.
            string account = FacebookAccount();
            TestTranscoderHost tooLong = new TestTranscoderHost(600, 5000);
            FBService svc = Start(WhereToShare.ShareVideo, tooLong);
            Assert.True(svc.Login());
            Assert.Equal(fsUploadResult.VideoTooLong, svc.UploadVideoFile(ue));
            Assert.False(tooLong.Started);

            // Too big: an output at the size limit is reported to the window, and not uploaded.
            TestTranscoderHost tooBig = new TestTranscoderHost(10, 80000);
            svc = Start(WhereToShare.ShareToFacebook, tooBig);
            Assert.True(svc.Login());
            ManualResetEvent reported = new ManualResetEvent(false);
            fsUploadResult result = fsUploadResult.OK;
            svc.PreUploadFileEvent += r => { result = r; reported.Set(); };
            Assert.Equal(fsUploadResult.OK, svc.UploadVideoFile(ue));
            Assert.True(reported.WaitOne(20000));
            Assert.Equal(fsUploadResult.VideoTooBig, result);
            Assert.True(tooBig.Completion.Join(20000));
            Assert.False(Directory.Exists(Path.Combine(account, "videos")));
            Assert.Equal(0, svc.UploadedFilesCount);
            Assert.Equal(fsUploadResult.OK, svc.PreUploadVideoFile(StandIns.File("fits.wmv", 79999)));

            // Missing file: no name, no upload.
            Assert.Equal(fsUploadResult.LocalFileNotExist, svc.UploadVideoFile((string)null, ue));
        }

        [Fact]
        public void FacebookPhotoThatCannotStartEndsTheUpload()
        {
            StandIns.WithImageSourceOnly(PhotoThatCannotStart);
        }

        private static void PhotoThatCannotStart()
        {
            string account = FacebookAccount();
            FBService.Init();
            FBService svc = FBService.Instance;
            Assert.True(svc.InitSvr(WhereToShare.ShareToFacebook));
            Assert.True(svc.Login());
            svc.UploadedFiles = new[] { Path.Combine(account, "gone.jpg") }.ToList();

            Assert.Throws<Exception>(() => svc.UploadPhotoFiles(svc.UploadedFiles, "Pets", "", "", true));
        }
    }
}
