/*
 * Wraps one service plug-in, described by a key, an assembly and a class name, and forwards
 * IServiceProvider lookups to it. Service creates and starts the plug-in instance lazily: Start
 * loads the assembly through PluginMgr when only its location is known, instantiates ClassName and
 * starts it, and GetService calls Start on first use. Services is a list that finds entries by key
 * and asks PluginMgr to start any entry that is not yet running.
 */
using System;
using System.Collections.Generic;
using Framework.UTrace;
using System.Reflection;
using System.ComponentModel;

namespace Valletra.PluginFramework
{
    public class Service : IServiceProvider
    {
        // Used to cache when the service plug-in should be started
        private StartupKind _StartupKind;

        // Used to cache the state of the plug-in
        private bool _IsStarted;

        /// <summary>
        /// Null until Start creates it, and stays null if ClassName names no type in the assembly
        /// or a type that does not implement IServicePlugin.
        /// </summary>
        private IServicePlugin _Service;

        private string _Key;

        private Assembly _ClassAssembly;
        private string _ClassAssemblyLocation;
        private string _ClassName;
        public Service()
        {
            _StartupKind = StartupKind.OnDemand;
            _IsStarted = false;
        }

        /// <summary>
        /// When the wrapper is collected while still marked started, the finalizer stops the
        /// plug-in.
        /// </summary>
        ~Service()
        {
            if (_IsStarted == true)
                Stop();
        }

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        [TypeConverter(typeof(ClassAssemblyConverter))]
        public Assembly ClassAssembly
        {
            get { return _ClassAssembly; }
            set { _ClassAssembly = value; }
        }

        public string ClassAssemblyLocation
        {
            get { return _ClassAssemblyLocation; }
            set { _ClassAssemblyLocation = value; }
        }

        public string ClassName
        {
            get { return _ClassName; }
            set { _ClassName = value; }
        }

        public StartupKind StartupKind
        {
            get { return _StartupKind; }
            set { _StartupKind = value; }
        }

        public bool IsStarted
        {
            get { return _IsStarted; }
        }

        /// <summary>
        /// Throws if the plug-in is already started. If the instance cannot be created as an
        /// IServicePlugin, Start returns without error and IsStarted stays false.
        /// </summary>
        internal void Start()
        {
            if (IsStarted)
            {
                throw (new Exception("Plugin services has already been started!"));
            }

            // The assembly is loaded from ClassAssemblyLocation only when none was assigned, and
            // the result is kept so that later starts reuse it.
            if (ClassAssembly == null)
                ClassAssembly = PluginMgr.Current.LoadServicePluginAssembly(ClassAssemblyLocation, Key);

            if (ClassName == null)
                throw new Exception("No class name defined");

            _Service = ClassAssembly.CreateInstance(ClassName) as IServicePlugin;

            if (_Service != null)
            {
                _Service.Start();
                _IsStarted = true;
            }
        }

        internal void Stop()
        {
            _Service.Stop();
            _IsStarted = false;
        }

        /// <summary>
        /// After a failed creation IsStarted is still false, so each call retries Start and then
        /// throws because _Service is null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if(!IsStarted)
            {
                Start();
            }

            if (_Service == null)
            {
                throw new Exception("Error Service failed to create, GetService failed");
            }

            return _Service.GetService(serviceType);
        }

    }

    public class Services : List<Service>
    {
        /// <summary>
        /// Returns the first service whose Key equals serviceKey, or null when none matches. A
        /// match that is not started is first handed to PluginMgr.Current.StartupService with its
        /// own StartupKind.
        /// </summary>
        public Service this[string serviceKey]
        {
            get
            {
                Service service = null;

                foreach (Service s in this)
                {
                    if (s.Key == serviceKey)
                    {
                        if(!s.IsStarted)
                        {
                            PluginMgr.Current.StartupService(serviceKey, s.StartupKind);
                        }

                        service = s;
                        break;
                    }
                }

                return service;
            }
        }
    }

}
