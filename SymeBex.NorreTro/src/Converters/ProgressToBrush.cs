/*
 * Colours progress against a maximum taken from the second binding value: half the maximum and
 * above is green, a quarter up to half is orange, anything lower is red.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace SymeBex.NorreTro.Converters
{
    public class ProgressToBrush : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (double.TryParse(values[0].ToString(), out double progress) == false)
            {
                return Brushes.Red;
            }

            // An unparsable maximum stays 0, so any progress of 0 or more then shows green.
            double.TryParse(values[1].ToString(), out double max);

            if (parameter is string parameterString && parameterString == "reverse")
            {
                // Reversing measures what remains: progress 30 of max 100 becomes 70, which is
                // green.
                progress = max - progress;
            }

            if (progress >= max / 2)
            {
                return Brushes.LimeGreen;
            }

            if (progress >= max / 4 && progress < max / 2)
            {
                return Brushes.DarkOrange;
            }

            return Brushes.Red;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
