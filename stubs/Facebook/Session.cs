// Stand-in for the Facebook desktop toolkit's session, binding manager, schema types and the
// service account behind them. The account (user, albums, photos, videos, upload limits) lives in
// a local folder: FACEBOOK_STANDIN_DIR, or FacebookStandIn under the local application data folder.
// Sign-in is a plain stand-in: Login opens a session for the folder's account.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Facebook.Rest;
using Facebook.Schema.Enums;

namespace Facebook.Schema.Enums
{
    public enum ExtendedPermissions
    {
        publish_stream,
        publish_checkins
    }
}

namespace Facebook.Utility
{
    public class FacebookException : Exception
    {
        public FacebookException(string message, bool canceled = false)
            : base(message)
        {
            Canceled = canceled;
        }

        public bool Canceled { get; private set; }
    }
}

namespace Facebook.Schema
{
    public class video_upload_limits
    {
        public long size { get; set; }
        public long length { get; set; }
    }

    public class video_limits
    {
        public video_upload_limits video_upload_limits { get; set; }
    }

    public class video
    {
        public string title { get; set; }
    }

    public class photo
    {
        public string pid { get; set; }
        public string caption { get; set; }
        public string src { get; set; }

        /// <summary>Loaded from the stored file when read.</summary>
        public Image picture_small
        {
            get { return Image.FromFile(new Uri(src).LocalPath); }
        }
    }

    public class albumEx
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string location { get; set; }
        public string type { get; set; }
        public string cover_photo { get; set; }
    }

    public class userEx
    {
        public long uid { get; set; }
        public string name { get; set; }
    }

    public class user
    {
        internal string picturePath;

        public long uid { get; set; }
        public string name { get; set; }

        /// <summary>Loaded from pictures/&lt;uid&gt;.png in the account folder, or null.</summary>
        public Image picture
        {
            get { return File.Exists(picturePath) ? Image.FromFile(picturePath) : null; }
        }
    }
}

namespace Facebook.Session
{
    public class DesktopSession
    {
        public DesktopSession(string appKey, string sessionSecret, string sessionKey, bool permanent, List<ExtendedPermissions> permissions)
        {
            Store = new AccountStore(Environment.GetEnvironmentVariable("FACEBOOK_STANDIN_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FacebookStandIn"));
        }

        public string SessionToken { get; internal set; }
        public long UserId { get; private set; }
        internal AccountStore Store { get; private set; }

        /// <summary>Opens a session for the folder's account, creating the account on first use.</summary>
        public void Login()
        {
            UserId = Store.GetOrCreateUser().uid;
            SessionToken = Guid.NewGuid().ToString("N");
        }

        public void Logout()
        {
            SessionToken = null;
        }
    }
}

namespace Facebook.BindingHelper
{
    public class BindingManager
    {
        private readonly Facebook.Session.DesktopSession session;

        private BindingManager(Facebook.Session.DesktopSession session)
        {
            this.session = session;
            Api = new Api(session);
        }

        public static BindingManager CreateInstance(Facebook.Session.DesktopSession session)
        {
            return new BindingManager(session);
        }

        public long CurrentUserId
        {
            get { return session.UserId; }
        }

        public Api Api { get; private set; }
    }
}
