/*
 * Checks the input rules of the Facebook and YouTube uploaders and the mapping between file names,
 * MIME types and extensions. The uploaders are built with null callbacks, and only their Verify
 * methods are called. Each Verify method returns a bool and reports through its ref string, so one
 * err variable is reused across the calls.
 */
using ShareAPI;
using Xunit;

namespace PelvaNia.Tests.Share
{
    public class UploadChecksTests
    {
        [Fact]
        public void TitleRules()
        {
            string err = null;
            UploadToFacebook fb = new UploadToFacebook(null, null);
            // Facebook's title limit is exactly 65 characters, and an empty title is refused.
            Assert.True(fb.VerifyTitle(new string('a', 65), ref err));
            Assert.False(fb.VerifyTitle(new string('a', 66), ref err));
            Assert.False(fb.VerifyTitle("", ref err));

            UploadToYoutube yt = new UploadToYoutube(null, null);
            Assert.True(yt.VerifyTitle(new string('a', 100), ref err));
            // A passing check leaves err null here, while the failing check below sets it to the
            // title hint resource.
            Assert.Null(err);
            Assert.False(yt.VerifyTitle("a &lt; b", ref err));
            Assert.Equal(ShareAPI.Properties.Resources.fs_Title_Hint, err);
        }

        [Fact]
        public void YouTubeTagAndDescriptionRules()
        {
            string err = null;
            UploadToYoutube yt = new UploadToYoutube(null, null);
            Assert.True(yt.VerifyTag("ab,cde", ref err));
            Assert.True(yt.VerifyTag(new string('t', 30), ref err));
            // Refused tags are: empty, a single character, an empty element between commas, a
            // trailing comma, 31 characters, a one-character element after a comma, and angle
            // brackets.
            foreach (string bad in new[] { "", "a", "ab,,cd", "ab,", new string('t', 31), "ab,c", "<b>" })
            {
                Assert.False(yt.VerifyTag(bad, ref err), bad);
            }

            // The loop's last failure is "<b>", so the markup case also yields the tag hint.
            Assert.Equal(ShareAPI.Properties.Resources.fs_Tag_Hint, err);
            Assert.True(yt.VerifyDesc("", ref err));
            Assert.False(yt.VerifyDesc("x > y", ref err));
        }

        [Fact]
        public void MimeTypes()
        {
            // Extension matching ignores case and looks only at the file name's own extension, not
            // at dots in folder names, and a name with no extension gives the generic octet-stream
            // type.
            Assert.Equal("image/jpeg", MimeTypeUtils.GetMimeTypeFromFileName(@"C:\a.b\Photo.JPG"));
            Assert.Equal("video/x-flv", MimeTypeUtils.GetMimeTypeFromFileName("clip.flv"));
            Assert.Equal("application/octet-stream", MimeTypeUtils.GetMimeTypeFromFileName("README"));
            Assert.Equal(".mpeg", MimeTypeUtils.GenerateExtensionFromMimeType("VIDEO/MPEG"));
            Assert.Equal(".jpg", MimeTypeUtils.GenerateExtensionFromMimeType("image/jpeg"));
            // A MIME type carrying parameters is not matched and gives an empty extension, while
            // the bare type is matched without regard to case.
            Assert.Equal("", MimeTypeUtils.GenerateExtensionFromMimeType("image/jpeg; charset=binary"));
        }
    }
}
