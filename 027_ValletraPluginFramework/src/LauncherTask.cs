/*
 * Adds a launch path and command-line arguments to the base task, both starting as empty strings;
 * the plugin loader copies the two values and the task key into a launcher-task row.
 */
namespace Valletra.PluginFramework
{
    public class LauncherTask : Task
    {
        public string LaunchPath
        {
            get
            {
                return _LaunchPath;
            }

            set
            {
                _LaunchPath = value;
            }
        }

        public string CommandLineArguments
        {
            get
            {
                return _CmdLineArgs;
            }

            set
            {
                _CmdLineArgs = value;
            }
        }

        private string _LaunchPath = "";
        private string _CmdLineArgs = "";
    }
}
