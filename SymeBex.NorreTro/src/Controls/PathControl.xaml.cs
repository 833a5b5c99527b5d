/*
 * Code-behind for a path control; the constructor only loads its XAML layout through
 * InitializeComponent.
 */
namespace SymeBex.NorreTro.Controls
{
    public partial class PathControl
    {
        public PathControl()
        {
            InitializeComponent();
        }
    }
}
