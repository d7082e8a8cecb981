using System.Configuration;
using System.Linq;

namespace Valletra.PluginFramework
{
    /// <summary>
    /// Implemented by all Shell plug-ins, the <see cref="DefaultSettingsProvider"/>,
    /// <see cref="IServicePlugin"/> class.
    /// 
    /// Provides object model to access the Shell plug-in's application settings class, 
    /// also known as a [user] settings class.
    /// 
    /// <para>
    /// User settings are application specific settings that are saved on a per-user basis. The 
    /// Shell application uses the value of these settings to automatically restore its visual 
    /// and other non-visual properties to what the user expected the next time it is started. 
    /// </para>
    /// 
    /// <para>You define user settings at design-time (and maintain them using the Visual 
    /// Studio Settings Designer), and then set their initial value using the Settings 
    /// Designer or by manually editing the Settings file.</para>
    /// 
    /// <para>In either case these initial values are stored and accessed using the <see cref="Default"/> 
    /// property. Notice that the Settings implementation accesses the Default property each 
    /// time you read from or write to the Settings object to automatically sync the cached values 
    /// with the application's configuration file. </para>
    /// 
    /// <para>See <![CDATA[<http://msdn.microsoft.com/library/default.asp.url?url=/library/en-us/cpguide/html/cpconSettingsAccessProperties.asp>]]>
    /// for details.</para>
    /// </summary>
    /// <remarks>
    /// IMPORTANT! If your plug-in uses settings classes derived from <see cref="PluginSettings"/>, 
    /// the settings should always implement their own SettingsPropertyValue 
    /// and SettingsProvider substitution classes.
    /// </remarks>
    /// <example>
    /// <code>
    /// private DefaultSettings m_Settings;
	/// #region Settings
	/// /// <summary>
	/// /// Returns [user] settings derived from <see cref="PluginSettings"/>.
	/// /// </summary>
	/// public override ApplicationSettingsBase Settings
	/// {
	///	    get { return m_Settings; }
    /// }
    /// #endregion Plug-in settings
    /// </code>
    /// </example>
    public interface ISettingsProvider
    {
        /// <summary>
        /// Returns the read-only [user] settings that a plug-in *instance* creates 
        /// to store its application-scope settings values.
        /// <see cref="PluginSettings"/>
        /// <see cref="PluginSettingsProvider.GetSettings(string, CreateKind)"/>.
        /// </summary>
        System.Configuration.ApplicationSettingsBase Settings { get; }
    }
}
