/*
 * Code-behind for VideoOutput; it only loads the control's markup.
 */
namespace SymeBex.NorreTro.Controls
{
	using System.Windows.Controls;

	public partial class VideoOutput : UserControl
	{
		public VideoOutput()
		{
			this.InitializeComponent();
		}
	}
}
