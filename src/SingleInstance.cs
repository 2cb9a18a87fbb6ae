using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Bamboo
{
    /// <summary>
    /// Keeps one running copy of the program per user. The first launch owns a named mutex and
    /// serves an IPC channel; a later launch hands its command line to the first through that
    /// channel and is told to exit. The first copy passes the arguments to its application on the
    /// dispatcher thread.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private const string ServiceName = "SingleInstanceService";
        private static Mutex mutex;
        private static IpcServerChannel channel;

        public static bool InitializeAsFirstInstance(string unique)
        {
            string name = unique + Environment.UserName;
            string channelName = name + "-Channel";

            bool first;
            mutex = new Mutex(true, name, out first);
            if (first)
                CreateService(channelName);
            else
                SignalFirstInstance(channelName, Environment.GetCommandLineArgs());
            return first;
        }

        public static void Cleanup()
        {
            if (channel != null)
            {
                ChannelServices.UnregisterChannel(channel);
                channel = null;
            }
            if (mutex != null)
            {
                mutex.Close();
                mutex = null;
            }
        }

        private static void CreateService(string channelName)
        {
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            provider.TypeFilterLevel = TypeFilterLevel.Full;
            IDictionary props = new Hashtable();
            props["name"] = channelName;
            props["portName"] = channelName;
            props["exclusiveAddressUse"] = "false";

            channel = new IpcServerChannel(props, provider);
            ChannelServices.RegisterChannel(channel, true);
            RemotingServices.Marshal(new RemoteService(), ServiceName);
        }

        private static void SignalFirstInstance(string channelName, string[] args)
        {
            ChannelServices.RegisterChannel(new IpcClientChannel(), true);
            RemoteService service = (RemoteService)RemotingServices.Connect(typeof(RemoteService), "ipc://" + channelName + "/" + ServiceName);
            if (service != null)
                service.InvokeFirstInstance(args);
        }

        private class RemoteService : MarshalByRefObject
        {
            public void InvokeFirstInstance(string[] args)
            {
                if (Application.Current != null)
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                        new Action(() => ((TApplication)Application.Current).SignalExternalCommandLineArgs(new List<string>(args))));
            }

            // The service lives as long as the first copy runs.
            public override object InitializeLifetimeService()
            {
                return null;
            }
        }
    }
}
