namespace Valletra.PluginFramework
{
    /// Implemented by all Shell plug-ins, the <see cref="PluginSettingsProvider"/>,
    /// <seealso cref="IServicePlugin"/> class.
    /// Provides read-only access to a plug-in's application settings class, 
    /// also known as a [user] settings class. 
    /// User settings are application specific settings that are saved on a per-user basis. 
    /// The Shell application uses the value of these settings to automatically restore 
    /// its visual and other non-visual properties to what the user expected the next time 
    /// it is started. 
    /// 
    /// <para>You define user settings at design-time (and maintain them using the Visual 
    /// Studio Settings Designer), and then set their initial value using the Settings 
    /// Designer or by manually editing the Settings file. See 
    /// <![CDATA[<http://msdn.microsoft.com/library/default.asp.url?url=/library/en-us/cpguide/html/cpconSettingsAccessProperties.asp>]]>
    /// for details.</para>
    /// 
    /// <para>To save settings values to persistent storage (which happens automatically on 
    /// Shell shutdown, or you explicitly call the <see cref="PluginSettings.Save"/>), 
    /// you must first get a read/write instance of <see cref="PluginSettings"/> using 
    /// <see cref="PluginSettingsProvider.GetSettings"/>.
    /// </para>
    /// </summary>
    public interface IReadOnlySettingsProvider
    {
        /// <summary>
        /// Gets the plug-in’s read-only application settings.
        /// </summary>
        IReadOnlySettings ReadOnlySettings { get; }
    }
}
