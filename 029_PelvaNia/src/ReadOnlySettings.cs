/*
 * Gives read-only indexed access to the application's user settings by passing each property name
 * straight to the Settings.Default indexer.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows;
using System.Windows.Threading;
using Valletra.PluginFramework;
using Valletra.WPF.Windows;
using PelvaNia.Framework;
using PelvaNia.Properties;

namespace PelvaNia
{
	class ReadOnlySettings : IReadOnlySettings
	{
		public object this[string property]
		{
			get
			{
				return Settings.Default[property];
			}
		}
	}
}
