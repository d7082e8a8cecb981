/*
 * Registers RcData.MyPlugin as the plugin class. On construction it hides one task and two option
 * tasks, matched by key, according to boolean certificate values read through RxCertificates.
 * ShowDataTask, EnableBootableDisc and EnableSaveToImage read their values once and cache them in
 * static fields shared by every instance. Options_ShowAdvanced reads its value again on each use.
 * Settings gives the plugin framework the user settings object.
 */
using System.Configuration;
using System.Resources;
using System.Runtime;
using System.Windows;

using Valletra.PluginFramework;
using Valletra.WPF.Windows;

using PelvaNia.Framework;

[assembly: PluginClassType(typeof(RcData.MyPlugin))]

namespace RcData
{
    /// <summary>
    /// Interaction logic for MyPlugin.xaml
    /// </summary>
	public partial class MyPlugin : Plugin, ISettingsProvider
	{
        const bool _ShowDefault = true;
        const bool _FeatureDefault = true;

        /// <summary>
        /// Tri-state cache: -1 means not yet read, 1 means true, 0 means false.
        /// </summary>
        static private int _EnableBootableDisc = -1;
        static private int _EnableSaveToImage = -1;
        static private int _ShowDataTask = -1;

        public MyPlugin()
        {
            InitializeComponent();

            foreach (Task task in TaskItems)
            {
                // Keys compare case-insensitively, and a task matching no key keeps its state.
                if (string.Compare(task.Key, "9CA0EEEE-5BC5-41e9-8242-BEE21643FFF0", true) == 0)
                {
                    if (!ShowDataTask)
                        task.State = Task.TaskState.Hidden;
                }
            }

            foreach (OptionTask task in OptionItems)
            {
                if (string.Compare(task.Key, "9AC8DD64-BAD7-4f6f-B678-886328EEAED4", true) == 0)
                {
                    if (!ShowDataTask)
                        task.State = Task.TaskState.Hidden;
                }

                if (string.Compare(task.Key, "FE81504A-74D9-4aa9-9D61-0CAD8267994A", true) == 0)
                {
                    // Hidden when either the advanced-options value or ShowDataTask is false.
                    if (!Options_ShowAdvanced || !ShowDataTask)
                        task.State = Task.TaskState.Hidden;
                }
            }
        }


        public ApplicationSettingsBase Settings
        {
            get
            {
                return RcData.Properties.Settings.Default;
            }
        }

        bool ShowDataTask
        {
            get
            {
                if (_ShowDataTask == -1)
                    _ShowDataTask = RxCertificates.GetCertificateBool("Data_ShowDataTask", _ShowDefault) ? 1 : 0;

                return (_ShowDataTask == 1 );
            }
        }

        bool Options_ShowAdvanced
        {
            get
            {
                // Not cached, unlike the properties around it.
                return RxCertificates.GetCertificateBool("Data_Options_ShowAdvanced", _ShowDefault);
            }
        }

        /// <summary>
        /// Static, so it can be queried without a plugin instance; the first read fixes the value
        /// for the rest of the process.
        /// </summary>
        static public bool EnableBootableDisc
        {
            get
            {
                if (_EnableBootableDisc == -1)
                    _EnableBootableDisc = RxCertificates.GetCertificateBool("Data_EnableBootableDisc", _FeatureDefault) ? 1 : 0;

                return (_EnableBootableDisc == 1 );
            }
        }

        static public bool EnableSaveToImage
        {
            get
            {
                if (_EnableSaveToImage == -1)
                    _EnableSaveToImage = RxCertificates.GetCertificateBool("Data_EnableSaveToImage", _FeatureDefault) ? 1 : 0;

                return (_EnableSaveToImage == 1);
            }
        }
	}
}
