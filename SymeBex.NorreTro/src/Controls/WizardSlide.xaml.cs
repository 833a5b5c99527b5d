/*
 * Code-behind for WizardSlide; it only loads the control's markup.
 */
namespace SymeBex.NorreTro.Controls
{
	using System.Windows.Controls;

	public partial class WizardSlide : UserControl
	{
		public WizardSlide()
		{
			this.InitializeComponent();
		}
	}
}
