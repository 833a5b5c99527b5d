using System.Windows;

namespace SymeBex.NorreTro.Themes
{
    /// <summary>
    /// Interaction logic for SoldeNiaSlider.xaml
    /// </summary>
    public partial class SoldeNiaSlider : ResourceDictionary
    {
        /// <summary>
        /// Code-behind for the slider resource dictionary; it only loads the XAML.
        /// </summary>
        public SoldeNiaSlider()
        {
            InitializeComponent();
        }
    }
}
