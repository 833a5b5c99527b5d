using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    /// <summary>
    /// The Boolean to visibility converter.
    /// </summary>
    public class BooleanToVisibilityHidden : IValueConverter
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
            // Both checks match the same boxed bool, so the second one repeats the first; a null
            // value stays false.
            if (value is bool)
            {
                booleanValue = (bool)value;
            }

            if (value is bool?)
            {
                booleanValue = ((bool?)value).GetValueOrDefault();
            }

            // Uses Hidden instead of Collapsed, so the element keeps its layout space while it is
            // not shown.
            if (parameter as string == "inverse")
            {
                return booleanValue ? Visibility.Hidden : Visibility.Visible;
            }

            return booleanValue ? Visibility.Visible : Visibility.Hidden;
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
            // Only the exact state maps back to true; Collapsed always converts to false in both
            // modes.
            if (parameter as string == "inverse")
            {
                return value is Visibility && (Visibility)value == Visibility.Hidden;
            }

            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
