/*
 * Maps a percentage to a traffic-light brush: 50 and above is green, 25 up to 50 is orange, below
 * 25 is red.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace SymeBex.NorreTro.Converters
{
    [ValueConversion(typeof(int), typeof(Brush))]
    public class PercentToBrush : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value whose text does not parse as a double is shown red.
            if (double.TryParse(value.ToString(), out double intValue) == false)
            {
                return Brushes.Red;
            }

            // "reverse" flips the scale so low values read as good: 20 becomes 80 and turns green.
            if (parameter is string parameterString && parameterString == "reverse")
            {
                intValue = 100d - intValue;
            }

            if (intValue >= 50)
            {
                return Brushes.LimeGreen;
            }

            if (intValue >= 25 && intValue < 50)
            {
                return Brushes.DarkOrange;
            }

            return Brushes.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
