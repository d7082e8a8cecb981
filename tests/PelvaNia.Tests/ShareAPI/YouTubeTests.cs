using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GoogleWebServices;
using ShareAPI;
using Xunit;

namespace PelvaNia.Tests.Share
{
    public class YouTubeTests
    {
        private readonly LocalGoogleServer server = StandIns.Server;
        private readonly List<int> progress = new List<int>();
        private readonly List<string> completed = new List<string>();
        private readonly ManualResetEvent done = new ManualResetEvent(false);

        private UploadToYoutube NewUploader()
        {
            // The progress list is locked on each add. The completed list is read only after done
            // is set, which the completion callback does after adding its message.
            return new UploadToYoutube((s, p) => { lock (progress) progress.Add(p); }, s => { completed.Add(s); done.Set(); });
        }

        [Fact]
        public void SignInAndChunkedUploadWithProgress()
        {
            Account dana = server.AddAccount("dana@example.org", "secret&1", "Dana");
            UploadToYoutube yt = NewUploader();
            // A wrong password yields a null token and leaves the uploader signed out.
            Assert.Null(yt.GetUserToken("dana@example.org", "wrong"));
            Assert.False(yt.IsLogined());
            StandIns.SignInToYouTube(yt, "dana@example.org", "secret&1");
            Assert.True(yt.IsLogined());
            Assert.Equal("dana@example.org", yt.UserName);

            string clip = StandIns.File("clip.mp4", 300000);
            YoutubeItem item = new YoutubeItem(clip, "My <clip>", "At home", "home,cats", true, new ShareAPI.Category("Film", "Film"));
            Assert.Equal(fsUploadResult.UPLOADING, yt.Upload(item, true));
            Assert.True(done.WaitOne(20000));
            Assert.Equal(new[] { "Upload completed" }, completed);
            // The last progress report is 100 and there is more than one report, so the
            // 300000-byte file arrives in several steps.
            Assert.Equal(100, progress.Last());
            Assert.True(progress.Count > 1);

            Media video = dana.Videos.Single();
            Assert.Equal(File.ReadAllBytes(clip), video.Data);
            // The title's angle brackets are escaped in the stored entry, and the category's key
            // becomes the element text. With the flag given to YoutubeItem as true, the entry
            // carries yt:private.
            Assert.Contains("<media:title type='plain'>My &lt;clip&gt;</media:title>", video.Entry);
            Assert.Contains(">Film</media:category>", video.Entry);
            Assert.Contains("<yt:private/>", video.Entry);
        }

        [Fact]
        public void RefusedUploadReportsFail()
        {
            Account eve = server.AddAccount("eve@example.org", "pw", "Eve");
            UploadToYoutube yt = NewUploader();
            StandIns.SignInToYouTube(yt, "eve@example.org", "pw");
            // The account is removed after sign-in, so the server refuses the upload. Upload still
            // returns UPLOADING, and the failure shows only as the "Upload fail" completion
            // message.
            server.RemoveAccount(eve);
            Assert.Equal(fsUploadResult.UPLOADING, yt.Upload(new UploadItem(StandIns.File("c.avi", 1000), true), true));
            Assert.True(done.WaitOne(20000));
            Assert.Equal(new[] { "Upload fail" }, completed);
        }

        [Fact]
        public void CategoriesAreTheAssignableOnes()
        {
            // Only two categories come back, in this order, and ToString gives the display label
            // rather than the cat key.
            Assert.Equal(new[] { "Film", "Music" }, ShareAPI.Category.GetCategories().Select(c => c.cat));
            Assert.Equal("Film & Animation", ShareAPI.Category.GetCategories()[0].ToString());
        }
    }
}
