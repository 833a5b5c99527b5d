/*
 * Code-behind that only loads its XAML layout through InitializeComponent; it declares no
 * properties or handlers.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;

#endregion // Using Directives

namespace SymeBex.NorreTro.Controls
{
	/// <summary>
	///   Interaction logic for HelpAndComms.xaml
	/// </summary>
	public partial class HelpAndComms : UserControl
	{
		#region Constructors

		public HelpAndComms()
		{
			InitializeComponent();
		}

		#endregion // Constructors
	}
}
