using System.Windows.Controls;

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// The burn options that the burn tasks' option pages show: writing past the disc's capacity
    /// and the sound played when a disc is done. The page calls OnSave or OnRestoreDefaults.
    /// </summary>
    public partial class AdvancedOptions : UserControl
    {
        public AdvancedOptions()
        {
            InitializeComponent();
            _Overburn.IsChecked = global::RcBurnSupport.Properties.Settings.Default.EnableOverburn;
            _AcousticAlert.IsChecked = global::RcBurnSupport.Properties.Settings.Default.EnableAcousticAlert;
        }

        public void OnSave()
        {
            global::RcBurnSupport.Properties.Settings.Default.EnableOverburn = (_Overburn.IsChecked == true);
            global::RcBurnSupport.Properties.Settings.Default.EnableAcousticAlert = (_AcousticAlert.IsChecked == true);
            global::RcBurnSupport.Properties.Settings.Default.Save();
            RCEngineService.Current.AdvancedOptionsChanged();
        }

        public void OnRestoreDefaults()
        {
            global::RcBurnSupport.Properties.Settings.Default.Reset();
            _Overburn.IsChecked = global::RcBurnSupport.Properties.Settings.Default.EnableOverburn;
            _AcousticAlert.IsChecked = global::RcBurnSupport.Properties.Settings.Default.EnableAcousticAlert;
            RCEngineService.Current.AdvancedOptionsChanged();
        }
    }
}
