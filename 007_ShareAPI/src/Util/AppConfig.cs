using System.Collections.Specialized;
using System.Configuration;


namespace Util
{
    public class AppConfig
    {
        /// <summary>
        /// AppSettings is copied once, when the type is first used. Later reads and writes all go
        /// through this one copy (AppSettings itself is read-only).
        /// </summary>
        static NameValueCollection mConfig = new NameValueCollection(ConfigurationSettings.AppSettings);

        /// <summary>
        /// Get Config value by key
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetConfig(string name)
        {
            // Returns null when the key is absent.
            return mConfig[name];
        }
        /// <summary>
        /// Get Config value by key
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetConfig(string name, string defaultValue)
        {
            string val = mConfig[name];
            // An empty value is treated like a missing key, so the default is returned.
            if (string.IsNullOrEmpty(val))
            {
                val = defaultValue;
            }
            return val;

        }

        /// <summary>
        /// Set Config value by key
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SetConfig(string name, string value)
        {
            mConfig[name] = value;
        }
    }
}
