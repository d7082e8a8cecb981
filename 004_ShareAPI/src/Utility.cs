namespace ShareAPI
{
    /// <summary>
    /// Names shared by the account settings code.
    /// </summary>
    internal static class Utility
    {
        /// <summary>
        /// Folder, two levels above the working directory, that holds ServiceAccount.xml.
        /// </summary>
        internal const string OUTPUT_SETTINGS_FOLDER_NAME = "Settings";
    }
}
