/*
 * Holds a Google access token and stamps it onto outgoing request headers, in one of two modes
 * fixed by the protected constructor a subclass calls. In OAuth2 mode, Auth trades an
 * authorization code for an access token, and RefreshAuth later trades the stored refresh token
 * for a new one. In ClientLogin mode, SetUserCredentials posts a username and password and takes
 * the token from the plain-text reply. Each exchange posts a URL-encoded form, reads the whole
 * reply into a string and stores the result in AuthToken. AddAuthorizationHeader then reads
 * AuthToken and chooses the header scheme by mode.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace ShareAPI
{
    public class GoogleAuth
    {
        private enum eAuthType
        {
            OAuth2,
            ClientLogin
        }

        /// <summary>
        /// Read once, when the type is first used, so changing the configuration afterwards has no
        /// effect on this process.
        /// </summary>
        private static readonly string SERVER_LOGIN_URL = Util.AppConfig.GetConfig("googleClientLoginUrl", "https://www.google.com/accounts/ClientLogin");
        private GoogleAuth.eAuthType AuthType;
        private string oauth2_dialog_url;
        private string oauth2_url;
        private string client_id;
        private string client_secret;
        public string AuthToken { get; set; }
        private string service_name;

        /// <summary>
        /// Reads AuthToken as it stands and adds the header even when the token is null or empty.
        /// </summary>
        protected void AddAuthorizationHeader(System.Net.WebHeaderCollection headers)
        {
            if (AuthType == GoogleAuth.eAuthType.ClientLogin)
            {
                headers.Add("Authorization", "GoogleLogin auth=" + AuthToken);
            }
            else
            {
                headers.Add("Authorization", "Bearer " + AuthToken);
            }
        }

        /// <summary>
        /// OAuth2 mode leaves service_name null, so SetUserCredentials fails here when escaping the
        /// null value.
        /// </summary>
        protected GoogleAuth(string _oauth2_dialog_url, string _oauth2_url, string _client_id, string _client_secret)
        {
            AuthType = GoogleAuth.eAuthType.OAuth2;
            oauth2_dialog_url = _oauth2_dialog_url;
            oauth2_url = _oauth2_url;
            client_id = _client_id;
            client_secret = _client_secret;
        }
        /// <summary>
        /// ClientLogin mode leaves the client id and secret null, so Auth and RefreshAuth fail when
        /// escaping them.
        /// </summary>
        protected GoogleAuth(string _service_name)
        {
            AuthType = GoogleAuth.eAuthType.ClientLogin;
            service_name = _service_name;
        }

        /// <summary>
        /// Accepts a server certificate only when the TLS handshake reported no policy errors at
        /// all.
        /// </summary>
        protected bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        public int RequestTimeOut { get; set; }

        public string RefreshToken { get; set; }

        public string GetOAuthUrl()
        {
            return this.oauth2_dialog_url;
        }

        /// <summary>
        /// Has no catch, so network, HTTP-status and JSON-parse failures reach the caller as
        /// exceptions. False means only that a JSON reply arrived without access_token.
        /// </summary>
        public bool Auth(string AuthCode)
        {
            // ServicePointManager is static, so this callback applies to every later request in
            // the process, not only this one.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("client_id", this.client_id);
            dictionary.Add("client_secret", this.client_secret);
            dictionary.Add("code", AuthCode);
            dictionary.Add("redirect_uri", "urn:ietf:wg:oauth:2.0:oob");
            dictionary.Add("grant_type", "authorization_code");
            StringBuilder stringBuilder = new StringBuilder();
            // Builds a body such as "client_id=x&...&grant_type=authorization_code&", with a
            // trailing '&'. EscapeDataString turns a value like "a b" into "a%20b".
            foreach (System.Collections.Generic.KeyValuePair<string, string> current in dictionary)
            {
                stringBuilder.Append(string.Format("{0}={1}&", current.Key, System.Uri.EscapeDataString(current.Value)));
            }
            // Because every value is percent-escaped, the body is pure ASCII, so the byte count
            // matches the character count sent as ContentLength.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString().ToString());
            System.Net.WebRequest webRequest = WebRequest.Create(this.oauth2_url);
            webRequest.Method = "POST";
            webRequest.Timeout = this.RequestTimeOut;
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.ContentLength = (long)bytes.Length;
            using (System.IO.Stream requestStream = webRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();
            StringBuilder stringBuilder2 = new StringBuilder(null);
            using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
            {
                char[] array = new char[1024];
                // Reads in 1024-character chunks until Read returns 0 at end of stream, so a reply
                // of any length is kept whole.
                while (true)
                {
                    int num = streamReader.Read(array, 0, array.Length);
                    if (num <= 0)
                    {
                        break;
                    }
                    stringBuilder2.Append(array, 0, num);
                }
            }
            object obj = JObject.Parse(stringBuilder2.ToString());
            JToken jToken;
            if (((JObject)obj).TryGetValue("access_token", out jToken))
            {
                this.AuthToken = (string)jToken;
                JToken jToken2;
                // The refresh token is overwritten only when the reply contains one. Otherwise the
                // existing value stays as it was.
                if (((JObject)obj).TryGetValue("refresh_token", out jToken2))
                {
                    this.RefreshToken = (string)jToken2;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns false without any request when no refresh token is stored, for example before
        /// Auth got one or in ClientLogin mode.
        /// </summary>
        protected bool RefreshAuth()
        {
            if (string.IsNullOrEmpty(this.RefreshToken))
            {
                return false;
            }
            // Unlike Auth, any failure here is traced and turned into false, so callers only need
            // to check the result.
            try
            {
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CheckValidationResult);
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("client_id", this.client_id);
                dictionary.Add("client_secret", this.client_secret);
                dictionary.Add("refresh_token", this.RefreshToken);
                dictionary.Add("grant_type", "refresh_token");
                StringBuilder stringBuilder = new StringBuilder();
                foreach (System.Collections.Generic.KeyValuePair<string, string> current in dictionary)
                {
                    stringBuilder.Append(string.Format("{0}={1}&", current.Key, System.Uri.EscapeDataString(current.Value)));
                }
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString().ToString());
                System.Net.WebRequest webRequest = WebRequest.Create(this.oauth2_url);
                webRequest.Method = "POST";
                webRequest.Timeout = this.RequestTimeOut;
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = (long)bytes.Length;
                using (Stream requestStream = webRequest.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
                System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();
                StringBuilder stringBuilder2 = new StringBuilder(null);
                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    char[] array = new char[1024];
                    while (true)
                    {
                        int num = streamReader.Read(array, 0, array.Length);
                        if (num <= 0)
                        {
                            break;
                        }
                        stringBuilder2.Append(array, 0, num);
                    }
                }
                object obj = JObject.Parse(stringBuilder2.ToString());
                JToken jToken;
                if (((JObject)obj).TryGetValue("access_token", out jToken))
                {
                    this.AuthToken = (string)jToken;
                    JToken jToken2;
                    // Refresh replies may leave out refresh_token, in which case the token stored
                    // earlier remains usable for the next refresh.
                    if (((JObject)obj).TryGetValue("refresh_token", out jToken2))
                    {
                        this.RefreshToken = (string)jToken2;
                    }
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("GoogleAuth-RefreshAuth failed, with Exception:");
                Trace.WriteLine(ex.ToString());
                return false;
            }
            // Reached when the reply parsed but had no access_token, which leaves AuthToken
            // unchanged.
            return false;
        }

        /// <summary>
        /// Returns nothing, and leaves AuthToken unchanged when the reply has no Auth line. Callers
        /// can only detect failure by inspecting the token or by an exception.
        /// </summary>
        public void SetUserCredentials(string username, string password)
        {
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CheckValidationResult);
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("accountType", "HOSTED_OR_GOOGLE");
            dictionary.Add("Email", username);
            dictionary.Add("Passwd", password);
            dictionary.Add("service", this.service_name);
            dictionary.Add("source", "Valletra-Creator");
            StringBuilder stringBuilder = new StringBuilder();
            foreach (System.Collections.Generic.KeyValuePair<string, string> current in dictionary)
            {
                stringBuilder.Append(string.Format("{0}={1}&", current.Key, System.Uri.EscapeDataString(current.Value)));
            }
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString().ToString());
            System.Net.WebRequest webRequest = WebRequest.Create(SERVER_LOGIN_URL);
            webRequest.Method = "POST";
            webRequest.Timeout = this.RequestTimeOut;
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.ContentLength = (long)bytes.Length;
            using (System.IO.Stream requestStream = webRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();
            StringBuilder stringBuilder2 = new StringBuilder(null);
            using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
            {
                char[] array = new char[1024];
                while (true)
                {
                    int num = streamReader.Read(array, 0, array.Length);
                    if (num <= 0)
                    {
                        break;
                    }
                    stringBuilder2.Append(array, 0, num);
                }
            }
            // Multiline makes $ match at each line end, so (.*) captures only the rest of the
            // "Auth=" line, not the lines after it.
            Regex regex = new Regex("Auth=(.*)$", RegexOptions.Multiline);
            Match match = regex.Match(stringBuilder2.ToString());
            if (match.Success)
            {
                string value = match.Value;
                // Drops the five characters of "Auth=", so a match of "Auth=abc" stores "abc".
                this.AuthToken = value.Substring(5, value.Length - 5);
            }
        }
    }
}
