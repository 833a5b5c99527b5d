/*
 * Code-behind for this back-only button bar; it only loads the control's markup.
 */
namespace SymeBex.NorreTro.Controls.TransitionerSlide
{
	using System.Windows.Controls;

	public partial class TransitionButtonBarBackOnly : UserControl
	{
		public TransitionButtonBarBackOnly()
		{
			this.InitializeComponent();
		}
	}
}
