using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace SymeBex.NorreTro.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Converts a boolean value to its opposite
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
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any non-null parameter, even the string "false", makes the fallback true for null or
            // non-bool input.
            var defaultValue = parameter != null;

            // The as-cast yields null for anything that is not a bool, and those values fall back
            // to defaultValue.
            var returnValue = value as bool?;
            return returnValue.HasValue ? !returnValue.Value : defaultValue;
        }

        /// <summary>
        /// Reverses the Convert operation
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
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Same rule as Convert, so the round trip is symmetric: true and false swap, and other
            // values take the parameter-based fallback.
            var defaultValue = parameter != null;

            var returnValue = value as bool?;
            return returnValue.HasValue ? !returnValue.Value : defaultValue;
        }
    }
}
