using System.Windows.Controls;

namespace SymeBex.Controls.Devices.Views
{
    /// <summary>
    /// Interaction logic for SculpinMini.xaml: one camera of the SculpinMDI view, whose DataContext
    /// SculpinMDIVM sets to that camera's SculpinVM.
    /// </summary>
    public partial class SculpinMini : UserControl
    {
        public SculpinMini()
        {
            // Loads the layout declared in SculpinMini.xaml.
            InitializeComponent();
        }
    }
}
