/*
 * Code-behind for a project control; the constructor only loads its XAML layout through
 * InitializeComponent.
 */
namespace SymeBex.NorreTro.Controls
{
    public partial class ProjectControl
    {
        public ProjectControl()
        {
            InitializeComponent();
        }
    }
}
