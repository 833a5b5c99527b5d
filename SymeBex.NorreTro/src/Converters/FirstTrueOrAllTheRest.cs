/*
 * Returns true when the first bound value is true; otherwise it needs at least two values, all of
 * them booleans, with every value after the first true.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class FirstTrueOrAllTheRest : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var count = values.Count();

            if (count == 0)
            {
                return false;
            }
            var valid = values[0] is bool || values[0] is bool?;

            // A true first value wins even if later values are not booleans; null, false or a
            // non-bool falls through.
            if (values[0] as bool? ?? false)
            {
                return true;
            }

            // Covers the first value too, so one non-bool anywhere gives false; {false, true, "x"}
            // is false.
            valid = values.All(v => v is bool || v is bool?);

            if (!valid)
            {
                return false;
            }

            // A single non-true value has no rest to satisfy, so it gives false.
            if(values.Count() < 2)
            {
                return false;
            }

            // For example, {false, true, true} gives true and {null, true, false} gives false.
            for (uint i = 1; i < values.Count(); i++)
            {
                if (!(values[i] as bool? ?? false))
                {
                    return false;
                }
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
