/*
 * Code-behind for a play button; the constructor only loads its XAML layout through
 * InitializeComponent.
 */
namespace SymeBex.NorreTro.Controls
{
    public partial class PlayButton
    {
        public PlayButton()
        {
            InitializeComponent();
        }
    }
}
