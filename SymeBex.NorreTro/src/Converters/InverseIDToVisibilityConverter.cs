/*
 * Reverses the number test of the ID converter: an identifier of letters then digits is shown when
 * its trailing number is anything but 1, for example "Cam2" or "Cam0". Strings that do not fit the
 * pattern, non-strings and numbers too large for an int still collapse, so this is not the exact
 * negation of showing on 1.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class InverseIDToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Checks for from "String" to ex. "String123"
        /// </summary>
        private const string IDMatchString = @"^(([a-zA-Z]*)(\d+))$";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                var match = Regex.Match(value as string, IDMatchString);
                if (match.Success)
                {
                    // The digit run is parsed as a number, so "Cam01" gives 1 and collapses.
                    if (int.TryParse(match.Groups.Cast<Group>().LastOrDefault().Value, out var number))
                    {
                        return number != 1 ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
