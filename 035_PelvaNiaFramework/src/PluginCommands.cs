using System.Windows;
using System.Windows.Input;

namespace PelvaNia.Framework
{
    /// <summary>
    /// Handled starts false and changes only when a receiver sets it.
    /// </summary>
    public class HelpArgs
    {
        private bool _Handled = false;
        public bool Handled
        {
            get
            {
                return _Handled;
            }
            set
            {
                _Handled = value;
            }
        }
    }

    /// <summary>
    /// FileName starts empty rather than null, and Cancelled starts false.
    /// </summary>
    public class FileArgs
    {
        private bool _Cancelled = false;
        public bool Cancelled
        {
            get
            {
                return _Cancelled;
            }
            set
            {
                _Cancelled = value;
            }
        }

        private string _FileName = string.Empty;
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }
    }

    /// <summary>
    /// Each command is its own object owned by PluginCommands. FileSaveCommand is not
    /// CompleteInfo.SaveCommand, and FileOpenLegacyCommand is not FileOpenCommand, so each needs
    /// its own binding. None has input gestures, so a key press fires one only through a
    /// KeyBinding.
    /// </summary>
    public class PluginCommands
    {
        /// <summary>
        /// Called to provide help
        /// </summary>
        public static RoutedCommand HelpCommand = new RoutedCommand("HelpCommand", typeof(PluginCommands));

        /// <summary>
        /// Called to save the plugin
        /// </summary>
        public static RoutedCommand FileSaveCommand = new RoutedCommand("FileSaveCommand", typeof(PluginCommands));

        /// <summary>
        /// Called to save the plugin to a new file
        /// </summary>
        public static RoutedCommand FileSaveAsCommand = new RoutedCommand("FileSaveAsCommand", typeof(PluginCommands));

        /// <summary>
        /// Called to load a saved plugin
        /// </summary>
        public static RoutedCommand FileOpenCommand = new RoutedCommand("FileOpenCommand", typeof(PluginCommands));

        /// <summary>
        /// Called to load a saved plugin - legacy.
        /// </summary>
        public static RoutedCommand FileOpenLegacyCommand = new RoutedCommand("FileOpenLegacyCommand", typeof(PluginCommands));

        /// <summary>
        /// Called to create a new instance of the plugin
        /// </summary>
        public static RoutedCommand FileNewCommand = new RoutedCommand("FileNewCommand", typeof(PluginCommands));

        /// <summary>
        /// Called to display product tutorial
        /// </summary>
        public static RoutedCommand TutorialCommand = new RoutedCommand("TutorialCommand", typeof(PluginCommands));

        /// <summary>
        /// Called to activate
        /// </summary>
        public static RoutedCommand ActivateCommand = new RoutedCommand("ActivateCommand", typeof(PluginCommands));

        /// <summary>
        /// Called to deactivate
        /// </summary>
        public static RoutedCommand DeactivateCommand = new RoutedCommand("DeactivateCommand", typeof(PluginCommands));
    }
}
