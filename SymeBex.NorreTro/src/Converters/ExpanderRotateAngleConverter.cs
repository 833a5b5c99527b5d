/*
 * Turns an expander direction into a rotation angle in degrees, scaled by a numeric converter
 * parameter: Left gives 90, Right gives -90, and any other value gives 0.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class ExpanderRotateAngleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double scale = 1d;
            // TryParse sets scale to 0 on failure, so it is reset to 1; for example, "0.5" with
            // Right gives -45.
            if (parameter != null && !double.TryParse(parameter.ToString(), out scale))
            {
                scale = 1d;
            }

            return value switch
            {
                ExpandDirection.Left => 90d * scale,
                ExpandDirection.Right => -90d * scale,
                _ => 0d
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
