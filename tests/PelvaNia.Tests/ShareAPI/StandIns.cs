using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Google.GData.Client;
using Google.YouTube;
using GoogleWebServices;
using ShareAPI;
using Xunit;

namespace PelvaNia.Tests.Share
{
    /// <summary>
    /// One local Google stand-in for the run; every web address ShareAPI reads from its settings
    /// points at it. Tests touch Server before any ShareAPI type that reads the addresses.
    /// </summary>
    internal static class StandIns
    {
        public static readonly LocalGoogleServer Server = Start();

        private static LocalGoogleServer Start()
        {
            LocalGoogleServer s = new LocalGoogleServer();
            Util.AppConfig.SetConfig("googleOAuthDialogUrl", s.BaseUrl + "o/oauth2/auth?client_id=test&response_type=code");
            Util.AppConfig.SetConfig("googleOAuthTokenUrl", s.BaseUrl + "o/oauth2/token");
            Util.AppConfig.SetConfig("picasaServer", s.BaseUrl + "data/feed/api/");
            Util.AppConfig.SetConfig("picasaUserUrl", s.BaseUrl + "data/entry/api/user/default");
            Util.AppConfig.SetConfig("googleClientLoginUrl", s.BaseUrl + "accounts/ClientLogin");
            Util.AppConfig.SetConfig("youtubeUserUrl", s.BaseUrl + "feeds/api/users/default");
            Util.AppConfig.SetConfig("youtubeCategoriesUrl", s.BaseUrl + "schemas/2007/categories.cat");
            Util.AppConfig.SetConfig("youtubeUploadUrl", s.BaseUrl + "resumable/feeds/api/users/default/uploads");
            s.Categories.Add(Tuple.Create("Film", "Film & Animation", true));
            s.Categories.Add(Tuple.Create("Movies", "Movies", false));
            s.Categories.Add(Tuple.Create("Music", "Music", true));
            return s;
        }

        private static readonly Lazy<Assembly> ImageSourceOnly = new Lazy<Assembly>(() =>
        {
            AssemblyBuilder a = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
            a.DefineDynamicModule("PresentationCore").DefineType("System.Windows.Media.ImageSource", TypeAttributes.Public | TypeAttributes.Abstract).CreateType();
            return a;
        });

        /// <summary>
        /// Mono has no WPF. UploadToFacebook's upload names fsAlbum, whose ImageSource property
        /// needs that type's name to load, though no WPF code runs on the path. The body runs in its
        /// own AppDomain where, as PresentationCore cannot be found, an in-memory assembly holding
        /// only that type answers; nothing outside that domain sees it. The body must not capture
        /// state (it is serialized into the domain); a failure comes back as its text. The domain is
        /// not unloaded: Mono aborts unloading a domain that holds a dynamic assembly.
        /// </summary>
        public static void WithImageSourceOnly(CrossAppDomainDelegate body)
        {
            AppDomain domain = AppDomain.CreateDomain("ImageSourceOnly", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("body", body);
            domain.DoCallBack(RunWithImageSourceOnly);
        }

        private static void RunWithImageSourceOnly()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => new AssemblyName(e.Name).Name == "PresentationCore" ? ImageSourceOnly.Value : null;
            try
            {
                ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("body"))();
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// What Login does once its (WPF) ClientLogin dialog got a token from GetUserToken.
        /// </summary>
        public static void SignInToYouTube(UploadToYoutube yt, string user, string password)
        {
            string token = yt.GetUserToken(user, password);
            Assert.NotNull(token);
            ClientLoginAuthenticator auth = new ClientLoginAuthenticator("test", ServiceNames.YouTube, new GDataCredentials(user, password));
            auth.DeveloperKey = "dev-key";
            foreach (var field in new Dictionary<string, object> { { "mToken", token }, { "mUser", user }, { "youTubeAuthenticator", auth },
                { "mRequest", new YouTubeRequest(new YouTubeRequestSettings("test", "dev-key", user, password)) } })
            {
                typeof(UploadToYoutube).GetField(field.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(yt, field.Value);
            }
        }

        /// <summary>A new folder under the temp folder.</summary>
        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ShareAPI.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A file of the given size with varied bytes.</summary>
        public static string File(string name, int size)
        {
            string path = Path.Combine(TempDir(), name);
            byte[] data = new byte[size];
            new Random(size).NextBytes(data);
            System.IO.File.WriteAllBytes(path, data);
            return path;
        }
    }
}
