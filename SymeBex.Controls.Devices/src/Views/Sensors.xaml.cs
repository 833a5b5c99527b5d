using System.Windows;
using System.Windows.Controls;

namespace SymeBex.Controls.Devices.Views
{
    /// <summary>
    /// Interaction logic for Sensors.xaml
    /// </summary>
    public partial class Sensors : UserControl
    {
        /// <summary>
        /// Contains no logic of its own; all behavior is defined in Sensors.xaml.
        /// </summary>
        public Sensors()
        {
            InitializeComponent();
        }
    }
}
