/*
 * Reads feature switches from certificate values and caches them in static fields. Three of those
 * switches are then used in the constructor to disable tasks and option sub-tasks whose keys match
 * fixed identifiers. Each cache field starts at -1, meaning not yet read; the first getter call
 * stores 1 or 0, and later calls return that value without another lookup. Because the cache is
 * static, all instances share it for the life of the process. The class also hands the host the
 * application's default settings object through ISettingsProvider.
 */
using System;
using System.Configuration;
using System.Windows;
using Valletra.PluginFramework;
using PelvaNia.Framework;
using System.Windows.Input;

[assembly: PluginClassType(typeof(RcAudio.MyPlugin))]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PelvaNia.Tests")]
 
namespace RcAudio
{
    public partial class MyPlugin : Plugin, ISettingsProvider
    {
        /// <summary>
        /// An int is used instead of a bool because the cache needs a third state: -1 means not
        /// looked up yet, 1 means true and 0 means false.
        /// </summary>
        private static int _ShowQuickFind = -1;
        private static int _ShowTrackProperties = -1;
        private static int _EnableMP3 = -1;
        private static int _EnablePlayback = -1;
        private static int _ShowRipTask       = -1;
        private static int _ShowAudioCDTask   = -1;
        private static int _ShowJukeboxTask   = -1;

        /// <summary>
        /// Passed as the default argument to each certificate lookup: the task switches use
        /// _ShowDefault, and the feature switches use _FeatureDefault.
        /// </summary>
        private const bool _ShowDefault       = true;
        private const bool _FeatureDefault    = true;


        #region Certificate Values
        public static bool ShowQuickFind
        {
            get 
            {
                if (_ShowQuickFind == -1)
                {
                    // For example, if the lookup returns false, the field becomes 0, and every
                    // later call returns false without querying the certificates again.
                    _ShowQuickFind = (RxCertificates.GetCertificateBool("Audio_ShowQuickFind", _FeatureDefault)) ? 1 : 0;
                }
                return (_ShowQuickFind == 1) ? true: false;
            } 
        }    
        public static bool ShowTrackProperties
        {
            get 
            {
                if (_ShowTrackProperties == -1)
                {
                    _ShowTrackProperties = (RxCertificates.GetCertificateBool("Audio_ShowTrackProperties", _FeatureDefault))? 1: 0;
                }
                return (_ShowTrackProperties == 1) ? true : false;
            } 
        }

        public static bool EnableMP3
        {
            get  
            {
                if (_EnableMP3 == -1)
                {
                    _EnableMP3 = (RxCertificates.GetCertificateBool("Audio_EnableMP3", _FeatureDefault)) ? 1 : 0;               
                }
                return (_EnableMP3 == 1) ? true : false;
            }
        }

        public static bool EnablePlayback
        {
            get
            {
                if (_EnablePlayback == -1)
                {                   
                    _EnablePlayback = (RxCertificates.GetCertificateBool("Audio_EnablePlayback", _FeatureDefault)) ? 1 : 0;
                }
                return (_EnablePlayback == 1) ? true : false;
            }
        }

        /// <summary>
        /// These three are instance properties but write to static fields, so a lookup made by the
        /// first instance is reused by any later instance.
        /// </summary>
        bool ShowJukeboxTask
        {
            get 
            {
                if (_ShowJukeboxTask == -1)
                {
                    _ShowJukeboxTask = (RxCertificates.GetCertificateBool("Audio_ShowJukeboxTask", _ShowDefault)) ? 1 : 0;
                }
                return (_ShowJukeboxTask == 1) ? true : false;
            }
        }
        bool ShowRipTask
        {
            get
            {
                if (_ShowRipTask == -1)
                {
                    _ShowRipTask = (RxCertificates.GetCertificateBool("Audio_ShowRipTask", _ShowDefault)) ? 1 : 0;
                }
                return (_ShowRipTask == 1) ? true : false;
            }
        }
        bool ShowAudioCDTask 
        {
            get
            {
                if (_ShowAudioCDTask == -1)
                {
                    _ShowAudioCDTask = (RxCertificates.GetCertificateBool("Audio_ShowAudioCDTask", _ShowDefault)) ? 1 : 0;
                }
                return (_ShowAudioCDTask == 1) ? true : false;
            }
        }

        #endregion

        public MyPlugin()
        {
            InitializeComponent();

            //Hide the tasks that have been disabled by the certificates
            foreach (Task plugTask in this.TaskItems)
            {                
                // The third argument makes the comparison ignore case, so the key's letter casing
                // does not matter. A task whose key matches none of the three is left untouched,
                // and this loop only ever disables tasks; it never re-enables them.
                if (String.Compare(plugTask.Key, "10253C4C-229D-4c87-8D1D-169EFDFED869", true) == 0)
                {
                    if (this.ShowAudioCDTask == false)
                    {
                        plugTask.State = Task.TaskState.Disabled;
                    }
                }
                else if (String.Compare(plugTask.Key, "DECD79D5-EA88-44e3-AEC0-6F44353872F3", true) == 0)
                {
                    if (this.ShowJukeboxTask == false)
                    {
                        plugTask.State = Task.TaskState.Disabled;
                    }
                }
                else if (String.Compare(plugTask.Key, "0B91D737-D083-4df6-85CF-CA8F2759A502", true) == 0)
                {
                    if (this.ShowRipTask == false)
                    {
                        plugTask.State = Task.TaskState.Disabled;
                    }
                }
            }

            //Hide the sub-tasks that have been disabled by the certificates
            foreach (OptionTask plugTask in this.OptionItems)
            {
                // Sub-tasks use their own keys, distinct from the parent task keys above, and are
                // gated by the same three switches.
                if (String.Compare(plugTask.Key, "c6594e9a-7cbf-45d3-843e-9052deceba95", true) == 0)
                {
                    // This sub-task is disabled only when both switches are off. For example, with
                    // ShowAudioCDTask false and ShowJukeboxTask true it keeps its current state.
                    if ((this.ShowAudioCDTask == false) && (this.ShowJukeboxTask == false))
                    {
                        plugTask.State = Task.TaskState.Disabled;
                    }
                }
                else if (String.Compare(plugTask.Key, "03AC5B46-18AF-4778-90FC-EA91759DB892", true) == 0)
                {
                    if (this.ShowAudioCDTask == false)
                    {
                        plugTask.State = Task.TaskState.Disabled;
                    }
                }
                else if (String.Compare(plugTask.Key, "548B7B51-B0D5-41bb-92D3-A852FFAF22BE", true) == 0)
                {
                    if (this.ShowJukeboxTask == false)
                    {
                        plugTask.State = Task.TaskState.Disabled;
                    }
                }
                else if (String.Compare(plugTask.Key, "0B397771-D781-48f3-8977-AE92EFCD334E", true) == 0)
                {
                    if (this.ShowRipTask == false)
                    {
                        plugTask.State = Task.TaskState.Disabled;
                    }
                }
            }
        }

        #region ISettingsProvider Members

        public ApplicationSettingsBase Settings
        {
            // Returns the single Default instance, which the settings class creates once and wraps
            // with ApplicationSettingsBase.Synchronized, so every caller gets the same object.
            get { return RcAudio.Properties.Settings.Default; }
        }

        #endregion
    }
}
