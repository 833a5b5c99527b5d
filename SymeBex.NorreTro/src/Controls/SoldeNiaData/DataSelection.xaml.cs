/*
 * Code-behind whose constructor only loads the control's declared content; it adds no properties
 * or handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.SoldeNiaData
{
    /// <summary>
    /// Interaction logic for DataSelection.xaml
    /// </summary>
    public partial class DataSelection : UserControl
    {
        public DataSelection()
        {
            InitializeComponent();
        }
    }
}
