/*
 * Lets a later launch of the application pass its command-line arguments to an instance already
 * running for the same user, using .NET Remoting over a named IPC channel. The running instance
 * calls OpenServerChannel to publish RcRemoteObj. A later launch calls OpenClientChannel, which
 * connects to that name and calls ProcessCommandLineArgs remotely. The call is then moved onto the
 * WPF dispatcher thread before App.ProcessCommandLine receives the arguments.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Windows.Threading;
using System.Windows;

namespace PelvaNia.Utils
{
    public class RcInterProcessCommunication
    {
        /// <summary>
        /// Part of every channel name, so launches built with a different value never find each
        /// other's server.
        /// </summary>
        private const string version = "7.0";
        public static void OpenServerChannel()
        {
            IpcChannel ipcChannel = CreateChannel(ServerChannel);
            ChannelServices.RegisterChannel(ipcChannel, true);
            String name = @"PelvaNiaRemoteObj";
            // SingleCall creates a fresh RcRemoteObj for each remote call, so the object keeps no
            // state between calls.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(RcRemoteObj), name, WellKnownObjectMode.SingleCall);
        }
        public static void OpenClientChannel()
        {
            try
            {
                IpcChannel ipcChannel = CreateChannel(ClientChannel);
                ChannelServices.RegisterChannel(ipcChannel, true);

                // GetObject only builds a proxy; a missing server shows up as an exception on the
                // call below, which the catch logs.
                RcRemoteObj remote = (RcRemoteObj)Activator.GetObject(typeof(RcRemoteObj),ServerObjectUrl);

                // Without the program path, as the first copy parses its own arguments.
                remote.ProcessCommandLineArgs(Environment.GetCommandLineArgs().Skip(1).ToArray());
            }
            catch (Exception e)
            {
                UTrace.TraceOut.Error(e);
                if (e.InnerException != null)
                    UTrace.TraceOut.Error(e.InnerException);
            }
        }

        private static IpcChannel CreateChannel(string portName)
        {
            IDictionary props = new Hashtable();
            props["portName"] = portName;
            // Limits access to the pipe to the current account's name.
            props["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
            return new IpcChannel(props, new BinaryClientFormatterSinkProvider(), serverProvider);
        }

        private static String ServerChannel
        {
            get { return String.Format("PelvaNia{0}Channel{1}", version, Environment.UserName); }
        }

        private static String ClientChannel
        {
            get { return String.Format("PelvaNia{0}Channel{1}Client", version, Environment.UserName); }
        }

        private static string ServerObjectUrl
        {
            get { return String.Format("ipc://{0}/PelvaNiaRemoteObj", ServerChannel); }
        }
    }    
    internal class RcRemoteObj : MarshalByRefObject
    {
        public RcRemoteObj()
        {
        }

        public void ProcessCommandLineArgs(string[] Args)
        {
            // A remote call can arrive on a thread other than the UI dispatcher's. Invoke then
            // re-enters this method synchronously on that thread, where the else branch runs.
            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                ProcessCommandLineArgsDelegate CmdLine = new ProcessCommandLineArgsDelegate(ProcessCommandLineArgs);
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, CmdLine, Args);
            }
            else
            {
                App.ProcessCommandLine(Args);
            }
        }

        private delegate void ProcessCommandLineArgsDelegate(string[] Args); 
    }
}
