using System;

namespace Valletra.PluginFramework
{
    /// <summary>
    /// to decorate which customized interface should be implemented.
    /// <example>of uage:	
	///		using System;
	///		using System.Threading;
	///		using System.Collections;
	///		using System.Collections.Generic;
	///		using System.Windows;
	///		using System.Configuration;
	///		using System.IO;
	///		using System.Globalization;
	///		using System.Diagnostics;
	/// 	using System.Text;
	/// 	using System.Reflection;
	/// 
	///		using Valletra.PluginFramework;
	///		using Valletra.PluginFramework.Core;
	///		using Valletra.PluginFramework.Core.IO;
	///		using Valletra.PluginFramework.Core.Log;
	///		using Valletra.PluginFramework.Core.Config;
	/// 
	///		using LinkToMobileWin.Contexts;
	///		using LinkToMobileWin.Controls;
	/// 
	///		namespace LinkToMobileWin
	///		{
	///		    [PluginClassType(typeof(IPlugin))]
	///			[PluginClassType(typeof(IContentTask))]
	///			[PluginClassType(typeof(IEmbeddedTaskHandler))]
	///			class LinkToMobileWinImp : IPlugin, IContentTask, IEmbeddedTaskHandler, IPresenter
	///			{
	///				#region Memeber Variables
	///				#endregion
	/// 
	///				#region Constructor and Destruct
	///				public LinkToMobileWinImp()
	///				{}
	///				#endregion
	/// 
	///				#region Method Functions
	///				#endregion
	///			}
	///		....
    /// </example>
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public class PluginClassType : Attribute
    {

        /// <summary>
        /// Holds the interface type given at construction; it is read-only afterwards.
        /// </summary>
        private Type _PluginType;

        //constructor
        public PluginClassType(Type pluginType)
        {
            // No check is made here that the type is an interface or that the decorated class
            // implements it.
            _PluginType = pluginType;
        }

        //the value(customized interface's type) which is transmited from the other class
        public Type PluginType { get { return _PluginType; } }
    }
}
