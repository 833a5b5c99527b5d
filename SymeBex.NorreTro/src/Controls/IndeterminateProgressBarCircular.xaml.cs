/*
 * Backs a circular indeterminate progress indicator. Setting Progress runs a static change
 * callback that derives Nose and Tail from it with different power curves, both scaled by 720.
 * FillBrush defaults to a white solid brush.
 */
#region Using Directives

using System;

using System.ComponentModel;

using System.Windows;

using System.Windows.Controls;
using System.Windows.Media;


#endregion // Using Directives

namespace SymeBex.NorreTro.Controls
{
	/// <summary>
	///   Interaction logic for IndeterminateProgressBarCircular.xaml
	/// </summary>
	public partial class IndeterminateProgressBarCircular : UserControl, INotifyPropertyChanged
	{
		#region Fields

		public static readonly DependencyProperty FillBrushProperty = DependencyProperty.Register("FillBrush", typeof(Brush), typeof(IndeterminateProgressBarCircular), new PropertyMetadata(new SolidColorBrush(Colors.White)));

		public static readonly DependencyProperty NoseProperty = DependencyProperty.Register("Nose", typeof(double), typeof(IndeterminateProgressBarCircular), new PropertyMetadata(0.0));

		/// <summary>
		/// The default value does not run OnProgressChanged, so Nose and Tail keep their own
		/// defaults of 0 until Progress first changes.
		/// </summary>
		public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(IndeterminateProgressBarCircular), new PropertyMetadata(0.0, OnProgressChanged));

		public static readonly DependencyProperty TailProperty = DependencyProperty.Register("Tail", typeof(double), typeof(IndeterminateProgressBarCircular), new PropertyMetadata(0.0));

		#endregion // Fields

		#region Constructors

		public IndeterminateProgressBarCircular()
		{
			InitializeComponent();
		}

		#endregion // Constructors

		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion // Events

		#region Properties

		public Brush FillBrush
		{
			get => (Brush)GetValue(FillBrushProperty);
			set => SetValue(FillBrushProperty, value);
		}

		public double Nose
		{
			get => (double)GetValue(NoseProperty);
			set => SetValue(NoseProperty, value);
		}

		public double Progress
		{
			get => (double)GetValue(ProgressProperty);
			set => SetValue(ProgressProperty, value);
		}

		public double Tail
		{
			get => (double)GetValue(TailProperty);
			set => SetValue(TailProperty, value);
		}

		#endregion // Properties

		#region Methods

		private static void OnProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The callback is registered only on this type's Progress property, so d is always
			// this control.
			var thisRef = d as IndeterminateProgressBarCircular;

			// For Progress 0.5, Nose ≈ 0.680 × 720 ≈ 490 and Tail ≈ 0.287 × 720 ≈ 207, so Nose
			// leads Tail between 0 and 1. Both are 0 at 0 and 720 at 1.
			thisRef.Nose = Math.Pow((double)e.NewValue, 0.5555555555555556) * 720;
			thisRef.Tail = Math.Pow((double)e.NewValue, 1.8) * 720;
		}

		#endregion // Methods
	}
}
