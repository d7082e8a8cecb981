namespace Valletra.PluginFramework
{
    /// <summary>
    /// Implemented by Shell plug-in settings classes, 
    /// <see cref="PluginSettings" class. Provides a way to call the 
    /// plug-in with notifications when settings are reset back to the default or 
    /// are about to be saved to persistent storage. Can be used to validate values.
    /// </summary>
    public interface ISettingsCallback
    {
        /// Called by the Shell when one or more settings in app.config 
        /// are about to be saved to persistent storage.
        void OnSave();

        /// Called by the Shell when one or more settings in app.config 
        /// are reset back to the default settings.
        void OnRestoreDefaults();
    }
}
