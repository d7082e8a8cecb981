using System.Windows;

namespace PelvaNia
{
    /// <summary>
    /// Explains the usability program; opened from the General options.
    /// </summary>
    public partial class UEIPLearnMore : Window
    {
        public UEIPLearnMore()
        {
            InitializeComponent();
        }
    }
}
