using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.SoldeNiaData
{
    /// <summary>
    /// Interaction logic for NotNamedDataInputConfiguration.xaml
    /// </summary>
    public partial class NotNamedDataInputConfiguration : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotNamedDataInputConfiguration"/> class.
        /// </summary>
        public NotNamedDataInputConfiguration()
        {
            // All behaviour is defined in the XAML.
            InitializeComponent();
        }
    }
}
