using System.Windows.Controls;

namespace SymeBex.Controls.Devices.Views
{
    /// <summary>
    /// Interaction logic for Aquorea.xaml
    /// </summary>
    public partial class Aquorea : UserControl
    {
        public Aquorea()
        {
            // Loads the layout declared in Aquorea.xaml.
            InitializeComponent();
        }
    }
}
