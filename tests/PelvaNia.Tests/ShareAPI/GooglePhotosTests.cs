/*
 * Drives PicasawebService against the shared local Google server from StandIns: sign-in through
 * the OAuth code exchange, token refresh, album listing and creation, and uploads. SignedIn sets
 * which account the server's sign-in dialog answers for, fetches the authorization page and passes
 * the code from its title to Auth. UploadAndWait turns the callback-based UploadAsync into a
 * blocking call that returns the reported result. Each test adds its own account on the shared
 * server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using GoogleWebServices;
using ShareAPI;
using Xunit;

namespace PelvaNia.Tests.Share
{
    public class GooglePhotosTests
    {
        /// <summary>
        /// Reading StandIns.Server here starts the server and sets the configured addresses before
        /// any PicasawebService exists.
        /// </summary>
        private readonly LocalGoogleServer server = StandIns.Server;

        /// <summary>Signs in as the browser dialog does: the code comes from the page title.</summary>
        private PicasawebService SignedIn(Account account)
        {
            server.DialogAccount = account;
            PicasawebService service = new PicasawebService();
            string page = new WebClient().DownloadString(service.GetOAuthUrl());
            // The code is the title text after "Success code=" up to the next '<'; without that
            // marker, indexing [1] throws.
            string code = page.Split(new[] { "<title>Success code=" }, StringSplitOptions.None)[1].Split('<')[0];
            Assert.True(service.Auth(code));
            return service;
        }

        private static bool UploadAndWait(PicasawebService service, string file, string title, string album)
        {
            bool? result = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                service.UploadAsync(new FileInfo(file), title, "by the sea", album, ok => { result = ok; done.Set(); });
                // Waits up to 20 seconds; result is null only if the callback never ran, which
                // this assert rules out.
                Assert.True(done.WaitOne(20000));
            }

            return result.Value;
        }

        [Fact]
        public void TokenExchangeThenRefreshOnExpiredToken()
        {
            Account ann = server.AddAccount("ann@example.org", "pw", "Ann");
            PicasawebService service = SignedIn(ann);
            Assert.NotNull(service.RefreshToken);
            Assert.Equal("Ann", service.UserAccount.Name);
            Assert.Equal("ann@example.org", service.UserAccount.UserId);

            string oldToken = service.AuthToken;
            server.ExpireAccessToken(oldToken);
            // The empty list with a changed AuthToken, and a refresh_token grant in the server
            // log, show the call refreshed the expired token and retried.
            Assert.Empty(service.GetAlbumList(null));
            Assert.NotEqual(oldToken, service.AuthToken);
            Assert.Contains(server.Received, r => r.Url.EndsWith("/o/oauth2/token") && r.Text.Contains("grant_type=refresh_token&"));

            // Without a usable refresh token the refusal surfaces.
            server.ExpireAccessToken(service.AuthToken);
            service.RefreshToken = "revoked";
            Exception ex = Assert.ThrowsAny<Exception>(() => service.GetAlbumList(null));
            Assert.Equal("OnlineServiceForbiddenException", ex.GetType().Name);
        }

        [Fact]
        public void AlbumsListedCreatedAndPhotoUploaded()
        {
            Account bob = server.AddAccount("bob@example.org", "pw", "Bob");
            PicasawebService service = SignedIn(bob);
            string id = service.CreateNewAlbum("Trip & Co", PicasaAlbumVisibility.Private, null);
            Assert.Equal("private", bob.Albums.Single().Access);

            string photo = StandIns.File("beach.jpg", 70000);
            // The lower-case "trip & co" matches the existing album, so the photo joins it and no
            // second album is made.
            Assert.True(UploadAndWait(service, photo, "Beach", "trip & co"));
            Media uploaded = bob.Albums.Single().Items.Single();
            Assert.Equal("Beach", uploaded.Title);
            Assert.Equal("image/jpeg", uploaded.ContentType);
            Assert.Equal(File.ReadAllBytes(photo), uploaded.Data);

            // An album name not yet there is created (public) before the upload.
            Assert.True(UploadAndWait(service, photo, "Beach 2", "Summer"));
            Assert.Equal(new[] { "Trip & Co", "Summer" }, service.GetAlbumList(null).Select(a => a.Name));
            // Listing keeps creation order and gives back the id CreateNewAlbum returned.
            Assert.Equal(id, service.GetAlbumList(null)[0].Id);
            Assert.Equal("public", bob.Albums[1].Access);
        }

        [Fact]
        public void RefusedUploadReportsFailure()
        {
            PicasawebService service = SignedIn(server.AddAccount("cy@example.org", "pw", "Cy"));
            server.ExpireAccessToken(service.AuthToken);
            // With the token expired, an upload reports false through its callback instead of
            // throwing.
            Assert.False(UploadAndWait(service, StandIns.File("a.png", 100), "A", null));
            // The .mkv extension makes the upload throw NotSupportedException rather than report
            // false.
            Assert.Throws<NotSupportedException>(() => UploadAndWait(service, StandIns.File("a.mkv", 100), "A", null));
        }
    }
}
