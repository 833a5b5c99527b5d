/*
 * Code-behind for this back-and-next button bar; it only loads the control's markup.
 */
namespace SymeBex.NorreTro.Controls.TransitionerSlide
{
	using System.Windows.Controls;

	public partial class TransitionButtonBarBackNext : UserControl
	{
		public TransitionButtonBarBackNext()
		{
			this.InitializeComponent();
		}
	}
}
