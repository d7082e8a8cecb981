// Stand-in for the Facebook desktop toolkit's REST parts (Facebook.Rest): auth, video, photos,
// users and friends, answered from the account folder (see Store.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Facebook.Schema;
using Facebook.Session;
using Facebook.Utility;

namespace Facebook.Rest
{
    public delegate void RestCallback<T>(T result, object state, FacebookException e);

    public class Api
    {
        public Api(DesktopSession session)
        {
            Auth = new Auth(session);
            Video = new Video(session);
            Photos = new Photos(session);
            Users = new Users(session);
            Friends = new Friends(session);
        }

        public Auth Auth { get; private set; }
        public Video Video { get; private set; }
        public Photos Photos { get; private set; }
        public Users Users { get; private set; }
        public Friends Friends { get; private set; }
    }

    public class RestBase
    {
        private int pending;
        private volatile bool cancel;

        protected RestBase(DesktopSession session)
        {
            Session = session;
        }

        protected DesktopSession Session { get; private set; }

        internal AccountStore Store
        {
            get
            {
                if (string.IsNullOrEmpty(Session.SessionToken))
                {
                    throw new FacebookException("Session key invalid or no longer valid");
                }

                return Session.Store;
            }
        }

        public bool CanCancel
        {
            get { return pending > 0; }
        }

        public bool Cancel()
        {
            cancel = CanCancel;
            return cancel;
        }

        /// <summary>Runs work on the thread pool and hands its result, error or cancellation to callback.</summary>
        protected void RunAsync<T>(Func<T> work, RestCallback<T> callback, object state)
        {
            Interlocked.Increment(ref pending);
            cancel = false;
            ThreadPool.QueueUserWorkItem(delegate
            {
                T result = default(T);
                FacebookException error = null;
                try
                {
                    if (cancel)
                    {
                        throw new FacebookException("Canceled", true);
                    }

                    result = work();
                }
                catch (FacebookException ex)
                {
                    error = ex;
                }
                catch (Exception ex)
                {
                    error = new FacebookException(ex.Message);
                }

                Interlocked.Decrement(ref pending);
                callback?.Invoke(result, state, error);
            });
        }
    }

    public class Auth : RestBase
    {
        public Auth(DesktopSession session) : base(session)
        {
        }

        /// <summary>
        /// Only clears the session's token locally, where the toolkit asks the service to end the
        /// session.
        /// </summary>
        public bool ExpireSession()
        {
            Session.SessionToken = null;
            return true;
        }
    }

    public class Video : RestBase
    {
        public Video(DesktopSession session) : base(session)
        {
        }

        public void GetUploadLimitsAsync(RestCallback<video_limits> callback, object state)
        {
            RunAsync(() => Store.GetVideoLimits(), callback, state);
        }

        public void UploadAsync(string title, string description, byte[] data, Enum fileType, RestCallback<video> callback, object state)
        {
            RunAsync(() => Store.AddVideo(title, description, "." + fileType, data), callback, state);
        }

        public video Upload(string title, string description, FileInfo file)
        {
            return Store.AddVideo(title, description, file.Extension.ToLowerInvariant(), File.ReadAllBytes(file.FullName));
        }
    }

    public class Photos : RestBase
    {
        public Photos(DesktopSession session) : base(session)
        {
        }

        public albumEx CreateAlbum(string name, string location, string description)
        {
            return Store.CreateAlbum(name, location, description, "normal");
        }

        public albumEx CreateAlbum(string name, string location, string description, long uid)
        {
            if (uid != Session.UserId)
            {
                throw new FacebookException("Albums can be created only for the signed-in user.");
            }

            return CreateAlbum(name, location, description);
        }

        public void UploadAsync(string aid, string caption, string fileName, byte[] data, Enum fileType, RestCallback<photo> callback, object state)
        {
            RunAsync(() => Store.AddPhoto(aid, caption, "." + fileType, data), callback, state);
        }

        public photo Upload(string aid, string caption, FileInfo file)
        {
            return Store.AddPhoto(aid, caption, file.Extension.ToLowerInvariant(), File.ReadAllBytes(file.FullName));
        }

        public void GetAlbumsAsync(RestCallback<IList<albumEx>> callback, object state)
        {
            RunAsync(() => Store.GetAlbums(), callback, state);
        }

        /// <summary>
        /// subjId is ignored in this stub, unlike the service's photos.get, which returns only
        /// photos tagged with that subject.
        /// </summary>
        public IList<photo> Get(string subjId, string aid, List<string> pids)
        {
            return Store.GetPhotos(aid, pids);
        }
    }

    public class Users : RestBase
    {
        public Users(DesktopSession session) : base(session)
        {
        }

        public userEx GetActiveUserInfo(bool includeDetails)
        {
            return Store.GetOrCreateUser();
        }

        public user GetInfo(long uid)
        {
            userEx me = Store.GetOrCreateUser();
            return uid == me.uid ? Store.NewUser(me.uid, me.name) : Store.GetFriends().FirstOrDefault(f => f.uid == uid);
        }
    }

    public class Friends : RestBase
    {
        public Friends(DesktopSession session) : base(session)
        {
        }

        public IList<long> Get(long uid)
        {
            return Store.GetFriends().Select(f => f.uid).ToList();
        }
    }
}
