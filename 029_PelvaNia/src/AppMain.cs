/*
 * Entry point of the process. It first adds the product's programs to the "Disable driver" profile
 * of a display driver's XML profile file, then allows one running instance through a named mutex,
 * shows a native splash screen and runs App. A second instance brings the first one's window
 * forward, opens the client end of the inter-process channel and exits without creating App. The
 * splash and the mutex are held in static fields: App closes the splash once its own splash window
 * is up, and releases the mutex from its finalizer.
 */
using System;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Runtime.CompilerServices;

using Valletra.WPF.Windows.Interop;

using PelvaNia.Utils;

namespace PelvaNia
{
    public static class AppMain
    {
        private static UnmanagedSplashScreen _unmanagedSpashScreen = null;
        /// <summary>
        /// Held in a static field for the life of the process; the named mutex stays held until
        /// ReleaseRunningMutex closes it.
        /// </summary>
        private static Mutex RunningMutex;

        /// <summary>
        /// WPF needs a single-threaded apartment on its UI thread, which STAThread gives Main.
        /// </summary>
        [STAThread]
        [DebuggerNonUserCode]
        public static void Main()
        {
            /**
              * Update the iz3d profile to disable iz3d stereo display.
              */
            try
            {
                UTrace.TraceOut.Info("Update profile for iz3d driver.");
                // Any failure here is logged and startup continues, including a profile that lacks
                // the "Disable driver" node, which makes AddDisableApp throw.
                UpdateIz3dDriver();
            }
            catch (Exception)
            {
                UTrace.TraceOut.Error("Fail to update profile for iz3d driver");
            }

            UTrace.TraceOut.Info(string.Format("{0} Checking for previous instance.", DateTime.Now) );
            // The instance check comes before the splash, so a second instance never shows one.
            if( !RegisterRunningMutex() )
            {
                SetAlreadyRunningRcFxForeground();
                
                // Foreground and exit
                return;
            }

            UTrace.TraceOut.Info(string.Format("{0} Showing unmanaged splash screen.", DateTime.Now) );
            OpenUnmanagedSplashScreen();

            StartApplication();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartApplication ()
        {
            // NoInlining keeps App's construction in its own method, which is compiled only when
            // first called, after the native splash is already open.
            App valletraApp = new App();
            valletraApp.Run();
        }

        internal static void OpenUnmanagedSplashScreen()
        {
            _unmanagedSpashScreen = new UnmanagedSplashScreen();
            _unmanagedSpashScreen.Open();
        }

        internal static void CloseUnmanagedSplashScreen()
        {            
            if (_unmanagedSpashScreen != null)
            {                
                _unmanagedSpashScreen.Close();
                _unmanagedSpashScreen = null;
            }            
        }

        private static void SetAlreadyRunningRcFxForeground()
        {
            // Other instances are found by this process's name. Only the first other one found is
            // brought forward and contacted over the channel; if none is found, nothing happens.
            Process[] procs = Process.GetProcessesByName( Process.GetCurrentProcess().ProcessName );
            foreach( Process proc in procs )
            {
                if( proc.Id != Process.GetCurrentProcess().Id )
                {
                    Win32.SetForegroundWindow( proc.MainWindowHandle );
                    RcInterProcessCommunication.OpenClientChannel();
                    return;
                }
            }
            return;
        }

        private static bool RegisterRunningMutex()
        {
            bool createdNew = false;
            // Ownership is requested at creation; createdNew is false when a mutex of that name
            // already exists, and Main then treats another instance as running.
            RunningMutex = new Mutex( true, "ValletraCentral70", out createdNew );
            return createdNew;
        }

        internal static void ReleaseRunningMutex()
        {
            // A second call finds the field null and does nothing.
            if( RunningMutex != null )
            {
                RunningMutex.Close();
                RunningMutex = null;
            }
        }

        private static void UpdateIz3dDriver()
        {
            string profilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\iZ3D Driver\\BaseProfile.xml";
            string xPathStr = "//co:Profiles/co:Profile[@Name='Disable driver']";
            string xmlDocNamespace = "http://schemas.iz3d.com/baseprofile/2007";

            if (File.Exists(profilePath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external resources referenced by the file are not fetched
                // while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(profilePath);

                XmlNamespaceManager xmlNamespaceMgr = new XmlNamespaceManager(new NameTable());
                xmlNamespaceMgr.AddNamespace("co", xmlDocNamespace);

                XmlNode disableDriverNode = xmlDoc.SelectSingleNode(xPathStr, xmlNamespaceMgr);
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "PelvaNia.exe", " PelvaNia.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "CinePlayer.exe", " CinePlayer.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "MyDVD13.exe", " MyDVD13.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "VideoWave13.exe", " VideoWave13.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "AVCHDArchive13.exe", " AVCHDArchive13.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "MediaCapture13.exe", " MediaCapture13.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "MediaManager13.exe", " MediaManager13.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "VideoConvert13.exe", " VideoConvert13.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "SyncItEMC14.exe", " SyncItEMC14.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "EasyVHS2DVD.exe", " EasyVHS2DVD.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "3DTutorials.exe", " 3DTutorials.exe ");
                AddDisableApp(ref xmlDoc, ref xmlNamespaceMgr, ref disableDriverNode, xmlDocNamespace, "3DPhotoCreator.exe", " 3DPhotoCreator.exe ");

                // The file is written back even when every entry was already present.
                xmlDoc.Save(profilePath);
            }
            else
            {
                UTrace.TraceOut.Info("No iz3d profile found.");
            }
        }

        private static void AddDisableApp(ref XmlDocument xmlDoc, ref XmlNamespaceManager xmlNamespaceMgr, ref XmlNode disableDriverNode,
            string xmlDocNamespace, string appName, string appDesp)
        {
            // A File element with the same Name is looked for under the profile node. Only when
            // none exists are a comment holding the padded name and the new element appended, so
            // repeated launches add nothing.
            XmlNodeList fileNodeList = disableDriverNode.SelectNodes("co:File[@Name='" + appName + "']", xmlNamespaceMgr);
            if (fileNodeList.Count == 0)
            {
                XmlElement newFileNode = xmlDoc.CreateElement("File", xmlDocNamespace);
                newFileNode.SetAttribute("Name", appName);

                disableDriverNode.AppendChild(xmlDoc.CreateComment(appDesp));
                disableDriverNode.AppendChild(newFileNode);
            }
        }
    }
}
