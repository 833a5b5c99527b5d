/*
 * Shows an element only for an identifier whose trailing number is 1, such as "Camera1" or "01";
 * any other number, a string not made of letters then digits, or a non-string value collapses it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class IDToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Checks for from "String" to ex. "String123"
        /// </summary>
        const string IDMatchString = @"^(([a-zA-Z]*)(\d+))$";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                // The pattern needs optional ASCII letters followed by at least one digit and
                // nothing else, so "Cam 1" and "1a" fail.
                var match = Regex.Match(value as string, IDMatchString);
                if (match.Success)
                {
                    // The last group is the whole digit run, so "Cam001" parses to 1 and is
                    // visible, while a run too long for an int fails TryParse and collapses.
                    if (int.TryParse(match.Groups.Cast<Group>().LastOrDefault().Value, out var number))
                    {
                        return number == 1 ? Visibility.Visible : Visibility.Collapsed;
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
