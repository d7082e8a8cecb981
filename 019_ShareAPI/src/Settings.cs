/*
 * Persists user preferences as values under one registry key in the current user hive, creating
 * the key if it is absent. Reads fall back to a default, and writes are skipped, when the key
 * could not be opened or a registry call fails, so callers never see registry exceptions. Booleans
 * are stored as integers, with 0 meaning true.
 */
using System;
using Microsoft.Win32;

namespace ShareAPI
{
    public class Settings
    {
        private RegistryKey m_RegKey;

        /// <summary>
        /// Created lazily by CurSettings and shared by every caller afterwards.
        /// </summary>
        private static Settings m_Settings;
        public static Settings CurSettings
        {
            get
            {
                if (m_Settings == null)
                    m_Settings = new Settings();
                return m_Settings;
            }
        }

        private Settings()
        {
            try
            {
                string regPath = @"Software\Valletra\ShareAPI\Preference";
                // Opened writable so the property setters can store values; if opening throws,
                // m_RegKey stays null and every property works from its default.
                m_RegKey = Registry.CurrentUser.OpenSubKey(regPath, true);
                if (m_RegKey == null)
                    m_RegKey = Registry.CurrentUser.CreateSubKey(regPath);
            }
            catch(Exception) { }
        }

        private String GetValueStr(string key, string defaultValue)
        {
            string ret = defaultValue;
            try
            {
                // A value stored with a non-string type comes back as null through the as cast,
                // not as the default.
                if (m_RegKey != null)
                    ret = m_RegKey.GetValue(key, ret) as String;
            }
            catch (Exception) { }

            return ret;
        }

        private void SetValueStr(String key, String value)
        {
            try
            {
                if (m_RegKey != null)
                    m_RegKey.SetValue(key, value);
            }
            catch (Exception) { }
        }

        private int GetValue(string key, int defaultValue)
        {
            int ret = defaultValue;
            try
            {
                // A value that is not a DWORD fails the int cast; the exception is caught and the
                // default is returned.
                if (m_RegKey != null)
                    ret = (int)m_RegKey.GetValue(key, ret);
            }
            catch (Exception) { }

            return ret;
        }

        private void SetValue(String key, int value)
        {
            try
            {
                if (m_RegKey != null)
                    m_RegKey.SetValue(key, value);
            }
            catch (Exception) { }
        }

        public string UserName
        {
            get
            {
                return GetValueStr("UserName", null);
            }
            set
            {
                // Comparing with the stored value first avoids a registry write when nothing
                // changes.
                if (value != this.UserName)
                    SetValueStr("UserName", value);
            }
        }

        public bool ShowUploadFinishedDialogAgain
        {
            get
            {
                int ret = GetValue("ShowUploadFinishedDialogAgain", 0);
                // Inverted encoding: a missing value reads as 0, so the dialog is shown by
                // default, and storing 1 turns it off.
                return ret == 0;
            }
            set
            {
                if (value != this.ShowUploadFinishedDialogAgain)
                    SetValue("ShowUploadFinishedDialogAgain", value ? 0 : 1);
            }
        }

        public int ChunkSize
        {
            get
            {
                // Passed to the ResumableUploader constructor when an asynchronous upload starts.
                int ret = GetValue("ChunkSize", 25);
                return ret;
            }
            set
            {
                if (value != this.ChunkSize)
                    SetValue("ChunkSize", value);
            }
        }

        public bool EnableLog
        {
            get
            {
                // Defaults to 1, which reads as false, so file logging stays off unless the stored
                // value is 0.
                int ret = GetValue("EnableLog", 1);
                return ret == 0;
            }
            set
            {
                if (value != this.EnableLog)
                    SetValue("EnableLog", value ? 0 : 1);
            }
        }
    }
}
