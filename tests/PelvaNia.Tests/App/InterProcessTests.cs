using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using PelvaNia.Utils;
using Xunit;

namespace PelvaNia.Tests.App
{
    /// <summary>
    /// The hand-over of a later launch's command line to the running copy, over the channels that
    /// RcInterProcessCommunication builds: the running copy's server channel and remote object, and
    /// a second AppDomain standing for the second copy with the client channel. Mono's IpcChannel
    /// cannot be secured, so the channels are registered here without the ensureSecurity flag that
    /// OpenServerChannel and OpenClientChannel pass. The call is seen where it enters the running
    /// copy; RcRemoteObj then moves it onto the WPF dispatcher, which is absent here.
    /// </summary>
    public class InterProcessTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;
        static readonly Type Ipc = typeof(RcInterProcessCommunication);
        static readonly Type RemoteObj = Ipc.Assembly.GetType("PelvaNia.Utils.RcRemoteObj");

        static object Get(string property)
        {
            return Ipc.GetProperty(property, Private).GetValue(null);
        }

        static void RegisterChannel(string portProperty)
        {
            ChannelServices.RegisterChannel((IChannel)Ipc.GetMethod("CreateChannel", Private).Invoke(null, new[] { Get(portProperty) }), false);
        }

        static void SecondCopy()
        {
            RegisterChannel("ClientChannel");
            object remote = Activator.GetObject(RemoteObj, (string)Get("ServerObjectUrl"));
            try
            {
                RemoteObj.GetMethod("ProcessCommandLineArgs").Invoke(remote, new object[] { new[] { "-launch=Home", "my project.rox" } });
            }
            catch (TargetInvocationException)
            {
                // The running copy's dispatcher step needs WPF.
            }
        }

        class CallRecorder : IDynamicProperty, IContributeDynamicSink, IDynamicMessageSink
        {
            public readonly List<string[]> Received = new List<string[]>();
            public string Name { get { return "PelvaNiaTestsCallRecorder"; } }
            public IDynamicMessageSink GetDynamicSink() { return this; }
            public void ProcessMessageFinish(IMessage replyMsg, bool bCliSide, bool bAsync) { }
            public void ProcessMessageStart(IMessage reqMsg, bool bCliSide, bool bAsync)
            {
                IMethodCallMessage call = reqMsg as IMethodCallMessage;
                if (!bCliSide && call != null && call.MethodName == "ProcessCommandLineArgs")
                {
                    lock (Received) Received.Add((string[])call.Args[0]);
                }
            }
        }

        [Fact]
        public void TheSecondCopysArgumentsReachTheRunningCopysRemoteObject()
        {
            CallRecorder recorder = new CallRecorder();
            Context.RegisterDynamicProperty(recorder, null, null);
            try
            {
                RegisterChannel("ServerChannel");
                RemotingConfiguration.RegisterWellKnownServiceType(RemoteObj, "PelvaNiaRemoteObj", WellKnownObjectMode.SingleCall);
                AppDomain secondCopy = AppDomain.CreateDomain("second copy", null, AppDomain.CurrentDomain.SetupInformation);
                secondCopy.DoCallBack(SecondCopy);
                AppDomain.Unload(secondCopy);

                Assert.Equal(new[] { "-launch=Home", "my project.rox" }, Assert.Single(recorder.Received));
            }
            finally
            {
                Context.UnregisterDynamicProperty(recorder.Name, null, null);
                foreach (IChannel channel in ChannelServices.RegisteredChannels)
                {
                    ChannelServices.UnregisterChannel(channel);
                }
            }
        }
    }
}
