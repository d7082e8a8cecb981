using System;
using System.Threading;
using Microsoft.Win32;

using PelvaNia.Properties;

namespace PelvaNia.Utils
{
    /// <summary>
    /// Build facts written by the installer and the addresses of the program's web pages.
    /// </summary>
    public static class Functions
    {
        private const string _ProductRegistryKey = @"Software\Valletra\ValletraCentral70";
        private const string _PreferenceRegistryKey = @"Software\Valletra\ValletraCentral70\Preference";

        /// <summary>
        /// The web page for the given key ("Purchase", "Feedback", "Support", "Home", a category
        /// key, ...). The address is the RedirectURL setting with the UI language, the build and
        /// the key appended; the key comes last, so a caller may add further parameters to it, as
        /// in "WebServices&amp;fc=...".
        /// </summary>
        public static string CreateRedirectURL(string redirectParam)
        {
            return string.Format("{0}?lang={1}&build={2}&key={3}", Settings.Default.RedirectURL,
                Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName, BuildNumber, redirectParam);
        }

        /// <summary>
        /// Whether the usability program starts enabled: the installer's HKLM Preference value
        /// EnableUEIP, a DWORD where 1 means on. Without it the program stays off.
        /// </summary>
        public static bool GetDefaultEnableUEIP()
        {
            bool enable = false;
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(_PreferenceRegistryKey);
                if (key != null)
                {
                    object value = key.GetValue("EnableUEIP");
                    enable = (value is Int32) && ((Int32)value == 1);
                    key.Close();
                }
            }
            catch (Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
            return enable;
        }

        public static string BuildNumber
        {
            get { return GetProductValue("BuildNumber"); }
        }

        public static string BuildTLA
        {
            get { return GetProductValue("BuildTLA"); }
        }

        public static string SuiteBuildNumber
        {
            get { return GetProductValue("SuiteBuildNumber"); }
        }

        public static string SuiteBuildTLA
        {
            get { return GetProductValue("SuiteBuildTLA"); }
        }

        public static string SuiteBuildVersion
        {
            get { return GetProductValue("SuiteBuildVersion"); }
        }

        /// <summary>
        /// A string value of the product's HKLM key, empty when the key or value is missing.
        /// </summary>
        private static string GetProductValue(string name)
        {
            string value = null;
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(_ProductRegistryKey);
                if (key != null)
                {
                    value = key.GetValue(name) as string;
                    key.Close();
                }
            }
            catch (Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
            return value ?? string.Empty;
        }
    }
}
