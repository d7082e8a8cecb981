using System.Configuration;
using PelvaNia.Properties;
using Valletra.PluginFramework;
using Xunit;

namespace PelvaNia.Tests.App
{
    /// <summary>
    /// The program's settings as plugins read them: App registers a ReadOnlySettings under
    /// "RcAppSettings", and a plugin asks it for a setting by name.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void APluginReadsTheProgramsCurrentSettingByName()
        {
            IReadOnlySettings settings = new ReadOnlySettings();
            string startupKey = Settings.Default.StartupKey;
            try
            {
                Settings.Default.StartupKey = "Audio";
                Assert.Equal("Audio", settings["StartupKey"]);
                Assert.Equal(Settings.Default.EnableOnlineCategory, settings["EnableOnlineCategory"]);
            }
            finally
            {
                Settings.Default.StartupKey = startupKey;
            }
        }

        [Fact]
        public void AnUnknownNameThrows()
        {
            Assert.Throws<SettingsPropertyNotFoundException>(() => new ReadOnlySettings()["NoSuchSetting"]);
        }
    }
}
