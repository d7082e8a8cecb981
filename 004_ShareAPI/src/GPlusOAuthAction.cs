/*
 * Signs a user into Picasa Web through Google OAuth in a modal browser window and turns the result
 * into a PicasaAccount. The constructor first ends the WinINet session and deletes cookie entries
 * containing "google", so the window opens without an earlier sign-in. Login shows the window and,
 * when it closes with true, reads the authorization code from the page title. NormalAuth then
 * exchanges that code through the shared PicasawebService field and fills CurrentPicasaAccount.
 * When the exchange fails or throws, the field gets a new service instance and the browser is sent
 * to a fresh authorization URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Web;

using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;

using System.Windows.Documents;
using System.Windows.Controls.Primitives;

using Google.GData.Client;
using System.Runtime.InteropServices;

namespace ShareAPI
{
    public class GPlusOAuthAction
    {
        /// <summary>
        /// When set with a null handle, this WinINet option ends the browser session and drops its
        /// session cookies.
        /// </summary>
        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        /// <summary>
        /// Taken from the login window so that Login can read its title after the dialog closes,
        /// and NormalAuth can redirect it.
        /// </summary>
        private System.Windows.Forms.WebBrowser webBrowser;

        private string _authCode;

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        #region - Properties -

        /// <summary>
        /// NormalAuth fills this in, reusing an instance the caller assigned instead of replacing
        /// it.
        /// </summary>
        public PicasaAccount CurrentPicasaAccount { get; set; }

        private IEnumerable<ServiceAccount> ServiceAccountList { get; set; }

        #endregion

        #region - Private Method -

        private void CleanCookie()
        {
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
            CookieCleaner.CleanCookie("google");
        }
        #endregion

        #region - Public Properties -

        public bool IsForReAuth
        {
            get;
            private set;
        }

        public PicasawebService Service
        {
            get { return picasaService; }
        }

        #endregion

        #region - Constructor -

        /// <summary>
        /// Whenever the code exchange fails, this is replaced with a new instance, so Service may
        /// return a different object after Login.
        /// </summary>
        private PicasawebService picasaService = new PicasawebService();

        public GPlusOAuthAction()
        {
            this.ServiceAccountList = new List<ServiceAccount>();
            CleanCookie();
        }
        #endregion

        #region - Public Methods -

        /// <summary>
        /// Returns true once the dialog closed with true and an account holds the signed-in user;
        /// a failed code exchange leaves the account unset.
        /// </summary>
        public bool Login()
        {
            // The window is built from the current service's authorization URL, so the later Auth
            // call goes through the same instance.
            GPlusWPFBrowser loginWebBrowser = new GPlusWPFBrowser(picasaService.GetOAuthUrl());

            webBrowser = loginWebBrowser.webBrowser;

            loginWebBrowser.Title = "Google +";
            loginWebBrowser.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            loginWebBrowser.Width = 450;
            loginWebBrowser.Height = 482;
            loginWebBrowser.WindowStyle = WindowStyle.ToolWindow;
            loginWebBrowser.Topmost = true;

            // ShowDialog blocks until the window closes and returns null or false unless the
            // window closed with true.
            System.Nullable<bool> result = loginWebBrowser.ShowDialog();
            if (result.HasValue && result.Value)
            {
                // first auth succeed!
                // get auto code
                string title = webBrowser.Document.Title;
                // The code is carried in the page title. For example, "Success code=abc" yields
                // "abc", and any other title skips the exchange.
                string successTitle = "Success code=";
                if (title.StartsWith(successTitle))
                {
                    string authCode = title.Substring(successTitle.Length);

                    //Normal Auth Action
                    NormalAuth(authCode);
                }

                // This is also true when CurrentPicasaAccount was already set before the call,
                // even if no code was found or the exchange failed.
                return CurrentPicasaAccount != null;
            }

            return false;
        }

        private void NormalAuth(string authCode)
        {
            try
            {
                if (picasaService.Auth(authCode) == false)
                {
                    picasaService = new PicasawebService();
                    webBrowser.Navigate(new Uri(picasaService.GetOAuthUrl())); //Redirect to Auth page
                    return;
                }

                UserAccount ua = picasaService.UserAccount;

                // Both the service type and the user id must match before an existing entry takes
                // the update branch.
                IEnumerable<ServiceAccount> accounts = this.ServiceAccountList.Where(arg => arg.ServiceType == ServiceType.Picasa && arg.UserId == ua.UserId);

                if (accounts != null && accounts.Count() > 0) //existed, replace account information
                {
                    picasaService = new PicasawebService();
                    webBrowser.Navigate(new Uri(picasaService.GetOAuthUrl())); //Redirect to Auth page

                    ServiceAccount account = accounts.ElementAt(0);
                    account.AuthToken = picasaService.AuthToken;
                    ((PicasaAccount)account).RefreshToken = picasaService.RefreshToken;
                }
                else // not exist, insert account information
                {
                    if (CurrentPicasaAccount == null)
                    {
                        CurrentPicasaAccount = new PicasaAccount();
                    }

                    CurrentPicasaAccount.AuthToken = picasaService.AuthToken;
                    CurrentPicasaAccount.RefreshToken = picasaService.RefreshToken;
                    CurrentPicasaAccount.UserId = ua.UserId;
                    CurrentPicasaAccount.NickName = ua.Name;
                    // For example, the nickname Sam gives the description "Picasa (Sam)".
                    CurrentPicasaAccount.Description = string.Format("Picasa ({0})", CurrentPicasaAccount.NickName);

                    CurrentPicasaAccount.AuthStatusChange();
                }
            }
            catch (Exception ex) 
            {
                // Any exception, including one thrown from Auth, is handled the same way as Auth
                // returning false.
                picasaService = new PicasawebService();
                webBrowser.Navigate(new Uri(picasaService.GetOAuthUrl())); //Redirect to Auth page
            }
        }
        #endregion
    }
}
