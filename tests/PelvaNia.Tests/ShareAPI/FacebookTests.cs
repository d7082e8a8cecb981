/*
 * Runs the photo and video uploads of UploadToFacebook against a local account folder named by an
 * environment variable, each test inside StandIns.WithImageSourceOnly. SignedIn points the
 * uploader at the folder, logs in, and routes its status callback into status and done; Wait
 * blocks for that callback and returns its text. Results are checked on disk: the album folder
 * with album.txt and the copied photos, and the videos folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ShareAPI;
using Xunit;

namespace PelvaNia.Tests.Share
{
    // Run alone: Mono may abort when the AppDomain below is created while other tests run.
    [Collection("ShareVideo")]
    public class FacebookTests
    {
        /// <summary>
        /// Each instance gets its own new folder; the bodies run on a fresh instance inside the
        /// other domain, so that instance's folder is used.
        /// </summary>
        private readonly string account = StandIns.TempDir();
        private string status;
        /// <summary>
        /// Auto-reset: each Wait consumes one signal, so a skipped Wait would let the next one
        /// return an earlier status.
        /// </summary>
        private readonly AutoResetEvent done = new AutoResetEvent(false);

        private UploadToFacebook SignedIn()
        {
            Environment.SetEnvironmentVariable("FACEBOOK_STANDIN_DIR", account);
            UploadToFacebook fb = new UploadToFacebook(null, s => { status = s; done.Set(); });
            Assert.True(fb.Login());
            return fb;
        }

        private string Wait()
        {
            Assert.True(done.WaitOne(20000));
            return status;
        }

        [Fact]
        public void PhotoGoesToAlbumNamedByTitleAndVideoIsStored()
        {
            // The instance is created inside the lambda so the delegate captures nothing and can
            // be serialized into the other domain.
            StandIns.WithImageSourceOnly(() => new FacebookTests().PhotoAndVideo());
        }

        private void PhotoAndVideo()
        {
            UploadToFacebook fb = SignedIn();
            string photo = StandIns.File("dog.JPEG", 5000);
            Assert.Equal(fsUploadResult.Success, fb.UploadFile(photo, "Pets", "my pets", "", true, false, "Home"));
            Assert.Equal("Pets  Upload successfully", Wait());
            // The same album name in other case lands in the same album, so one folder ends up
            // holding both copies.
            Assert.Equal(fsUploadResult.Success, fb.UploadFile(photo, "pets", "", "", true, false, ""));
            Wait();
            Assert.Equal(fsUploadResult.Fail, fb.UploadFile(Path.Combine(account, "gone.jpg"), "Pets", "", "", true, false, ""));

            string album = Directory.GetDirectories(Path.Combine(account, "albums")).Single();
            Assert.Equal(new[] { "Pets", "Home", "my pets", "normal" }, File.ReadAllLines(Path.Combine(album, "album.txt")).Take(4));
            Assert.Equal(2, Directory.GetFiles(album, "*.jpg").Length);
            Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(Directory.GetFiles(album, "*.jpg")[0]));

            string clip = StandIns.File("clip.mov", 8000);
            Assert.Equal(fsUploadResult.Success, fb.Upload(new UploadItem(clip, "Clip", "d", "t", false), true));
            // The status is the title followed by two spaces and the message; removing "Clip"
            // leaves the rest to compare.
            Assert.Equal("  Upload successfully", Wait().Replace("Clip", ""));
            Assert.Equal(File.ReadAllBytes(clip), File.ReadAllBytes(Directory.GetFiles(Path.Combine(account, "videos"), "*.mov").Single()));
        }

        [Fact]
        public void VideoSizeCheckedAgainstPaddedServiceLimit()
        {
            StandIns.WithImageSourceOnly(() => new FacebookTests().VideoSize());
        }

        private void VideoSize()
        {
            Directory.CreateDirectory(account);
            File.WriteAllText(Path.Combine(account, "limits.txt"), "100000 600");
            UploadToFacebook fb = SignedIn();
            // Below 40 MiB the margin is 20% of the limit: 100000 - 20000.
            Assert.Equal(fsUploadResult.ExceedMaxSize, fb.UploadFile(StandIns.File("big.avi", 80000), "Big", "", true));
            Assert.Equal(fsUploadResult.Success, fb.UploadFile(StandIns.File("fits.avi", 79999), "Fits", "", true));
            Assert.Equal("Fits  Upload successfully", Wait());
        }
    }
}
