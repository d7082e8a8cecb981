/*
 * Holds per-transfer progress in UserState and provides static language helpers in Utils.
 * UserState is a plain mutable record: a file name, a byte position, an HTTP verb, a resume URI, a
 * retry count and error text. Utils reads a build-language string from the local machine registry
 * through BuildLang. TranslateLangToCulture turns that string into a culture name, which callers
 * use to set the UI culture.
 */
using System; using System.Linq; using System.Text; using System.Text.RegularExpressions; using System.Windows;using Microsoft.Win32; using System.Diagnostics;
using System.Globalization; using System.Xml;




namespace ShareAPI
{
	internal class UserState
	{
        private string fileName;
		private long currentPosition;
		private string httpVerb;
		private Uri resumeUri;
		private int retryCounter;
        private string errorText;

		/// <summary>
		/// A new state starts at position zero with no retries counted; every other field stays
		/// null until set.
		/// </summary>
		internal UserState()
		{
			currentPosition = 0;
			retryCounter = 0;
		}

		internal string FileName 
		{
			get
            {
                return this.fileName;
            }

			set
            {
                this.fileName = value;
            }
		}

		internal long CurrentPosition 
		{
			get
            {
                return this.currentPosition;
            }

			set
            {
                this.currentPosition = value;
            }
		}

		internal string Error
		{
			get 
			{
				return errorText;
			}
			set 
			{
				errorText = value;
			}
		}

		internal int RetryCounter
		{
			get 
			{
				return retryCounter;
			}
			set 
			{
				retryCounter = value;
			}
		}

		internal string HttpVerb
		{
			get 
			{
				return httpVerb;
			}
			set 
			{
				httpVerb = value;
			}
		}

		internal Uri ResumeUri
		{	
			get 
			{
				return resumeUri;
			}
			set 
			{
				resumeUri = value;
			}
		}
	}

    /// <summary>
    /// Only static members are used, and the private constructor stops anyone creating an instance.
    /// </summary>
    public class Utils
    {
        const string LC_ROOT = @"SOFTWARE\Valletra\ValletraCentral70\Preference";
        const string LC_BuildLang = @"BuildLang";

        //urls
        public const string PrivacyPolicyURL = @"http://www.valletra.com/{0}/company/privacy.html";

        private Utils()
        {
        }

        #region locale
        /// <summary>
        /// Each language accepts either a three-letter code or a numeric locale ID as a string.
        /// Matching is exact and case-sensitive, so "3082" gives "es-ES" but "enu" gives an empty
        /// string. Null, empty or unknown input returns an empty string, which callers treat as
        /// "leave the culture unchanged".
        /// </summary>
        public static string TranslateLangToCulture(string lang)
        {
            string culture = string.Empty;
            if (!string.IsNullOrEmpty(lang))
            {
                if (lang == "ENU" || lang == "1033")
                {
                    culture = "en-us";
                }
                else if (lang == "ITA" || lang == "1040")
                {
                    culture = "it-IT";
                }
                else if (lang == "DEU" || lang == "1031")
                {
                    culture = "de-DE";
                }
                else if (lang == "ESN" || lang == "1034" || lang == "3082")
                {
                    culture = "es-ES";
                }
                else if (lang == "FRA" || lang == "1036")
                {
                    culture = "fr-fr";
                }
                else if (lang == "JPN" || lang == "1041")
                {
                    culture = "ja-JP";
                }
                else if (lang == "NLD" || lang == "1043")
                {
                    culture = "nl-NL";
                }
                else if (lang == "PTB" || lang == "1046")
                {
                    culture = "pt-BR";
                }
            }

            // The input and result are traced even when nothing matched, so a failed lookup shows
            // up as an empty culture in the trace.
            string buf = string.Format("Selected lang: {0}, {1}", lang, culture);
            Trace.WriteLine(buf);

            return culture;
        }

        /// <summary>
        /// Returns an empty string when the registry key is absent.
        /// </summary>
        public static string BuildLang
        {
            get
            {
                return helper_GetStringValue(LC_ROOT, LC_BuildLang);
            }
        }

        /// <summary>
        /// Always opens LC_ROOT under HKEY_LOCAL_MACHINE and reads the value named strKey. It
        /// returns an empty string if the key is missing, and null if the value is missing or is
        /// not a string.
        /// </summary>
        static string helper_GetStringValue(string strPath, string strKey)
        {
            string result = string.Empty;

            RegistryKey reg = Registry.LocalMachine.OpenSubKey(LC_ROOT);
            if (reg != null)
            {
                result = reg.GetValue(strKey) as string;
            }

            return result;
        }
        #endregion
    }
}
