/*
 * Checks that ServiceAccountManager saves its account list to Settings/ServiceAccount.xml two
 * levels above the current directory and that a new manager reads it back. The test builds that
 * layout in a temporary folder, moves the current directory into it, and restores the old one in
 * finally so later tests are unaffected.
 */
using System.IO;
using System.Linq;
using ShareAPI;
using Xunit;

namespace PelvaNia.Tests.Share
{
    public class ServiceAccountTests
    {
        [Fact]
        public void AccountsSavedAndReadBack()
        {
            // The file lives in <cwd>\..\..\Settings\ServiceAccount.xml.
            string root = StandIns.TempDir();
            Directory.CreateDirectory(Path.Combine(root, "Settings"));
            Directory.CreateDirectory(Path.Combine(root, "a", "b"));
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Path.Combine(root, "a", "b"));
            try
            {
                ServiceAccountManager manager = new ServiceAccountManager();
                Assert.Empty(manager.ServiceAccountList);
                manager.ServiceAccountList.Add(new PicasaAccount { UserId = "ann", AuthToken = "t1", RefreshToken = "r1", NickName = "Ann", Description = "Picasa (Ann)" });
                manager.ServiceAccountList.Add(new FacebookAccount { UserId = "42", AuthToken = "t2", NickName = "Bo", Description = "" });
                // This account, with no UserId, does not come back on reread; only the Picasa and
                // Facebook entries do.
                manager.ServiceAccountList.Add(new FlickrAccount { UserId = null, AuthToken = "t3" });
                manager.Save();
                Assert.True(File.Exists(Path.Combine(root, "Settings", "ServiceAccount.xml")));

                ServiceAccountManager reread = new ServiceAccountManager();
                Assert.Equal(new[] { ServiceType.Picasa, ServiceType.Facebook }, reread.ServiceAccountList.Select(a => a.ServiceType).ToArray());
                PicasaAccount ann = (PicasaAccount)reread.FindServiceAccount(ServiceType.Picasa, "ann");
                Assert.Equal("r1", ann.RefreshToken);
                // Read back with its tokens, the Picasa account reports IsStatus_Authed.
                Assert.True(ann.IsStatus_Authed);
                Assert.Equal("Bo", reread.FindServiceAccount(ServiceType.Facebook, "42").NickName);
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
        }
    }
}
