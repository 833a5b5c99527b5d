using System.Windows.Controls;

namespace SymeBex.Controls.Devices.Views
{
    /// <summary>
    /// Interaction logic for Ethernet.xaml
    /// </summary>
    public partial class Ethernet : UserControl
    {
        public Ethernet()
        {
            // Loads the layout declared in Ethernet.xaml.
            InitializeComponent();
        }
    }
}
