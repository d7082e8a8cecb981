// Stand-in for the maker's licence and feature-certificate layer (PelvaNia.Framework.RxCertificates
// in RxCertificates.dll). It answers as an install with no licence: launch permission is refused,
// the product is not registered, every certificate flag reads false and the keys are empty.
// Registering and checking for updates change nothing.
using System.Globalization;

namespace PelvaNia.Framework
{
    public static class RxCertificates
    {
        /// <summary>
        /// Result of the launch check. Only OK and Trial let the program start.
        /// </summary>
        public enum LaunchException
        {
            OK,
            Trial,
            Expired,
            NoLicense
        }

        public static string ProductName
        {
            get { return "PelvaNia"; }
        }

        /// <summary>
        /// No licence is installed, so the answer is always NoLicense, whether or not an update
        /// check is asked for.
        /// </summary>
        public static LaunchException CheckPermissionToLaunch(bool checkForUpdates)
        {
            return LaunchException.NoLicense;
        }

        public static bool ForceOffline
        {
            get { return GetCertificateBool("ForceOffline", false); }
        }

        public static bool ShowOnlineCategory
        {
            get { return GetCertificateBool("ShowOnlineCategory", false); }
        }

        public static bool ShowGracenoteLink
        {
            get { return GetCertificateBool("ShowGracenoteLink", false); }
        }

        public static bool RegisteationEnabled
        {
            get { return GetCertificateBool("RegisteationEnabled", false); }
        }

        public static bool Registered
        {
            get { return GetCertificateBool("Registered", false); }
        }

        public static bool UpdateManagerEnabled
        {
            get { return GetCertificateBool("UpdateManagerEnabled", false); }
        }

        /// <summary>
        /// There is no licence to register against; nothing changes.
        /// </summary>
        public static void Register(bool showUI)
        {
        }

        /// <summary>
        /// There is no licence to update; nothing changes.
        /// </summary>
        public static void CheckForUpdates(bool silent)
        {
        }

        public static string CDKey
        {
            get { return string.Empty; }
        }

        public static string SuiteCDKey
        {
            get { return string.Empty; }
        }

        public static string ThreeLetterWinLangName
        {
            get { return CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName; }
        }

        /// <summary>
        /// With no licence there is no certificate, so a flag reads false whatever default the
        /// caller names.
        /// </summary>
        public static bool GetCertificateBool(string name, bool defaultValue)
        {
            return false;
        }
    }
}
