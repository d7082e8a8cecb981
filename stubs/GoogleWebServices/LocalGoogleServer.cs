// Stand-in for the Google web services that ShareAPI calls with its own HTTP code: the OAuth2
// dialog and token exchange, Picasa Web Albums (user, album feed, album creation, multipart
// upload), ClientLogin, the YouTube user check, the category list and the resumable upload
// session. A local HttpListener on 127.0.0.1 keeps the accounts, what it issued and everything it
// is sent.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;

namespace GoogleWebServices
{
    public class ReceivedRequest
    {
        public string Method;
        public string Url;
        public NameValueCollection Headers;
        public byte[] Body;

        public string Text
        {
            get { return Encoding.UTF8.GetString(Body); }
        }
    }

    public class Account
    {
        public string Email;
        public string Password;
        public string NickName;
        public List<Album> Albums = new List<Album>();
        public List<Media> Videos = new List<Media>();
    }

    public class Album
    {
        public string Id;
        public string Title;
        public string Access;
        public List<Media> Items = new List<Media>();
    }

    public class Media
    {
        public string Id;
        public string Title;
        public string Summary;
        public string ContentType;
        public byte[] Data;
        public string Entry;
    }

    public class LocalGoogleServer
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly HttpListener listener = new HttpListener();
        private readonly object sync = new object();
        private readonly Dictionary<string, Account> codes = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> accessTokens = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> refreshTokens = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> loginTokens = new Dictionary<string, Account>();
        private readonly Dictionary<string, Media> sessions = new Dictionary<string, Media>();
        private int nextId = 1000;

        public LocalGoogleServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; private set; }
        public readonly List<Account> Accounts = new List<Account>();
        private readonly List<ReceivedRequest> received = new List<ReceivedRequest>();

        /// <summary>Every request received so far, in order.</summary>
        public ReceivedRequest[] Received
        {
            get
            {
                lock (sync)
                {
                    return received.ToArray();
                }
            }
        }

        /// <summary>term, label and whether it can be chosen for an upload.</summary>
        public List<Tuple<string, string, bool>> Categories = new List<Tuple<string, string, bool>>();

        /// <summary>The account the sign-in dialog signs in; the first account when null.</summary>
        public Account DialogAccount;

        public Account AddAccount(string email, string password, string nickName)
        {
            Account a = new Account { Email = email, Password = password, NickName = nickName };
            lock (sync)
            {
                Accounts.Add(a);
            }

            return a;
        }

        /// <summary>Closes the account, as when it is deleted.</summary>
        public void RemoveAccount(Account account)
        {
            lock (sync)
            {
                Accounts.Remove(account);
            }
        }

        /// <summary>Makes an access token invalid, as when it times out.</summary>
        public void ExpireAccessToken(string token)
        {
            lock (sync)
            {
                accessTokens.Remove(token);
            }
        }

        private string NewId()
        {
            return (nextId++).ToString();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Handle(ctx);
                }
                catch (Exception ex)
                {
                    Reply(ctx, 500, "text/plain", ex.Message);
                }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            MemoryStream body = new MemoryStream();
            req.InputStream.CopyTo(body);
            ReceivedRequest r = new ReceivedRequest { Method = req.HttpMethod, Url = req.Url.PathAndQuery, Headers = new NameValueCollection(req.Headers), Body = body.ToArray() };
            lock (sync)
            {
                received.Add(r);
                Route(ctx, r, req.Url.AbsolutePath.TrimEnd('/'));
            }
        }

        private void Route(HttpListenerContext ctx, ReceivedRequest r, string path)
        {
            const string picasaFeed = "/data/feed/api/user/default";
            if (path == "/o/oauth2/auth")
            {
                Account a = DialogAccount ?? Accounts.First();
                string code = Guid.NewGuid().ToString("N");
                codes[code] = a;
                // Answers at once with the code in the page title, ignoring client id, scope and
                // redirect URI and asking for no consent, unlike Google's sign-in dialog.
                Reply(ctx, 200, "text/html", "<html><head><title>Success code=" + code + "</title></head><body></body></html>");
            }
            else if (path == "/o/oauth2/token" && r.Method == "POST")
            {
                Token(ctx, HttpUtility.ParseQueryString(r.Text));
            }
            else if (path == "/accounts/ClientLogin" && r.Method == "POST")
            {
                // Only Email and Passwd are read; the account type and service fields that
                // ClientLogin takes are ignored here.
                NameValueCollection f = HttpUtility.ParseQueryString(r.Text);
                Account a = Accounts.FirstOrDefault(x => x.Email == f["Email"] && x.Password == f["Passwd"]);
                if (a == null)
                {
                    Reply(ctx, 403, "text/plain", "Error=BadAuthentication\n");
                    return;
                }

                string auth = Guid.NewGuid().ToString("N");
                loginTokens[auth] = a;
                Reply(ctx, 200, "text/plain", "SID=" + Guid.NewGuid().ToString("N") + "\nLSID=" + Guid.NewGuid().ToString("N") + "\nAuth=" + auth + "\n");
            }
            else if (path == "/schemas/2007/categories.cat")
            {
                StringBuilder sb = new StringBuilder("<app:categories xmlns:app='http://www.w3.org/2007/app' xmlns:atom='http://www.w3.org/2005/Atom' xmlns:yt='http://gdata.youtube.com/schemas/2007' fixed='yes' scheme='http://gdata.youtube.com/schemas/2007/categories.cat'>");
                foreach (Tuple<string, string, bool> c in Categories)
                {
                    sb.Append("<atom:category term='" + Esc(c.Item1) + "' label='" + Esc(c.Item2) + "' xml:lang='" + Esc(ctx.Request.QueryString["hl"] ?? "en-US") + "'>" + (c.Item3 ? "<yt:assignable/>" : "<yt:deprecated/>") + "</atom:category>");
                }

                Reply(ctx, 200, "application/atomsvc+xml", sb + "</app:categories>");
            }
            else if (path == "/feeds/api/users/default")
            {
                Account a = ByLogin(r);
                if (a == null)
                {
                    Reply(ctx, 401, "text/html", "Token invalid");
                    return;
                }

                Reply(ctx, 200, "application/atom+xml", "<entry xmlns='http://www.w3.org/2005/Atom' xmlns:yt='http://gdata.youtube.com/schemas/2007'><title>" + Esc(a.NickName) + "</title><yt:username>" + Esc(a.Email) + "</yt:username></entry>");
            }
            else if (path == "/resumable/feeds/api/users/default/uploads" && r.Method == "POST")
            {
                Account a = ByLogin(r);
                if (a == null)
                {
                    Reply(ctx, 401, "text/html", "Token invalid");
                    return;
                }

                string id = NewId();
                Media m = new Media { Id = id, Entry = r.Text, ContentType = r.Headers["X-Upload-Content-Type"], Data = new byte[long.Parse(r.Headers["X-Upload-Content-Length"])], Title = r.Headers["Slug"] };
                sessions[id] = m;
                a.Videos.Add(m);
                ctx.Response.AddHeader("Location", BaseUrl + "resumable/session/" + id);
                Reply(ctx, 200, "text/plain", "");
            }
            else if (path.StartsWith("/resumable/session/") && r.Method == "PUT")
            {
                Chunk(ctx, r, path.Substring("/resumable/session/".Length));
            }
            else if (path == "/data/entry/api/user/default" || path.StartsWith(picasaFeed))
            {
                // Only Bearer access tokens pass here, while the Picasa Web Albums API also
                // accepts ClientLogin tokens.
                Account a = ByBearer(r);
                if (a == null)
                {
                    Reply(ctx, 401, "text/plain", "Token invalid - Invalid AuthSub token.");
                    return;
                }

                Picasa(ctx, r, a, path == "/data/entry/api/user/default" ? null : path.Substring(picasaFeed.Length));
            }
            else
            {
                Reply(ctx, 404, "text/plain", "Not found: " + path);
            }
        }

        private void Token(HttpListenerContext ctx, NameValueCollection f)
        {
            Account a = null;
            // Client id and secret are not checked here, while Google's token endpoint rejects a
            // request without a matching client.
            if (f["grant_type"] == "authorization_code" && f["code"] != null && codes.TryGetValue(f["code"], out a))
            {
                codes.Remove(f["code"]);
            }
            else if (f["grant_type"] != "refresh_token" || f["refresh_token"] == null || !refreshTokens.TryGetValue(f["refresh_token"], out a))
            {
                Reply(ctx, 400, "application/json", "{\"error\":\"invalid_grant\"}");
                return;
            }

            string access = Guid.NewGuid().ToString("N");
            accessTokens[access] = a;
            // The token is reported to last an hour, but here it stays valid until
            // ExpireAccessToken removes it.
            string json = "{\"access_token\":\"" + access + "\",\"token_type\":\"Bearer\",\"expires_in\":3600";
            if (f["grant_type"] == "authorization_code")
            {
                string refresh = Guid.NewGuid().ToString("N");
                refreshTokens[refresh] = a;
                json += ",\"refresh_token\":\"" + refresh + "\"";
            }

            Reply(ctx, 200, "application/json", json + "}");
        }

        private void Chunk(HttpListenerContext ctx, ReceivedRequest r, string id)
        {
            Media m;
            if (!sessions.TryGetValue(id, out m) || ByLogin(r) == null)
            {
                Reply(ctx, 404, "text/plain", "No such upload session");
                return;
            }

            // Content-Range: bytes first-last/total
            string[] range = r.Headers["Content-Range"].Substring(6).Split('-', '/');
            long first = long.Parse(range[0]);
            if (first + r.Body.Length > m.Data.Length)
            {
                Reply(ctx, 400, "text/plain", "Range outside the announced length");
                return;
            }

            Buffer.BlockCopy(r.Body, 0, m.Data, (int)first, r.Body.Length);
            long end = first + r.Body.Length;
            if (end < m.Data.Length)
            {
                ctx.Response.AddHeader("Range", "bytes=0-" + (end - 1));
                Reply(ctx, 308, "text/plain", "");
                return;
            }

            sessions.Remove(id);
            // Echoes the metadata sent at session start with only an id added, where YouTube
            // answers with a full video entry.
            Reply(ctx, 201, "application/atom+xml", m.Entry.Replace("</entry>", "<id>tag:youtube.com,2008:video:" + m.Id + "</id></entry>"));
        }

        private void Picasa(HttpListenerContext ctx, ReceivedRequest r, Account a, string feedPath)
        {
            const string ns = " xmlns='http://www.w3.org/2005/Atom' xmlns:media='http://search.yahoo.com/mrss/' xmlns:gphoto='http://schemas.google.com/photos/2007'";
            if (feedPath == null)
            {
                Reply(ctx, 200, "application/atom+xml", "<entry" + ns + "><title>" + Esc(a.NickName) + "</title><gphoto:user>" + Esc(a.Email) + "</gphoto:user><gphoto:nickname>" + Esc(a.NickName) + "</gphoto:nickname></entry>");
                return;
            }

            Album album = null;
            if (feedPath.StartsWith("/albumid/"))
            {
                album = a.Albums.FirstOrDefault(x => x.Id == feedPath.Substring("/albumid/".Length));
                if (album == null)
                {
                    Reply(ctx, 404, "text/plain", "No album found.");
                    return;
                }
            }

            string contentType = r.Headers["Content-Type"] ?? "";
            if (r.Method == "GET" && album == null)
            {
                // The whole album list comes back in one feed; paging parameters are ignored here,
                // unlike Picasa.
                StringBuilder sb = new StringBuilder("<feed" + ns + ">");
                foreach (Album x in a.Albums)
                {
                    // These media URLs are not routed by this server, so fetching them gives 404,
                    // unlike the image links Picasa returns.
                    string cover = x.Items.Count > 0 ? BaseUrl + "media/" + x.Items[0].Id : BaseUrl + "media/blank";
                    sb.Append("<entry><title>" + Esc(x.Title) + "</title><gphoto:id>" + x.Id + "</gphoto:id><gphoto:numphotos>" + x.Items.Count + "</gphoto:numphotos><media:group><media:thumbnail url='" + cover + "'/></media:group></entry>");
                }

                Reply(ctx, 200, "application/atom+xml", sb + "</feed>");
            }
            else if (r.Method == "POST" && contentType.StartsWith("application/atom+xml") && album == null)
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(r.Text);
                Album x = new Album { Id = NewId(), Title = doc.GetElementsByTagName("title")[0].InnerText, Access = doc.GetElementsByTagName("gphoto:access")[0].InnerText };
                a.Albums.Add(x);
                Reply(ctx, 201, "application/atom+xml", "<entry" + ns + "><title>" + Esc(x.Title) + "</title><gphoto:id>" + x.Id + "</gphoto:id><gphoto:access>" + Esc(x.Access) + "</gphoto:access></entry>");
            }
            else if (r.Method == "POST" && contentType.StartsWith("multipart/related"))
            {
                if (album == null)
                {
                    album = a.Albums.FirstOrDefault(x => x.Title == "Drop Box");
                    if (album == null)
                    {
                        album = new Album { Id = NewId(), Title = "Drop Box", Access = "private" };
                        a.Albums.Add(album);
                    }
                }

                List<Tuple<string, string>> parts = Multipart(r.Body, contentType.Substring(contentType.IndexOf("boundary=") + 9));
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(parts[0].Item2);
                Media m = new Media
                {
                    Id = NewId(),
                    Title = doc.GetElementsByTagName("title")[0].InnerText,
                    Summary = doc.GetElementsByTagName("summary")[0].InnerText,
                    ContentType = parts[1].Item1,
                    Data = Latin1.GetBytes(parts[1].Item2),
                };
                string url = BaseUrl + "media/" + m.Id;
                m.Entry = "<entry" + ns + "><title>" + Esc(m.Title) + "</title><summary>" + Esc(m.Summary) + "</summary><gphoto:id>" + m.Id + "</gphoto:id><gphoto:albumid>" + album.Id + "</gphoto:albumid><gphoto:size>" + m.Data.Length
                    + "</gphoto:size><media:group><media:content url='" + url + "' type='" + Esc(m.ContentType) + "' medium='" + (m.ContentType.StartsWith("video") ? "video" : "image") + "'/><media:thumbnail url='" + url + "?s=72'/><media:thumbnail url='" + url + "?s=144'/></media:group></entry>";
                album.Items.Add(m);
                Reply(ctx, 201, "application/atom+xml", m.Entry);
            }
            else
            {
                Reply(ctx, 400, "text/plain", "Unsupported request");
            }
        }

        /// <summary>Splits a multipart body into (content type, content) pairs, content as Latin-1 text.</summary>
        private static List<Tuple<string, string>> Multipart(byte[] body, string boundary)
        {
            List<Tuple<string, string>> parts = new List<Tuple<string, string>>();
            string[] pieces = Latin1.GetString(body).Split(new[] { "--" + boundary }, StringSplitOptions.None);
            for (int i = 1; i < pieces.Length && !pieces[i].StartsWith("--"); i++)
            {
                string piece = pieces[i];
                int split = piece.IndexOf("\r\n\r\n");
                string headers = piece.Substring(0, split);
                string content = piece.Substring(split + 4);
                content = content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content;
                string type = headers.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(h => h.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
                    .Select(h => h.Substring(13).Trim()).FirstOrDefault();
                parts.Add(Tuple.Create(type, content));
            }

            return parts;
        }

        private Account ByBearer(ReceivedRequest r)
        {
            string h = r.Headers["Authorization"] ?? "";
            Account a;
            return h.StartsWith("Bearer ") && accessTokens.TryGetValue(h.Substring(7), out a) ? a : null;
        }

        /// <summary>A GoogleLogin token issued by ClientLogin, or the account's e-mail as a plain sign-in stands in for it.</summary>
        private Account ByLogin(ReceivedRequest r)
        {
            string h = r.Headers["Authorization"] ?? "";
            if (!h.StartsWith("GoogleLogin auth="))
            {
                return null;
            }

            string token = h.Substring(17);
            Account a;
            // This e-mail fallback has no counterpart at Google, which rejects any GoogleLogin
            // value it did not issue.
            return loginTokens.TryGetValue(token, out a) ? a : Accounts.FirstOrDefault(x => x.Email == token);
        }

        private static string Esc(string s)
        {
            return SecurityElement.Escape(s ?? "");
        }

        private static void Reply(HttpListenerContext ctx, int status, string contentType, string body)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }
}
