/*
 * Reports whether the bound value's text equals one item of the parameter list, split by commas,
 * or by pipes when no comma is present; "A|B" with "B" gives true. Items are not trimmed, so "A,
 * B" does not match "B", and a null parameter throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class IsEqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            return parameter.ToString().Contains(",") ? parameter.ToString().Split(',').Contains(value?.ToString()) : parameter.ToString().Split('|').Contains(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
