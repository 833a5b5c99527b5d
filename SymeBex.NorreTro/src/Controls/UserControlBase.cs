/*
 * A base for user controls that raise INotifyPropertyChanged both for plain fields, through Set,
 * and for the ID dependency property, through its change callback.
 */
namespace SymeBex.NorreTro.Controls
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;

	public abstract class UserControlBase : UserControl, INotifyPropertyChanged
	{
		public static readonly DependencyProperty IDProperty = DependencyProperty.Register(
			"ID",
			typeof(string),
			typeof(UserControlBase),
			new PropertyMetadata(ValueChanged));

		public event PropertyChangedEventHandler? PropertyChanged;

		public string ID
		{
			get => (string)this.GetValue(IDProperty);
			set => this.SetValue(IDProperty, value);
		}

		protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.PropertyChanged?.Invoke(sender, e);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Returns false and raises nothing when the new value equals the old one; otherwise it
		/// assigns, notifies and returns true. If a PropertyChanged handler throws, the field keeps
		/// the new value but the method returns false.
		/// </summary>
		protected bool Set<T>(string propertyName, ref T? field, T? newValue)
		{
			if (EqualityComparer<T?>.Default.Equals(field, newValue))
			{
				return false;
			}

			try
			{
				field = newValue;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Runs on each change of ID and forwards the property's name to PropertyChanged, so
		/// INotifyPropertyChanged listeners also see the change.
		/// </summary>
		private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var o = d as UserControlBase;
			o.OnPropertyChanged(e.Property.Name);
		}
	}
}
