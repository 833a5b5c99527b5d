/*
 * Displays a help title and text that other code can replace through messaging. The constructor
 * registers the control as the MessageIOC target for Help messages. A notification whose Data is
 * HelpEventArgs overwrites Title and Info, and any other data leaves the current text in place.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;

using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;

using SymeBex.Messaging.Services;

#endregion // Using Directives

namespace SymeBex.NorreTro.Controls
{
	/// <summary>
	///   Interaction logic for Help.xaml
	/// </summary>
	public partial class Help : UserControl, INotifiable
	{
		#region Fields

		/// <summary>
		/// Shown until the first HelpEventArgs notification arrives.
		/// </summary>
		public static readonly DependencyProperty InfoProperty = DependencyProperty.Register("Info", typeof(string), typeof(Help), new PropertyMetadata("Help information"));

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Help), new PropertyMetadata("Help"));
		#endregion // Fields

		#region Constructors

		public Help()
		{
			InitializeComponent();

			// Registration follows InitializeComponent, so the bound elements exist before any
			// notification can change them.
			MessageIOC.Instance.Set(MessageTypes.Help, this);
		}

		#endregion // Constructors

		public string Info
		{
			get { return (string)GetValue(InfoProperty); }
			set { SetValue(InfoProperty, value); }
		}

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public void Notified(NotifyEventArgs e)
		{
			// Title is set before Info, and both come from the same arguments object.
			if (e.Data is HelpEventArgs ea)
			{
				Title = ea.Title;
				Info = ea.Info;
			}
		}

		/// <summary>
		/// The topic arrives through Notified(NotifyEventArgs); the text and object forms add nothing.
		/// </summary>
		public void Notified(string message)
		{
		}

		public void Notified(object data)
		{
		}
	}
}
