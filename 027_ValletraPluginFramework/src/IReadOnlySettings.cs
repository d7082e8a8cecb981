using System.Linq;

namespace Valletra.PluginFramework
{
    /// Implemented by the <see cref="PluginSettings"/> class. 
    /// Exposes object model for accessing a settings class in read-only mode. In general, 
    /// most plug-in classes should use this object type.
    /// 
    /// User settings are application specific settings that are saved on a per-user basis. The 
    /// Shell application uses the value of these settings to automatically restore its visual 
    /// and other non-visual properties to what the user expected the next time it is started. 
    /// 
    /// To access an application's settings, you first need to get a reference to an instance of a 
    /// <see cref="IReadOnlySettings"/>. <see cref="PluginSettingsProvider"/> returns a 
    /// read-only settings object.
    /// 
    /// You define user settings at design-time (and maintain them using the Visual Studio Settings 
    /// Designer), and then set their initial value using the Settings Designer or by manually 
    /// editing the Settings file.
    /// 
    /// In either case these initial values are stored and accessed using the <see cref="Default"/> 
    /// property. Notice that the Settings implementation accesses the Default property each 
    /// time you read from or write to the Settings object to automatically sync the cached values 
    /// with the application's configuration file. 
    /// 
    /// See <![CDATA[<http://msdn.microsoft.com/library/default.asp.url?url=/library/en-us/cpguide/html/cpconSettingsAccessProperties.asp>]]> 
    /// for details.
    /// </summary>
	public interface IReadOnlySettings 
	{
        /// <summary>
        /// Gets user settings property value from the dictionary of values returned from
        /// <see cref="PluginSettingsProvider.ReadOnlySettings"/>.
        /// </summary>
        /// <param name="property">Name of the property to return value for.</param>
        /// <returns>The read-only value of the property.</returns>
        object this[string property]{ get; }
	}
}
