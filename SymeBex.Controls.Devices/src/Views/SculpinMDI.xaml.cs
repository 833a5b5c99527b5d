using System.Windows.Controls;

namespace SymeBex.Controls.Devices.Views
{
    /// <summary>
    /// Interaction logic for SculpinMDI.xaml
    /// </summary>
    public partial class SculpinMDI : UserControl
    {
        public SculpinMDI()
        {
            // Loads the layout declared in SculpinMDI.xaml.
            InitializeComponent();
        }
    }
}
