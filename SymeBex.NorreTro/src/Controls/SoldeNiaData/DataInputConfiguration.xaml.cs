using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.SoldeNiaData
{
    /// <summary>
    /// Interaction logic for DataInputConfiguration.xaml
    /// </summary>
    public partial class DataInputConfiguration : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataInputConfiguration"/> class.
        /// </summary>
        public DataInputConfiguration()
        { InitializeComponent(); }
    }
}
