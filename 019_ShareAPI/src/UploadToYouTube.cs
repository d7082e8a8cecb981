/*
 * Implements the YouTube uploader behind the UploadTo base class: signing in through a login
 * dialog, checking titles, descriptions and tags, and sending a video file either synchronously or
 * as a resumable background upload. Login keeps a request object, a token and an authenticator in
 * fields, and IsLogined re-checks the token with a network call each time. Upload fills in missing
 * item details, rejects files of 2 GiB or more, and builds the video entry in UploadFile.
 * Asynchronous uploads report through two event handlers, which call the base Progress and
 * Complete methods and switch file logging off when the transfer ends.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;

using System.Net;
using System.IO;
using System.Web;
using System.Diagnostics;

using Google.YouTube;
using Google.GData.Client;
using Google.GData.YouTube;
using Google.GData.Extensions;
using Google.GData.Extensions.MediaRss;
using Google.GData.Client.ResumableUpload;

namespace ShareAPI
{
    public class UploadToYoutube : UploadTo
    {
        const string AppName = "Valletra UploadTo";
        const string DevKey = "YOUR_YOUTUBE_DEVELOPER_KEY";
        const string SignUpUrl = "http://www.youtube.com/";

        /// <summary>
        /// Non-null only after a successful Login; Logout clears it, and that alone makes IsLogined
        /// false.
        /// </summary>
        YouTubeRequest mRequest;
        /// <summary>
        /// Set while an asynchronous upload runs and cleared by the completion handler; CanCancel
        /// depends on it.
        /// </summary>
        Video mAsyncVideo;
        string mToken;
        ResumableUploader resumeUploader;
        Authenticator youTubeAuthenticator;
        string mUser;
        UserState mUserState;

        public UploadToYoutube(UploadTo.ProgressCallback progressCallback, UploadTo.CompleteCallback completeCallback)
            : base("YouTube", progressCallback, completeCallback)
        {
        }

        public override bool SignUp()
        {
            // Opens the sign-up page in a browser process and returns true without waiting; an
            // exception from Process.Start propagates to the caller.
            System.Diagnostics.Process.Start("iexplore", SignUpUrl);
            return true;
        }

        public override bool IsLogined()
        {
            // mRequest is tested first, so the token check and its network request run only after
            // a login.
            return (mRequest != null && UserTokenIsValid(mToken));
        }

        /// <summary>
        /// Performs a live validation of the user token 
        /// </summary>
        /// <param name="token">User token</param>
        /// <returns>Is the user token valid?</returns>
        internal static bool UserTokenIsValid(string token)
        {
            if (token == null)
            {
                throw new ArgumentNullException("user");
            }

            // The token is sent in a GoogleLogin header to the user feed, and only HTTP 200 counts
            // as valid. A WebException with a response, such as 401 or 403, yields false, as does
            // one with no response; any other exception propagates.
            Uri url = new Uri(Util.AppConfig.GetConfig("youtubeUserUrl", "https://gdata.youtube.com/feeds/api/users/default"));
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Headers.Add("Authorization", String.Format("GoogleLogin auth={0}", token));
                response = req.GetResponse() as HttpWebResponse;
            }
            catch (WebException ex)
            {
                response = ex.Response as HttpWebResponse;
            }
            if (response != null)
            {
                response.Close();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
            }
            return false;
        }

        // Get a user token from Google
        public string GetUserToken(string username, string password)
        {
            if (username == null)
            {
                throw new ArgumentNullException("username");
            }
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }

            Uri url = new Uri(Util.AppConfig.GetConfig("googleClientLoginUrl", "https://www.google.com/accounts/ClientLogin"));
            // Each field is URL-encoded so that characters such as & or = in the password cannot
            // split the form body.
            String credentials = String.Format("Email={0}&Passwd={1}&service=youtube&source={2}",
                                 HttpUtility.UrlEncode(username),
                                 HttpUtility.UrlEncode(password),
                                 HttpUtility.UrlEncode(Util.AppConfig.GetConfig("appName", AppName)));
            HttpWebResponse response = null;
            string token = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                StreamWriter writer = new StreamWriter(request.GetRequestStream());
                writer.Write(credentials);
                writer.Close();
                response = request.GetResponse() as HttpWebResponse;
            }
            catch (WebException webEx)
            {
                // An error status still carries a body, which is read below; without an Auth line
                // in it, the method returns null.
                response = webEx.Response as HttpWebResponse;
            }

            if (response != null)
            {
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string dataString = reader.ReadToEnd();
                reader.Close();
                response.Close();

                // Only the Auth value is kept and every other key is ignored; null is returned
                // when Auth is absent or no response arrived.
                Dictionary<String, String> msg = ParseAuthenticationResponse(dataString);
                foreach (KeyValuePair<String, String> pair in msg)
                {
                    if (pair.Key == "Auth")
                    {
                        token = pair.Value;
                    }
                }
            }
            return token;
        }

        // We receive our msichief back in 'key=value' pairs, 
        // so we have to decompose that and insert them into a dictionary
        Dictionary<string, string> ParseAuthenticationResponse(string response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            // Empty lines are dropped, and each line is split at its first '=' only, so
            // "Auth=ab=c" gives key Auth and value ab=c. Lines without '=' are skipped, and a
            // repeated key makes Dictionary.Add throw ArgumentException.
            string[] respLine = response.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> results = new Dictionary<string, string>();
            foreach (string line in respLine)
            {
                string[] parts = line.Split(new char[] { '=' }, 2);
                if (parts.Length > 1)
                {
                    results.Add(parts[0], parts[1]);
                }
            }
            return results;
        }

        public override string UserName
        {
            get
            {
                // Returns an empty string rather than null when not signed in; each read runs the
                // network token check through IsLogined.
                if (!IsLogined())
                    return "";
                return mRequest.Settings.Credentials.Username;
            }
        }

        bool HasSpecialChars(string value)
        {
            if (String.IsNullOrEmpty(value))
                return false;
            // Rejects both the raw angle brackets and their HTML entity forms.
            return value.Contains("<") || value.Contains("&lt;") ||
                    value.Contains(">") || value.Contains("&gt;");
        }

        public override bool VerifyTitle(string value, ref string errMsg)
        {
            // The base check runs first; any failure, whether from the base or from here, replaces
            // errMsg with the title hint and drops the base message.
            bool ret = base.VerifyTitle(value, ref errMsg);

            if (ret)
                ret = !HasSpecialChars(value);

            if(!ret)
                errMsg = ShareAPI.Properties.Resources.fs_Title_Hint;

            return ret;
        }

        public override bool VerifyDesc(string value, ref string errMsg)
        {
            bool ret = base.VerifyDesc(value, ref errMsg);
            // An empty description passes when the base check allows it; only non-empty text is
            // scanned for special characters.
            if (ret && !String.IsNullOrEmpty(value))
                ret = !HasSpecialChars(value);

            if(!ret)
                errMsg = ShareAPI.Properties.Resources.fs_Desc_Hint;

            return ret;
        }

        public override bool VerifyTag(string value, ref string errMsg)
        {
            bool ret = base.VerifyTag(value, ref errMsg);
            if (ret)
            {
                // The whole string must be 2 to MaxTagLength characters long and free of special
                // characters before its comma-separated parts are checked.
                if (String.IsNullOrEmpty(value))
                    ret = false;
                else if (value.Length > MaxTagLength || value.Length <= 1)
                    ret = false;
                else if (HasSpecialChars(value))
                    ret = false;
            }

            if (ret)
            {
                int p = 0;
                int n = 0;
                // Walks the comma-separated tags, each of which must be 2 to 30 characters long.
                // For "ab,cd" both segments have length 2, and p ends at 6, past the length of 5,
                // which ends the loop. A trailing comma, as in "ab,", leaves a final segment of
                // length 0 and fails; spaces count toward a segment's length.
                while (ret && p <= value.Length)
                {
                    n = value.IndexOf(",", p);
                    if (n < 0)
                        n = value.Length;
                    int l = n - p;
                    if (l < 2 || l > 30)
                    {
                        ret = false;
                        break;
                    }
                    else
                    {
                        p = n + 1;
                    }
                }
            }

            if (!ret)
                errMsg = ShareAPI.Properties.Resources.fs_Tag_Hint;

            return ret;
        }

        public override long MaxVideoSize
        {
            get
            {
                // 1024 cubed is 1,073,741,824, which fits in int before it becomes long; doubled,
                // the limit is 2,147,483,648 bytes.
                const long GiB = 1024 * 1024 * 1024;   // 1 GiB
                return GiB * 2;
            }
        }

        public override long MaxVideoLength
        {
            get
            {
                // This uploader enforces no limit on video duration.
                return long.MaxValue;
            }
        }

        public override bool Login()
        {
            bool ret = false;
            // The dialog is skipped when already signed in, but the result below is still
            // recomputed through IsLogined.
            if (IsAvailable && !IsLogined())
            {
                // mCanClose is held false while the modal dialog is open and restored to its
                // earlier value afterwards.
                bool lastIsCanClose = mCanClose;
                mCanClose = false;
                ClientLogin login = new ClientLogin(this);
                login.Topmost = true;
                login.ShowDialog();
                // Null credentials mean the dialog ended without a usable login, so the fields
                // keep their previous values.
                if (login.Credentials != null)
                {
                    mToken = login.Token;
                    string appName = Util.AppConfig.GetConfig("appName", AppName);
                    string devKey = Util.AppConfig.GetConfig("devKey", DevKey);

                    mUser = login.User;
                    YouTubeRequestSettings settings = new YouTubeRequestSettings(appName, devKey, mUser, login.Pwd);
                    // The same two handlers are attached to this request's service and, in
                    // UploadFile, to each ResumableUploader, so progress and completion from
                    // either source pass through them.
                    mRequest = new YouTubeRequest(settings);

                    (mRequest.Service as AsyncDataHandler).AsyncOperationProgress += Service_AsyncOperationProgress;
                    (mRequest.Service as AsyncDataHandler).AsyncOperationCompleted += Service_AsyncOperationCompleted;

                    // The resumable uploader authenticates with this object, while synchronous
                    // uploads go through mRequest.
                    youTubeAuthenticator = new ClientLoginAuthenticator(appName, ServiceNames.YouTube, login.Credentials);
                    youTubeAuthenticator.DeveloperKey = devKey;
                }
                mCanClose = lastIsCanClose;
            }

            ret = IsLogined();

            // _LoginCanceled is only read here; it is set from outside through the LoginCanceled
            // property.
            if (!_LoginCanceled && !ret)
            {
                // 没有找到youtube帐号
                MessageBox.Show(ShareAPI.Properties.Resources.fs_SignInFailWithouChannel, ShareAPI.Properties.Resources.fs_YouTube, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return ret;
        }

        bool _LoginCanceled;
        public bool LoginCanceled
        {
            get { return _LoginCanceled; }
            set { _LoginCanceled = value; }
        }

        public override void Logout()
        {
            // Only the request is dropped; the token and the authenticator remain until the next
            // Login replaces them.
            mRequest = null;
        }

        public override bool CanCancel
        {
            get
            {
                // True only while an asynchronous upload started by UploadFile is running and a
                // request object exists.
                if (mRequest != null && mAsyncVideo != null)
                {
                    return true;
                }
                return false;
            }
        }

        public override bool Cancel()
        {
            // Returns true whenever cancelling is possible, even if CancelAsync was skipped or
            // threw; the outcome arrives later through the completion handler with Cancelled set.
            if (CanCancel)
            {
                try
                {
                    if (mUserState != null && resumeUploader != null)
                        resumeUploader.CancelAsync(mUserState);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
                return true;
            }
            return false;
        }

        public override fsUploadResult Upload(UploadItem item, bool async)
        {
            fsUploadResult uploadResult = fsUploadResult.UPLOAD_FAIL;
            // A plain UploadItem is wrapped with the first category as its default. FillInfo then
            // supplies a title from the file name and the tag misc where these are missing.
            YoutubeItem ytItem = item as YoutubeItem;
            if (ytItem == null)
                ytItem = new YoutubeItem(item);
            ytItem.FillInfo();

            // The limit is inclusive: a file of exactly 2,147,483,648 bytes already counts as too
            // big, and no Complete call is made for it.
            if (ytItem.fileInfo.Length >= MaxVideoSize)
                uploadResult = fsUploadResult.FILE_TOO_BIG;
            else
                uploadResult = UploadFile(ytItem.fileInfo.FullName, ytItem.title, ytItem.desc, ytItem.tags, ytItem.category.cat, ytItem.isPrivate, async);

            return uploadResult;
        }

        fsUploadResult UploadFile(string file, string title, string desc, string tags, string category, bool isPrivate, bool async)
        {
            fsUploadResult result = fsUploadResult.UPLOAD_FAIL;
            // Returns UPLOAD_FAIL without calling Complete when not signed in.
            if (!IsLogined())
                return result;

            // Logging switched on here is switched off by the completion handler once an
            // asynchronous upload finishes.
            if (Settings.CurSettings.EnableLog)
                LogHelper.Inst().EnableLog(true);

            Video newVideo = new Video();
            newVideo.Title = title;
            newVideo.Description = desc;
            newVideo.Tags.Add(new MediaCategory(category, "http://gdata.youtube.com/schemas/2007/categories.cat"));
            newVideo.Keywords = tags;
            newVideo.Private = isPrivate;

            string mediaType = MediaFileSource.GetContentTypeForFileName(file);
            newVideo.MediaSource = new MediaFileSource(file, mediaType);

            // ResumableUploader starts its session at the link whose relation is
            // CreateMediaRelation, so this link directs the upload.
            AtomLink link = new AtomLink(Util.AppConfig.GetConfig("youtubeUploadUrl", "https://uploads.gdata.youtube.com/resumable/feeds/api/users/default/uploads"));
            link.Rel = ResumableUploader.CreateMediaRelation;
            newVideo.YouTubeEntry.Links.Add(link);

            if (async)
            {
                //send the video off to YouTube
                int defaultChunkSize = Settings.CurSettings.ChunkSize;
                // A new uploader is made for each call, with the chunk size from Settings; the
                // completion handler clears it again.
                resumeUploader = new ResumableUploader(defaultChunkSize);
                resumeUploader.AsyncOperationCompleted += Service_AsyncOperationCompleted;
                resumeUploader.AsyncOperationProgress += Service_AsyncOperationProgress;

                mUserState = new UserState();
                // InsertAsync returns at once, so the result is UPLOADING and the final outcome
                // comes through Service_AsyncOperationCompleted.
                resumeUploader.InsertAsync(youTubeAuthenticator, newVideo.YouTubeEntry, mUserState);

                result = fsUploadResult.UPLOADING;
                mAsyncVideo = newVideo;
            }
            else
            {
                try
                {
                    // Blocks until the whole file is sent; any exception is traced and reported as
                    // UPLOAD_FAIL.
                    Video createdVideo = mRequest.Upload(newVideo);
                    result = fsUploadResult.UPLOAD_OK;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    result = fsUploadResult.UPLOAD_FAIL;
                }
            }
            //Complete, if not async
            if (!async)
            {
                // Only the synchronous path completes here; the asynchronous one completes in the
                // event handler.
                Complete(result == fsUploadResult.UPLOAD_OK ? "Upload successfully" : "Upload fail");
            }

            return result;
        }

        void Service_AsyncOperationProgress(object sender, AsyncOperationProgressEventArgs e)
        {
            if (e != null)
            {
                Progress("Uploading", e.ProgressPercentage);

                UserState state = e.UserState as UserState;
                string retry = "";
                if (state != null)
                {
                    // RetryCounter counts attempts, so a value of 3 shows as "Retrying (2)", and a
                    // first attempt shows nothing.
                    if (state.RetryCounter > 1)
                        retry = "Retrying (" + (state.RetryCounter - 1) + ")";

                    // The position, URI and verb are kept on the state so the log can report where
                    // an upload stopped.
                    state.CurrentPosition = e.Position;
                    state.ResumeUri = e.Uri;
                    state.HttpVerb = e.HttpVerb;
                }
                retry = retry + " Uploading: " + e.ProgressPercentage + "% done";

                LogHelper.Inst().WriteLine("Service_AsyncOperationProgress: " + retry);
                LogHelper.Inst().WriteLine("Verb: " + e.HttpVerb + ", Uri: " + e.Uri + ", Current position: " + e.Position);
            }
        }

        void Service_AsyncOperationCompleted(object sender, AsyncOperationCompletedEventArgs e)
        {
            LogHelper.Inst().WriteLine("Service_AsyncOperationCompleted: ");
            // Clearing these first makes CanCancel false as soon as the upload ends, whatever its
            // outcome.
            mAsyncVideo = null;
            mUserState = null;
            resumeUploader = null;

            if (e != null)
            {
                UserState state = e.UserState as UserState;
                if (state != null)
                    LogHelper.Inst().WriteLine("Upload finished for :" + state.ResumeUri);

                if (e.Cancelled || e.Error != null)
                {
                    if (e.Cancelled)
                    {
                        LogHelper.Inst().WriteLine("Cancelled. Current Pos = " + (state == null ? 0 : state.CurrentPosition));
                    }

                    if (e.Error != null)
                    {
                        LogHelper.Inst().WriteLine("Error. Current Pos = " + (state == null ? 0 : state.CurrentPosition));
                        LogHelper.Inst().WriteLine("Error was: " + e.Error.ToString() + " - " + e.Error.Message);

                        // The error text is kept on the user state object passed to the uploader.
                        if (state != null)
                            state.Error = e.Error.Message;
                    }
                }
            }

            // An error reports "Upload fail"; only cancel skips Complete and leaves logging on.
            if (e == null || !e.Cancelled)
            {
                Complete(e != null && e.Error != null ? "Upload fail" : "Upload completed");

                LogHelper.Inst().WriteLine("Upload completed");
                if (Settings.CurSettings.EnableLog)
                    LogHelper.Inst().EnableLog(false);
            }
        }

        public override string PhotoFilter
        {
            get { return ""; }
        }

        public override string VideoFilter
        {
            get 
            {
                // The filter pairs labels with patterns, separated by |; the first pair combines
                // all supported extensions, and the rest list each format on its own.
                string filter = "Video Files |*.avi;*.wmv;*.mov;*.mpeg;*.mpg;*.mp4;*.3gp;*.m2ts;*.ogg;*.ogv";
                filter = filter + "|AVI|*.avi|WMV|*.wmv|MOV|*.mov|MPEG|*.mpeg;*.mpg;*.mp4|3GP|*.3gp|M2TS|*.m2ts|OGG|*.ogg|OGV|*.ogv";
                return filter;
            }
        }
    }
}
