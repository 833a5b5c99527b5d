/*
 * Code-behind for a pause button; the constructor only loads its XAML layout through
 * InitializeComponent.
 */
namespace SymeBex.NorreTro.Controls
{
    public partial class PauseButton
    {
        public PauseButton()
        {
            InitializeComponent();
        }
    }
}
