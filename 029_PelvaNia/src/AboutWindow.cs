using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.IO;
using UTrace;

namespace PelvaNia
{
    using System = global::System;

    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window, INotifyPropertyChanged, IComponentConnector
    {
        public class ModuleInfo
        {
            public ModuleInfo()
            {
            }

            /// <summary>
            /// Records only the assembly's location; a null assembly leaves the path empty, so none
            /// of the lazy lookups can read version data later.
            /// </summary>
            public ModuleInfo(System.Reflection.Assembly assembly)
            {
                if (assembly != null)
                {
                    _FilePath = assembly.Location;
                }
            }

            /// <summary>
            /// Same as the single-argument form, but a non-empty display name given here stops
            /// DisplayName from being read from the file's product name.
            /// </summary>
            public ModuleInfo(System.Reflection.Assembly assembly, string displayName)
            {
                if (assembly != null)
                {
                    _FilePath = assembly.Location;
                }
                this.DisplayName = displayName;
            }

            public ModuleInfo(string filePath)
            {
                _FilePath = filePath;
            }

            /// <summary>
            /// Copies all values from the plugin up front. No file path is kept, so none of the
            /// lazy lookups run and FileBuild stays empty.
            /// </summary>
            public ModuleInfo(Valletra.PluginFramework.Plugin plugin)
            {
                DisplayName = plugin.DisplayName;
                Build = plugin.Build;
                Version = plugin.Version;
                Copyright = plugin.Copyright;
            }

            public string DisplayName
            {
                get
                {
                    // The product name is read only while no name has been set. Assigning a
                    // non-empty value, as PopulateModulesData does, overrides the file, while
                    // assigning an empty string makes the next read consult the file again.
                    if (string.IsNullOrEmpty(_DisplayName) && !string.IsNullOrEmpty(_FilePath) && System.IO.File.Exists(_FilePath))
                    {
                        System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(_FilePath);
                        _DisplayName = fileVersionInfo.ProductName.Trim();
                    }
                    return _DisplayName;
                }
                set
                {
                    _DisplayName = value;
                }
            }

            public string FileBuild
            {
                get
                {
                    if (string.IsNullOrEmpty(_FileBuild) && !string.IsNullOrEmpty(_FilePath) && System.IO.File.Exists(_FilePath))
                    {
                        System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(_FilePath);
                        _FileBuild = string.Format("{0}", fileVersionInfo.FileBuildPart);
                    }
                    return _FileBuild;
                }
                set
                {
                    _FileBuild = value;
                }
            }

            public string Version
            {
                get
                {
                    if (string.IsNullOrEmpty(_Version) && !string.IsNullOrEmpty(_FilePath) && System.IO.File.Exists(_FilePath))
                    {
                        System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(_FilePath);
                        _Version = fileVersionInfo.FileVersion.Trim();
                    }
                    return _Version;
                }
                set
                {
                    _Version = value;
                }
            }

            public string Build
            {
                get
                {
                    return _Build;
                }
                set
                {
                    _Build = value;
                }
            }

            public string Copyright
            {
                get
                {
                    if (string.IsNullOrEmpty(_Copyright) && !string.IsNullOrEmpty(_FilePath) && System.IO.File.Exists(_FilePath))
                    {
                        System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(_FilePath);
                        _Copyright = fileVersionInfo.LegalCopyright.Trim();
                    }
                    return _Copyright;
                }
                set
                {
                    _Copyright = value;
                }
            }

            public string SerialNumber
            {
                get
                {
                    return _SerialNumber;
                }
                set
                {
                    _SerialNumber = value;
                }
            }
            string _DisplayName = string.Empty;
            string _Version = string.Empty;
            string _Build = string.Empty;
            string _Copyright = string.Empty;
            string _FilePath = string.Empty;
            string _FileBuild = string.Empty;
            string _SerialNumber = string.Empty;
        }

        /// <summary>
        /// Failures while setting the title, loading the XAML or loading the header image are
        /// logged and the window still opens. PopulateModulesData runs outside the try, so its
        /// exceptions reach whoever creates the window.
        /// </summary>
        public AboutWindow()
        {
            try
            {
                this.Title = PelvaNia.Properties.Resources.RcsMenuHelpAbout;
                this.InitializeComponent();
                this._SetupHeaderImage();

            }
            catch (System.Exception ex)
            {
                UTrace.TraceOut.Error(ex);
            }
            PopulateModulesData();
        }

        /// <summary>
        /// Looks for About.png first in a subfolder of the application folder named after
        /// ThreeLetterWinLangName, then in the application folder itself. If neither file exists,
        /// the image element keeps whatever source the XAML gives it.
        /// </summary>
        private void _SetupHeaderImage()
        {
            string imagePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            string languageFileName = "About.png";
            string translatedGraphicFilePath = System.IO.Path.Combine(imagePath, languageFileName);
            string translatedRCResourcePath = System.IO.Path.Combine(imagePath, PelvaNia.Framework.RxCertificates.ThreeLetterWinLangName);
            translatedRCResourcePath = System.IO.Path.Combine(translatedRCResourcePath, languageFileName);

            if (System.IO.File.Exists(translatedRCResourcePath))
            {
                translatedGraphicFilePath = translatedRCResourcePath;
            }

            if (System.IO.File.Exists(translatedGraphicFilePath))
            {
                BitmapImage _backgroundImage = new BitmapImage();
                if (_backgroundImage != null)
                {
                    _backgroundImage.BeginInit();
                    // The URI is absolute because the path is built from the entry assembly's full
                    // location.
                    _backgroundImage.UriSource = new Uri(translatedGraphicFilePath);
                    _backgroundImage.EndInit();
                    this._AboutGraphic.Source = _backgroundImage;
                }
            }
        }

        /// <summary>
        /// Handles the activation command by marking it handled and moving keyboard focus to the OK
        /// button.
        /// </summary>
        private void cmdBindingActivate_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            _OKBtn.Focus();
        }

        /// <summary>
        /// Setting this property raises PropertyChanged. Adding to the existing list, as
        /// PopulateModulesData does, raises no notification.
        /// </summary>
        public List<ModuleInfo> Modules
        {
            get
            {
                return _Modules;
            }
            set
            {
                _Modules = value;
                NotifyPropertyChanged("Modules");
            }
        }
        List<ModuleInfo> _Modules = new List<ModuleInfo>();

        /// <summary>
        /// Joins the application's build number and TLA, e.g. "1234" and "XYZ" give "1234, XYZ".
        /// With no TLA only the number is returned, and with no build number the result is empty
        /// even if a TLA exists.
        /// </summary>
        private string GetAppBuildInfo()
        {
            string buildInfo = string.Empty;
            string buildNumber = PelvaNia.Utils.Functions.BuildNumber;
            string TLA = PelvaNia.Utils.Functions.BuildTLA;

            if (!string.IsNullOrEmpty(buildNumber))
            {
                if (!string.IsNullOrEmpty(TLA))
                {
                    buildInfo = string.Format("{0}, {1}", buildNumber, TLA);
                }
                else
                {
                    buildInfo = buildNumber;
                }
            }
            return buildInfo;
        }

        /// <summary>
        /// Same rules as GetAppBuildInfo, applied to the suite build number and suite TLA.
        /// </summary>
        private string GetSuiteBuildInfo()
        {
            string buildInfo = string.Empty;
            string buildNumber = PelvaNia.Utils.Functions.SuiteBuildNumber;
            string TLA = PelvaNia.Utils.Functions.SuiteBuildTLA;

            if (!string.IsNullOrEmpty(buildNumber))
            {
                if (!string.IsNullOrEmpty(TLA))
                {
                    buildInfo = string.Format("{0}, {1}", buildNumber, TLA);
                }
                else
                {
                    buildInfo = buildNumber;
                }
            }
            return buildInfo;
        }

        private string GetCoreVersionString(string coreAssemblyVersion)
        {
            string version = string.Empty;
            if (!string.IsNullOrEmpty(PelvaNia.Utils.Functions.SuiteBuildVersion))
            {
                version = string.Format("{0}; {1}", PelvaNia.Utils.Functions.SuiteBuildVersion, coreAssemblyVersion);
            }
            else
            {
                version = coreAssemblyVersion;
            }
            return version;
        }

        /// <summary>
        /// Combines the suite and application build text with a semicolon, e.g. suite "500" and app
        /// "1234, XYZ" give "500; 1234, XYZ". Without suite info only the app part is returned.
        /// </summary>
        private string GetCoreBuildString()
        {
            string buildString = string.Empty;
            string suiteBuildInfo = GetSuiteBuildInfo();
            if (!string.IsNullOrEmpty(suiteBuildInfo))
            {
                buildString = string.Format("{0}; {1}", suiteBuildInfo, GetAppBuildInfo());
            }
            else
            {
                buildString = GetAppBuildInfo();
            }
            return buildString;
        }

        private void PopulateModulesData()
        {
            // The first row should always be this app's info
            ModuleInfo appInfo = new ModuleInfo(System.Reflection.Assembly.GetEntryAssembly());
            appInfo.DisplayName = PelvaNia.Framework.RxCertificates.ProductName;
            appInfo.Build = GetCoreBuildString();
            // Reading appInfo.Version here triggers the lazy lookup of the entry assembly's file
            // version, which then becomes the second part of the combined string.
            appInfo.Version = GetCoreVersionString(appInfo.Version);
            // The suite key takes precedence; the application's own key is used only when the
            // suite key is empty.
            if (!string.IsNullOrEmpty(PelvaNia.Framework.RxCertificates.SuiteCDKey))
            {
                appInfo.SerialNumber = PelvaNia.Framework.RxCertificates.SuiteCDKey;
            }
            else
            {
                appInfo.SerialNumber = PelvaNia.Framework.RxCertificates.CDKey;
            }
            Modules.Add(appInfo);

            // Find RxCommonUI and RcFramework
            System.Reflection.Assembly rxCommonUIAssm = null;
            System.Reflection.Assembly rcFrameworkAssm = null;
            // Matches assembly simple names case-insensitively and stops scanning once both are
            // found. If either assembly is not loaded, its row is left out.
            System.Reflection.Assembly[] assembs = System.AppDomain.CurrentDomain.GetAssemblies();
            foreach (System.Reflection.Assembly assembly in assembs)
            {
                if (string.Compare(assembly.GetName().Name, "RxCommonUI", ignoreCase:true) == 0)
                {
                    rxCommonUIAssm = assembly;
                }
                else if (string.Compare(assembly.GetName().Name, "RcFramework", ignoreCase:true) == 0)
                {
                    rcFrameworkAssm = assembly;
                }

                if (rxCommonUIAssm != null && rcFrameworkAssm != null)
                {
                    break;
                }
            }

            // CommonUI row
            if (rxCommonUIAssm != null)
            {
                appInfo = new ModuleInfo(rxCommonUIAssm, "Valletra Common UI Framework");
                Modules.Add(appInfo);
            }

            // RcFramework row
            if (rcFrameworkAssm != null)
            {
                appInfo = new ModuleInfo(rcFrameworkAssm, "Valletra Central Framework");
                Modules.Add(appInfo);
            }

            // PX Engine Wrapper row (RCEngine4.dll)
            // Look for the engine's C# wrapper (RCEngine4.dll) in the app folder
            string engineWrapperFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "RCEngine4.dll");
            if (System.IO.File.Exists(engineWrapperFilePath))
            {
                appInfo = new ModuleInfo(engineWrapperFilePath);
                appInfo.DisplayName = "PX Engine Wrapper";
                Modules.Add(appInfo);
            }

            // PX Engine row (px.dll)
            //  see if the post-2003 version is available in "Common Files\PX Storage Engine"
            string enginePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles), "PX Storage Engine");

            // if the app doesn't have the latest deployed, push back to the XP/2003 version
            if (!System.IO.File.Exists(System.IO.Path.Combine(enginePath, "px.dll")))
            {
                // Falls back to the Windows system folder when the shared-files location has no
                // px.dll. The next check still confirms that the file exists before any row is
                // added.
                enginePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            }

            // if px.dll exists add it to the info we show
            if (System.IO.File.Exists(System.IO.Path.Combine(enginePath, "px.dll")))
            {
                appInfo = new ModuleInfo(System.IO.Path.Combine(enginePath, "px.dll"));

                // for printing/info we may want to include the automounting build number as well
                //  the easiest way to do this is set a letter after the minor version number and then also include
                //  that the pxdrv.dll's build number is the "actual" build number.
                ModuleInfo pxDrvInfo = new ModuleInfo(System.IO.Path.Combine(enginePath, "pxdrv.dll"));
                string pxFileVer = appInfo.Version.Remove(appInfo.Version.LastIndexOf('.'));
                appInfo.Version = string.Format("{0}a, {1}", pxFileVer, pxDrvInfo.FileBuild);

                // modify the display name for this one.
                appInfo.DisplayName = "PX Engine";

                // grab the copyright from the obsolete RCEngine file.
                // it's more likely that this file will stay here in the future.
                if (!string.IsNullOrEmpty(engineWrapperFilePath) && System.IO.File.Exists(engineWrapperFilePath))
                {
                    appInfo.Copyright = System.Diagnostics.FileVersionInfo.GetVersionInfo(engineWrapperFilePath).LegalCopyright.Trim();
                }

                Modules.Add(appInfo);
            }

            // One row for each plugin that was loaded but not included in the list yet.
            foreach (Valletra.PluginFramework.Plugin plugin in Valletra.PluginFramework.PluginMgr.Current.PluginList)
            {
                // A plugin is skipped when any existing row has the same display name under a
                // case-sensitive comparison. Because added rows join Modules, two plugins with the
                // same name also produce only one row.
                bool recordExists = false;
                foreach (ModuleInfo info in Modules)
                {
                    if (string.Compare(info.DisplayName, plugin.DisplayName) == 0)
                    {
                        recordExists = true;
                        break;
                    }
                }

                if (!recordExists)
                {
                    appInfo = new ModuleInfo(plugin);
                    Modules.Add(appInfo);
                }
            }
        }

        #region NotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when there is at least one subscriber.
        /// </summary>
        protected void NotifyPropertyChanged(string property)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion NotifyPropertyChanged
    }
}
