using System.Windows.Controls;

namespace SymeBex.Controls.Devices.Views
{
    /// <summary>
    /// Interaction logic for Intervals.xaml
    /// </summary>
    public partial class Intervals : UserControl
    {
        public Intervals()
        {
            // Loads the layout declared in Intervals.xaml.
            InitializeComponent();
        }
    }
}
