using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    /// <summary>
    /// The Boolean to visibility converter.
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The convert.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var booleanValue = false;
            // A boxed bool? is either null or a boxed bool, so a null value matches neither branch
            // and stays false.
            if (value is bool?)
            {
                booleanValue = ((bool?)value).GetValueOrDefault();
            }
            else if (value is bool)
            {
                booleanValue = (bool)value;
            }

            // "inverse" flips the result through the inequality: true gives Visible normally and
            // Collapsed when inverted. Anything that is not a bool counts as false.
            return booleanValue != (parameter as string == "inverse") ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact state maps back to true; Hidden always converts to false in both
            // modes.
            if (parameter as string == "inverse")
            {
                return value is Visibility && (Visibility)value == Visibility.Collapsed;
            }

            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
