/*
 * Shows a modal sign-in dialog for an UploadToYoutube owner. The UI culture comes from the
 * registry build language and is set before the XAML loads. Done is enabled only while both fields
 * are filled. On Done, the owner's GetUserToken is called; a non-empty token is kept along with
 * the credentials, and the dialog closes with DialogResult true. On closing, the owner's
 * LoginCanceled is set, so callers check Token and Credentials only after a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;


using ShareAPI;

using System.Globalization;

using System.Threading;

namespace ShareAPI
{
    /// <summary>
    /// Interaction logic for ClientLogin.xaml
    /// </summary>
    public partial class ClientLogin : Window
    {
        private Google.GData.Client.GDataCredentials credentials = null;
        private UploadToYoutube mUploadTo = null;

        /// <summary>
        /// The culture is set before InitializeComponent so that resources, including the title,
        /// load in the chosen UI language. Focus goes to the password box when a saved user name is
        /// filled in.
        /// </summary>
        public ClientLogin(UploadToYoutube uploadTo)
        {
            mUploadTo = uploadTo;
            InitializeCulture();
            InitializeComponent();

            Title = Properties.Resources.fs_SignIn;

            this.textBoxUserName.Text = Settings.CurSettings.UserName;
            if (string.IsNullOrEmpty(this.textBoxUserName.Text))
            {
                this.textBoxUserName.Focus();
            }
            else
            {
                this.textBoxPassword.Focus();
            }
        }

        private void InitializeCulture()
        {
            try
            {
                // WPF throws ArgumentException if this metadata was already overridden, as happens
                // when a second dialog is opened. The catch lets later instances go on.
                FrameworkElement.LanguageProperty.OverrideMetadata(
                        typeof(FrameworkElement),
                        new FrameworkPropertyMetadata(
                                System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));
            }
            catch (ArgumentException)
            { }

            //set UI language
            string culture = Utils.TranslateLangToCulture(Utils.BuildLang);
            // Only CurrentUICulture changes, which affects resource lookup; CurrentCulture is left
            // as it was.
            if (!string.IsNullOrEmpty(culture))
            {
                CultureInfo ci = new CultureInfo(culture);

                Thread.CurrentThread.CurrentUICulture = ci;
            }
        }

        /// <summary>
        /// Stays null until a sign-in succeeds.
        /// </summary>
        public Google.GData.Client.GDataCredentials Credentials
        {
            get
            {
                return credentials;
            }
        }

        public string Token { get; set; }

        public string User
        {
            get { return this.textBoxUserName.Text; }
        }

        public string Pwd
        {
            get { return this.textBoxPassword.Password; }
        }

        private void labelSignup2_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (mUploadTo != null)
            {
                mUploadTo.SignUp();
            }
        }

        /// <summary>
        /// Pressing Enter on the sign-up label acts like a click. Nulls are passed because that
        /// handler ignores its arguments.
        /// </summary>
        private void labelSignup2_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                labelSignup2_MouseUp(null, null);
            }
        }

        /// <summary>
        /// Checks each field for null before use, because this can run before all named elements
        /// are assigned.
        /// </summary>
        private void textBoxUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.btDone != null)
            {
                this.btDone.IsEnabled =
                    this.textBoxUserName != null && !string.IsNullOrEmpty(this.textBoxUserName.Text) &&
                    this.textBoxPassword != null && !string.IsNullOrEmpty(this.textBoxPassword.Password);
            }
        }

        private void textBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            this.textBoxUserName_TextChanged(null, null);
        }

        private void btDone_Click(object sender, RoutedEventArgs e)
        {
            string username = this.textBoxUserName.Text;
            string password = this.textBoxPassword.Password;
            if (mUploadTo == null || string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                return;
            }

            // The user name is saved before the token request, so it is remembered even if sign-in
            // fails.
            Settings.CurSettings.UserName = username;
            string sToken = mUploadTo.GetUserToken(username, password);
            if (!string.IsNullOrEmpty(sToken))
            {
                Token = sToken;
                credentials = new Google.GData.Client.GDataCredentials(username, password);
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                // On failure the dialog stays open and the user name is selected so it can be
                // retyped.
                MessageBox.Show(ShareAPI.Properties.Resources.fs_SignInFail, ShareAPI.Properties.Resources.fs_YouTube, MessageBoxButton.OK, MessageBoxImage.Warning);

                this.textBoxUserName.SelectAll();
                this.textBoxUserName.Focus();
            }
        }

        /// <summary>
        /// Any close without DialogResult true, such as the window's close button, counts as a
        /// cancelled login.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (this.DialogResult ?? false)
            {
                mUploadTo.LoginCanceled = false;
            }
            else
            {
                mUploadTo.LoginCanceled = true;
            }
        }
    }
}
