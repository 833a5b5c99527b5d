/*
 * Declares three bindable properties for a text input control: Text, DefaultText and
 * CaretPosition. Each has a plain CLR wrapper, and the code here only stores the values.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;

#endregion // Using Directives

namespace SymeBex.NorreTro.Controls
{
	/// <summary>
	///   Interaction logic for InputBox.xaml
	/// </summary>
	public partial class InputBox : UserControl
	{
		#region Fields

		/// <summary>
		/// Defaults to 0, and nothing here clamps it to the length of Text.
		/// </summary>
		public static readonly DependencyProperty CaretPositionProperty = DependencyProperty.Register("CaretPosition", typeof(int), typeof(InputBox), new PropertyMetadata(0));

		/// <summary>
		/// Holds "Default Text..." until a caller sets another value.
		/// </summary>
		public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register("DefaultText", typeof(string), typeof(InputBox), new PropertyMetadata("Default Text..."));

		/// <summary>
		/// Registered without metadata, so Text starts as null rather than an empty string.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(InputBox));
		#endregion // Fields

		#region Constructors

		public InputBox()
		{
			InitializeComponent();
		}

		#endregion // Constructors

		#region Properties

		public int CaretPosition
		{
			get => (int)GetValue(CaretPositionProperty);
			set => SetValue(CaretPositionProperty, value);
		}

		public string DefaultText
		{
			get => (string)GetValue(DefaultTextProperty);
			set => SetValue(DefaultTextProperty, value);
		}

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		#endregion // Properties
	}
}
