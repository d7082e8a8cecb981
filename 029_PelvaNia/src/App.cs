/*
 * Runs the application's WPF startup and shutdown and answers its settings calls. The constructor,
 * called from AppMain, merges the shared resource dictionaries and picks the UI culture. OnStartup
 * then checks launch permission and keeps the first-launch and UEIP settings. It registers
 * plug-ins (either one standalone set described by standalone.xml or all plug-ins found), starts
 * plug-in services in two phases around showing MainWindow, and sends command-line arguments to a
 * task or to files. SaveSettings, ReloadSettings and RestoreDefaultSettings pair the plug-in
 * manager's settings with the app's own Settings.Default, and OnExit stops services before saving.
 */
using System;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Globalization;
using System.Configuration;
using System.ServiceProcess;
using System.Threading;

using Valletra.WPF.Windows;
using Valletra.WPF.Windows.Interop;

using Microsoft.Win32;


using Valletra.PluginFramework;

using PelvaNia.Utils;
using PelvaNia.Framework;
using PelvaNia.Properties;
using System.Security.Cryptography.X509Certificates;

namespace PelvaNia
{
	public class App : Valletra.WPF.Windows.ApplicationBase, Valletra.PluginFramework.IReadOnlySettingsProvider
	{
		/// <summary>
		/// Set first in the constructor; every "seconds elapsed since app contructor called" trace
		/// line during startup measures from this moment.
		/// </summary>
		private DateTime _StartTime;
		public App() : base()
		{
			this._StartTime = DateTime.Now;
			
			UTrace.TraceOut.Info("{0} Entering App constructor", this._StartTime);

			// Explicit shutdown keeps the application running when its windows close, so it ends
			// only through a Shutdown call, such as the ones OnStartup makes when launch is
			// refused.
			Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

			UTrace.TraceOut.Info( string.Format("{0} seconds elapsed since app contructor called", (DateTime.Now - this._StartTime).TotalSeconds) );

			UTrace.TraceOut.Info( "{0} Loading PluginMgr.xaml", DateTime.Now );
			// The dictionaries are merged in this order; when two of them define the same key, WPF
			// takes the entry from the one added last.
			Current.Resources.MergedDictionaries.Add( LoadComponent( new Uri( "PluginMgr.xaml", UriKind.Relative ) ) as ResourceDictionary );

			UTrace.TraceOut.Info( string.Format("{0} seconds elapsed since app contructor called", (DateTime.Now - this._StartTime).TotalSeconds) );

			UTrace.TraceOut.Info( "{0} Loading WindowStyles.xaml", DateTime.Now );
			Current.Resources.MergedDictionaries.Add( LoadComponent( new Uri( "/RxCommonStyles;component/WindowStyles.xaml", UriKind.Relative ) ) as ResourceDictionary );

			UTrace.TraceOut.Info( string.Format("{0} seconds elapsed since app contructor called", (DateTime.Now - this._StartTime).TotalSeconds) );

			UTrace.TraceOut.Info( "{0} Loading ValletraCentralStyles.xaml", DateTime.Now );
			Current.Resources.MergedDictionaries.Add( LoadComponent( new Uri( "/RxCommonStyles;component/ValletraCentralStyles.xaml", UriKind.Relative ) ) as ResourceDictionary );

			UTrace.TraceOut.Info(string.Format("{0} seconds elapsed since app contructor called", (DateTime.Now - this._StartTime).TotalSeconds));

			UTrace.TraceOut.Info( "{0} Checking for Culture in registry", DateTime.Now );
			// The per-user Culture value is tried first, and the machine-wide BuildLang code
			// decides only when that value is missing or empty.
			string cultureStr = null;
			RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( @"Software\Valletra\ValletraCentral70\Preference" );
			if( regkey != null )
			{
				cultureStr = regkey.GetValue( "Culture" ) as string;
			}

			if( string.IsNullOrEmpty( cultureStr ) )
			{
				// Look for the build lang in HKLM;
				regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( @"Software\Valletra\ValletraCentral70\Preference" );
				string buildLang = string.Empty;
				if( regkey != null )
				{
					buildLang = regkey.GetValue( "BuildLang" ) as string;
				}
				if( !string.IsNullOrEmpty( buildLang ) )
				{
					// Maps a three-letter build code to a culture name, e.g. BuildLang "DEU" gives
					// "de-DE"; a code not listed here leaves cultureStr unset and the culture
					// unchanged.
					if( buildLang == @"ENU" ) {
						cultureStr = @"en-us";
					} else if( buildLang == @"ITA" ) {
						cultureStr = @"it-IT";
					} else if( buildLang == @"DEU" ) {
						cultureStr = @"de-DE";
					} else if( buildLang == @"ESN" ) {
						cultureStr = @"es-ES";
					} else if( buildLang == @"FRA" ) {
						cultureStr = @"fr-fr";
					} else if( buildLang == @"JPN" ) {
						cultureStr = @"ja-JP";
					} else if( buildLang == @"NLD" ) {
						cultureStr = @"nl-NL";
					} else if( buildLang == @"PTB" ) {
						cultureStr = @"pt-BR";
					}
				}
			}


			if (!string.IsNullOrEmpty(cultureStr))
			{
				// A registry value that is not a valid culture name throws here, out of the
				// constructor. Only this thread's CurrentUICulture is set, so resource lookups
				// follow it while formatting keeps the thread's existing culture.
				CultureInfo cultureInSetting = new CultureInfo(cultureStr);
				UTrace.TraceOut.Info("Setting thread culture to {0}", cultureInSetting.EnglishName);
				System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInSetting;
			}

			UTrace.TraceOut.Info( "{0} Leaving App constructor", DateTime.Now );
		}

		/// <summary>
		/// The single-instance mutex that AppMain.Main takes is closed here, when the App object is
		/// finalized.
		/// </summary>
		~App()
		{
			UTrace.TraceOut.Info( "{0} Releasing Running Mutex", DateTime.Now );
			AppMain.ReleaseRunningMutex();
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			UTrace.TraceOut.Info( string.Format("{0} Calling base.OnStartup", DateTime.Now)  );
			UTrace.TraceOut.Info( string.Format("{0} seconds elapsed since app contructor called", (DateTime.Now - this._StartTime).TotalSeconds) );
			base.OnStartup( e );

			UTrace.TraceOut.Info( string.Format("{0} Entering OnStartup", DateTime.Now)  );
			UTrace.TraceOut.Info(string.Format("{0} seconds elapsed since app contructor called", (DateTime.Now - this._StartTime).TotalSeconds));



			// LaunchPermission Checking
			try
			{
				// Only OK and Trial let startup go on. Expired offers a purchase and any other
				// result refuses launch; both end the app through Shutdown before any window or
				// plug-in exists.
				RxCertificates.LaunchException launchException = RxCertificates.CheckPermissionToLaunch(PelvaNia.Properties.Settings.Default.CheckForUpdatesOnLaunch);

				UTrace.TraceOut.Info("CheckPermissionToLaunch returned LaunchException.{0}.", launchException.ToString());

				switch (launchException)
				{
					case RxCertificates.LaunchException.Expired:
						UTrace.TraceOut.Error("Product has Expired");                        
						PromptUserToBuy();
						this.Shutdown();
						return;
					
					case RxCertificates.LaunchException.OK:
					case RxCertificates.LaunchException.Trial:
						break;

					default:
						UTrace.TraceOut.Error("No permission to launch, exiting.");
						PromptUserNoPermission();
						this.Shutdown();
						return;
				}                
			}
			catch (Exception e1)
			{
				// An exception from the permission check also ends the app, but without a message
				// box; only the trace log records it.
				UTrace.TraceOut.Error(e1);
				if (e1.InnerException != null)
				{
					UTrace.TraceOut.Error(e1.InnerException);
				}
				UTrace.TraceOut.Error("RxCertificates threw an exception, exiting.");
				this.Shutdown();
				return;
			}

			UTrace.TraceOut.Info(string.Format("{0} Create Splash Window", DateTime.Now) );            
			// The WPF splash is shown before the unmanaged splash from AppMain is closed, so a
			// splash stays on screen the whole time.
			SplashWindow splashWindow = new SplashWindow();
			UTrace.TraceOut.Info(string.Format("{0} Splash window show", DateTime.Now) );
			splashWindow.Show();


			UTrace.TraceOut.Info(string.Format("{0} Unmanagedsplash close", DateTime.Now) );
			AppMain.CloseUnmanagedSplashScreen();


            // Remind in the next launch if user skipped the first-time registration in this launch
            Settings.Default.IsFirstLaunch = string.IsNullOrEmpty(Settings.Default.FirstLaunchDate);


            // Get the default ueip value and set it at the first launch
            if (Settings.Default.IsFirstLaunch)
                Settings.Default.EnableUEIP = PelvaNia.Utils.Functions.GetDefaultEnableUEIP();


            // UEIP GUID should not be changed once it is set. 
            if (string.IsNullOrEmpty(Settings.Default.UEIP_GUID)) {
                Settings.Default.UEIP_GUID = Guid.NewGuid().ToString();
                Settings.Default.Save();
                UTrace.TraceOut.Info("Generated new User UEIP GUID: {0}", Settings.Default.UEIP_GUID);
            } else {
                UTrace.TraceOut.Info("Found User UEIP GUID: {0}", Settings.Default.UEIP_GUID);
            }
            Settings.Default.Save();
            // IsFirstLaunch was computed above while FirstLaunchDate was still empty. It therefore
            // stays true for the rest of this first run, including the FindPlugins call, and the
            // date stamped here makes the next launch report false.
            if (string.IsNullOrEmpty(Settings.Default.FirstLaunchDate)) 
            {
                Settings.Default.FirstLaunchDate = DateTime.Now.ToString();
				Settings.Default.Save();
                UTrace.TraceOut.Info("Generated new first launch TimeStamp: {0}", Settings.Default.FirstLaunchDate.ToString());
			}



			// Settings
			DateTime initializingSettingsTime = DateTime.Now;
			UTrace.TraceOut.Info(string.Format("{0} Initialize App Settings", initializingSettingsTime));
			// The app's read-only settings are registered with the plug-in manager before any
			// plug-in is added.
			InitializeAppSettings();
			UTrace.TraceOut.Info(string.Format("{0} seconds elapsed initializing App Settings", (DateTime.Now - initializingSettingsTime).TotalSeconds));

			// Plugins
			DateTime initializingPluginsTime = DateTime.Now;
			UTrace.TraceOut.Info(string.Format("{0} Initialize Plugins", initializingPluginsTime)  );
			// The registry key and plug-in directory must be set before any plug-in is added or
			// searched for. The directory is "Plugins" beside the executable, e.g. C:\App\Plugins
			// for C:\App\PelvaNia.exe.
			Valletra.PluginFramework.PluginMgr.Current.PluginRegistryKey = @"Software\Valletra\ValletraCentral70\Plugins";
			string appExecutablePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			Valletra.PluginFramework.PluginMgr.Current.PluginDirectory = Path.Combine(appExecutablePath, "Plugins");
			// Plug-ins are loaded with LoadFile, so the assemblies they reference in the plug-in
			// directory are not probed; they are resolved here.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
			// The program's own menu tasks and General options page (PluginMgr.xaml) come first.
			PluginMgr.Current.AddPlugin( Current.Resources[ "PelvaNiaPlugin" ] as Plugin );
			// A valid standalone.xml whose plug-in loads replaces the normal search, and then only
			// its dependencies and its assembly are registered. Otherwise, including when that
			// load fails, InitializePlugins runs.
			StandalonePluginDefinition spd = FindStandalonePluginDefinition();
			bool hasStandalonePlugin = false;
			if( spd.IsValid )
			{
				hasStandalonePlugin = InitializeStandalonePlugin( spd );
			}
			if( !hasStandalonePlugin )
			{
				InitializePlugins();
			}            
			UTrace.TraceOut.Info(string.Format("{0} seconds elapsed initializing Plugins.", (DateTime.Now - initializingPluginsTime).TotalSeconds)  ); 

			// services
			DateTime startingServicesTime = DateTime.Now;
			UTrace.TraceOut.Info(string.Format("{0} Startup Plugin Services (AtStartup) ", startingServicesTime)  );
			// AtStartup services start before the main window is created; AfterStartup services
			// wait until the window has been shown.
			PluginMgr.Current.StartupServices( StartupKind.AtStartup );
			UTrace.TraceOut.Info(string.Format("{0} seconds elapsed starting services.", (DateTime.Now - startingServicesTime).TotalSeconds)  );



			// App frame
			UTrace.TraceOut.Info(string.Format("{0} Create Main Window ", DateTime.Now)  );
			MainWindow mainWindow = new MainWindow();
			this.MainWindow = mainWindow;

			// filesonly is true when a bare file argument was parsed into "@". Nothing is
			// navigated to before the window shows, and the file is handled only at the very end,
			// after the drive menu exists.
			bool filesonly = false;
			if( hasStandalonePlugin )
			{
				( Current.MainWindow as MainWindow ).StandaloneModeShowMenu = spd.ShowMenu;
                ( Current.MainWindow as MainWindow ).StandaloneMode = true;
                ( Current.MainWindow as MainWindow ).Navigate( spd.TaskKey );
			}
			else
			{
				filesonly = CheckCommandLineFilesOnly(e.Args);
				if( !filesonly )
				{
					// ProcessCommandLine returns false both when no launch task was given and when
					// navigating to it failed, so either case falls back to StartupKey or, if that
					// is empty, to "Home".
					if( !ProcessCommandLine( e.Args ) )
					{
						// no startup tasks specified so go to the startup key
						string startKey = PelvaNia.Properties.Settings.Default.StartupKey;
						if ( !string.IsNullOrEmpty( startKey ) )
						{
							( Current.MainWindow as MainWindow ).Navigate( startKey );
						}
						else
						{
							( Current.MainWindow as MainWindow ).Navigate( "Home" );
						}
					}
				}
			}

		  // The server end of the inter-process channel is opened before the window shows; a
		  // second instance opens the client end in AppMain just before it exits.
		  Utils.RcInterProcessCommunication.OpenServerChannel();


            UTrace.TraceOut.Info(string.Format("{0} Show Main Window", DateTime.Now) );
            mainWindow.Show();

			UTrace.TraceOut.Info(string.Format("{0} Close splash", DateTime.Now) );
			// The splash closes only after the main window is visible.
			splashWindow.Close();
			
			UTrace.TraceOut.Info(string.Format("{0} seconds elapsed starting up", (DateTime.Now - this._StartTime).TotalSeconds) );

			// services
			startingServicesTime = DateTime.Now;
            UTrace.TraceOut.Info(string.Format("{0} Startup Plugin Services (AfterStartup)", startingServicesTime) );
			PluginMgr.Current.StartupServices( StartupKind.AfterStartup );
			
			UTrace.TraceOut.Info(string.Format("{0} seconds elapsed Startup Plugin Services (AfterStartup)", (DateTime.Now - startingServicesTime).TotalSeconds) );

            // this shows the add drive menu at the end because we need other things to be ready before
            // this line is executed
            mainWindow._NWMenu.AddDriveListMenuItem();

            if (filesonly)
            {
                // If a "launch" argument is also present, it is handled here instead of the file,
                // because ProcessCommandLine checks it first.
                ProcessCommandLine(e.Args);
            }			
		}

		/// <summary>
		/// Plug-in settings are saved before the app's own, and the result is always true.
		/// </summary>
		public override bool SaveSettings()
		{
			Valletra.PluginFramework.PluginMgr.Current.SaveSettings();
			PelvaNia.Properties.Settings.Default.Save();
			return true;
		}

		public override bool ReloadSettings()
		{
			Valletra.PluginFramework.PluginMgr.Current.ReloadSettings();
			PelvaNia.Properties.Settings.Default.Reload();

			// The online category is forced off when the certificates hide it or the plug-in
			// manager disables online; otherwise the registry value replaces the one just reloaded
			// from settings.
			if (!RxCertificates.ShowOnlineCategory ||
				Valletra.PluginFramework.PluginMgr.Current.VLPDisableOnline)
			{
				PelvaNia.Properties.Settings.Default.EnableOnlineCategory = false;
			}
			else
			{
				PelvaNia.MainWindow.LoadOnlineCategorySettingFromRegistry();
			}

			return true;
		}

		public override bool RestoreDefaultSettings()
		{
            // These four values survive the reset: they are read here and written back after every
            // property has been set to its default.
            string uid = PelvaNia.Properties.Settings.Default.UEIP_GUID;
            string startupkey    = PelvaNia.Properties.Settings.Default.StartupKey;
            bool isFirstLaunch = PelvaNia.Properties.Settings.Default.IsFirstLaunch;
            string firstLaunchDate = PelvaNia.Properties.Settings.Default.FirstLaunchDate;

            Type settingsClass = PelvaNia.Properties.Settings.Default.GetType();
            if ( settingsClass != null )
            {
                // Each default is stored as a string and converted back to the setting's type by
                // that type's TypeConverter, e.g. a bool default "True" becomes true; a setting
                // with no default is set to null.
                foreach( SettingsProperty sp in PelvaNia.Properties.Settings.Default.Properties )
                {
                    TypeConverter tc = TypeDescriptor.GetConverter( sp.PropertyType );
                    PropertyInfo pi = settingsClass.GetProperty( sp.Name );
                    if( pi != null )
                    {                        
                        if( sp.DefaultValue == null )
                        {
                            pi.SetValue( PelvaNia.Properties.Settings.Default, null, null );
                        }
                        else
                        {
                            pi.SetValue( PelvaNia.Properties.Settings.Default, tc.ConvertFromString( ( string )sp.DefaultValue ), null );
                        }
                    }
                }
            }

            // set the online category default from VLP policy
            PelvaNia.Properties.Settings.Default.EnableOnlineCategory = PelvaNia.MainWindow.GetDefaultOnlineCategorySettingFromRegistry(PelvaNia.Properties.Settings.Default.EnableOnlineCategory);

            PelvaNia.Properties.Settings.Default.UEIP_GUID = uid;
            PelvaNia.Properties.Settings.Default.StartupKey = startupkey;
            PelvaNia.Properties.Settings.Default.IsFirstLaunch = isFirstLaunch;
            PelvaNia.Properties.Settings.Default.FirstLaunchDate = firstLaunchDate;

            // EnableUEIP is not kept but recomputed. Nothing in this method saves Settings, so the
            // restored values last only once SaveSettings runs, as it does in OnExit.
            PelvaNia.Properties.Settings.Default.EnableUEIP = PelvaNia.Utils.Functions.GetDefaultEnableUEIP();
            ((MainWindow)this.MainWindow).SetupEnableUEIP(false);
            
            return true;
		}

		protected override void OnExit(ExitEventArgs e)
		{       
			// Services are stopped before settings are saved, and both happen before the base
			// OnExit.
			UTrace.TraceOut.Info("Exiting Application");

			// stop all services
			Valletra.PluginFramework.PluginMgr.Current.StopServices();

			// we want to save the settings before we exit
			this.SaveSettings();         

			base.OnExit(e);
		}

		/// <summary>
		/// An assembly already loaded under that name is handed back, so a plug-in shares the types
		/// of the copy loaded from the plug-in directory; otherwise the name's .dll is loaded from
		/// there, and with neither the result is null.
		/// </summary>
		private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			string name = new AssemblyName(args.Name).Name;
			foreach (Assembly assy in AppDomain.CurrentDomain.GetAssemblies())
			{
				// Matching uses only the simple name and ignores case, so a loaded assembly of any
				// version with that name is returned.
				if (String.Compare(assy.GetName().Name, name, true) == 0)
				{
					return assy;
				}
			}
			string file = Path.Combine(PluginMgr.Current.PluginDirectory, name + ".dll");
			return File.Exists(file) ? Assembly.LoadFile(file) : null;
		}

		private StandalonePluginDefinition FindStandalonePluginDefinition()
		{
			string appExecutablePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// The definition is built from standalone.xml beside the executable, and its IsValid
			// decides whether standalone mode is tried.
			string standaloneFile = Path.Combine(appExecutablePath, "standalone.xml");
			return new StandalonePluginDefinition( standaloneFile );
		}

		private bool InitializeStandalonePlugin( StandalonePluginDefinition spd )
		{
			bool loadedStandalonePlugin = false;
			if( Directory.Exists( PluginMgr.Current.PluginDirectory ) && spd.IsValid )
			{
				UTrace.TraceOut.Info( string.Format("Starting application in Standalone mode"));
				string file;
				bool foundDependencies = true;
				// Dependencies load in the listed order. A listed file that is not on disk is
				// skipped, but one that exists and fails to load stops the loop, and then the main
				// assembly is not loaded. Plug-ins already added stay registered when false is
				// returned.
				foreach( string dependFile in spd.Dependencies )
				{
					file = Path.Combine( PluginMgr.Current.PluginDirectory, dependFile );
					if( File.Exists( file ) )
					{
						Plugin p = Plugin.Load( file );

						if( p != null )
						{
							PluginMgr.Current.AddPlugin( p );
						}
						else
						{
							foundDependencies = false;
							break;
						}
					}
				}

				if( foundDependencies )
				{
					// Only a successful load of the main assembly makes the result true.
					file = Path.Combine( PluginMgr.Current.PluginDirectory, spd.Assembly );
					if( File.Exists( file ) )
					{
						Plugin p = Plugin.Load( file );
						if( p != null )
						{
							PluginMgr.Current.AddPlugin( p );
							loadedStandalonePlugin = true;
						}
					}
				}
			}

			return loadedStandalonePlugin;
		}

		private void InitializePlugins()
		{
            // The second argument carries IsFirstLaunch, which stays true for the whole first run.
            PluginMgr.Current.FindPlugins( true, PelvaNia.Properties.Settings.Default.IsFirstLaunch );
		}

		private void InitializeAppSettings()
		{
			IReadOnlySettings settings = ReadOnlySettings;
			PluginMgr.Current.ReadOnlySettings.Add( "RcAppSettings", ReadOnlySettings );
		}

		public IReadOnlySettings ReadOnlySettings
		{
			get
			{
				// Each read returns a new, separate ReadOnlySettings instance.
				ReadOnlySettings settings = new ReadOnlySettings();
				
				return settings;
			}
		}
		
		/// <summary>
		/// Will ask the user to purchase the application after it has expired.
		/// </summary>
		private void PromptUserToBuy()
		{
            // The dialog is modal; only a Yes answer opens the purchase redirect URL with the
            // system's default handler.
            MessageBoxWindow msgBox = new MessageBoxWindow();
            msgBox.Title = RxCertificates.ProductName;
            msgBox.ButtonStyle = MessageBoxButton.YesNo;
            msgBox.ImageStyle = MessageBoxImage.Asterisk;
			msgBox.MessageText = PelvaNia.Properties.Resources.RcsTrialOverMsg;
			msgBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            msgBox.ShowDialog();

            if ( msgBox.MessageBoxResult == MessageBoxResult.Yes )
			{
				Process.Start( Functions.CreateRedirectURL ( "Purchase" ) );
			}
		}

		private void PromptUserNoPermission()
		{
            // A plain OK box captioned with the product name; the Shutdown call in OnStartup
            // follows it.
            System.Windows.MessageBox.Show(PelvaNia.Properties.Resources.RcsNoPermissionToLaunch, RxCertificates.ProductName, MessageBoxButton.OK );
		}

        private bool CheckCommandLineFilesOnly( string[] args )
        {
            bool filesonly = false;
            // The result is true exactly when the parser recorded a bare file argument under "@".
            CmdLineParser clp = new CmdLineParser();
            clp.ProcessCommandLine( args );
            if( ( clp[ "@" ] != null ) )
            {
                filesonly = true;
            }
            return filesonly;
        }

		public static bool ProcessCommandLine( string[] args )
		{
			bool foundTask = false;
			CmdLineParser clp = new CmdLineParser();
			clp.ProcessCommandLine( args );
			// launch is checked first, so when both are given only the task is used. Only the
			// first value of either is taken, e.g. -launch Home Other navigates to "Home".
			if( (  clp[ "launch" ] != null ) )
			{
				ArrayList alArgs = clp[ "launch" ];
				if( alArgs.Count > 0 )
				{
					string task = alArgs[ 0 ] as string;
					UTrace.TraceOut.Info( "Attempting to navigate to command line arg {0}", task );
					// foundTask is whatever Navigate reports, so an unknown task name returns
					// false.
					foundTask = ( System.Windows.Application.Current.MainWindow as MainWindow ).Navigate( task );
				}
			}
			else if( ( clp[ "@" ] != null ) )
			{
				ArrayList alArgs = clp[ "@" ];
				if( alArgs.Count > 0 )
				{
					// Only the first file is passed, as a one-element array, and true is returned
					// whatever HandleFiles does.
					string[] arr = new string[ 1 ];
					arr[ 0 ] = alArgs[ 0 ] as string;
					( System.Windows.Application.Current.MainWindow as MainWindow ).HandleFiles( arr );
					foundTask = true;
				}
			}

			return foundTask;
		}        
	}   
}
