using System.Windows.Controls;

namespace ShareVideo14
{
    /// <summary>
    /// Shown in place of the sign-in page when the service cannot be reached.
    /// </summary>
    public partial class NoConnection : UserControl
    {
        public NoConnection()
        {
            InitializeComponent();
        }
    }
}
