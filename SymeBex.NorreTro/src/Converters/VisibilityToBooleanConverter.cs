using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    /// <summary>
    /// The visibility to Boolean converter.
    /// </summary>
    public class VisibilityToBooleanConverter : IValueConverter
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
            // Hidden is neither Visible nor Collapsed, so it gives false in both modes.
            var reversed = parameter as string == "inverse";
            if (reversed)
                return value is Visibility && (Visibility)value == Visibility.Collapsed;

            return value is Visibility && (Visibility)value == Visibility.Visible;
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
            var booleanValue = false;
            // A null value or any non-bool value is treated as false.
            if (value is bool)
            {
                booleanValue = (bool)value;
            }
            else if (value is bool?)
            {
                var boolValue = (bool?)value;
                booleanValue = boolValue.HasValue ? boolValue.Value : false;
            }

            var reversed = parameter as string == "inverse";
            // Inverse mode maps true to Collapsed, which is the reverse of Convert's inverse mode.
            if (reversed)
                return booleanValue ? Visibility.Collapsed : Visibility.Visible;

            return booleanValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
