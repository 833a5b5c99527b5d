/*
 * A looping number picker: the up and down buttons step Value by one, and the mouse wheel steps it
 * by one in the wheel's direction. SetValue wraps anything past Min or Max round to the other end
 * before raising ValueUpdated. PadToLength is only stored here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for Spinner.xaml
    /// </summary>
    public partial class Spinner : UserControl
    {
        public static readonly DependencyProperty MaxProperty =
                    DependencyProperty.Register("Max", typeof(int), typeof(Spinner), new PropertyMetadata(59));

        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(int), typeof(Spinner), new PropertyMetadata(0));

        public static readonly DependencyProperty PadToLengthProperty =
            DependencyProperty.Register("PadToLength", typeof(uint), typeof(Spinner), new PropertyMetadata((uint)1));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(Spinner), new PropertyMetadata(0));

        public Spinner()
        {
            InitializeComponent();
        }

        public event EventHandler<int> ValueUpdated;

        public int Max
        {
            get { return (int)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public int Min
        {
            get { return (int)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public uint PadToLength
        {
            get { return (uint)GetValue(PadToLengthProperty); }
            set { SetValue(PadToLengthProperty, value); }
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            SetValue(Value - 1);
        }

        private void TextBlock_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Math.Sign makes each wheel event exactly one step, whatever the size of Delta;
            // scrolling up gives a positive delta and counts up.
            SetValue(Value + Math.Sign(e.Delta));
        }

        /// <summary>
        /// Sets the <see cref="Value"/> of the timepicker, will loop if value is out of bounds
        /// </summary>
        private void SetValue(int v)
        {
            // Value is set to the raw number first, so it is briefly outside the range before
            // being corrected.
            Value = v;

            if (Value < Min)
            {
                // With Min 0 and Max 59, v = -1 gives 59 + 1 - (0 - (-1)) = 59.
                Value = Max + 1 - (Min - Value);
            }

            if (Value > Max)
            {
                // With Min 0 and Max 59, v = 60 gives 0 - 1 + (60 - 59) = 0.
                Value = Min - 1 + (Value - Max);
            }

            // Raised on every step, whether or not the value wrapped.
            ValueUpdated?.Invoke(this, Value);
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            SetValue(Value + 1);
        }
    }
}
