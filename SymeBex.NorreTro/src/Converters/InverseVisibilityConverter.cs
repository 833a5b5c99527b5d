/*
 * Swaps Visible and Collapsed in both directions; Hidden also maps to Visible, so a round trip
 * does not restore Hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    [ValueConversion(typeof(Visibility), typeof(Visibility))]
    public class InverseVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed Visibility; null or another type throws.
            return ((Visibility)value).Equals(Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((Visibility)value).Equals(Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
