using System.Windows.Controls;

namespace SymeBex.Controls.Devices.Views
{
    /// <summary>
    /// Interaction logic for AquoreaMDI.xaml
    /// </summary>
    public partial class AquoreaMDI : UserControl
    {
        public AquoreaMDI()
        {
            // Loads the layout declared in AquoreaMDI.xaml.
            InitializeComponent();
        }
    }
}
