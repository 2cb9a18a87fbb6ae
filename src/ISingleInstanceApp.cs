/*
 * Defines an interface with one method that takes a list of string arguments and returns a bool.
 */
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Windows;

namespace Bamboo
{
    public interface ISingleInstanceApp
    {
        /// <summary>
        /// The interface sets no rule for what the returned bool means.
        /// </summary>
        bool SignalExternalCommandLineArgs(IList<string> args);

    }
}
