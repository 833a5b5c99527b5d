using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for StopButton.xaml
    /// </summary>
    public partial class StopButton : Button
    {
        /// <summary>
        /// The look is left to the default Button styling unless a style is applied.
        /// </summary>
        public StopButton()
        {
            InitializeComponent();
        }
    }
}
