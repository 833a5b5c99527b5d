/*
 * Formats a time offset given in seconds as signed text with units, shown only while the bound
 * connection status is Connected. Both bound values must be present with the right types, or the
 * conversion throws. Magnitudes below 1 ms are shown in microseconds, up to 1000 ms in
 * milliseconds, above that in seconds, and beyond 1000 s only as a bound.
 */
using SoldeNia.Core.Desktop.MvvmHelpers;
using SymeBex.Connection.Helpers;
using SymeBex.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class FloatToTime : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {

            // Only the first two entries are checked; an array with fewer than two throws
            // IndexOutOfRangeException.
            if (!((value[0] != null && value[0] is float) && (value[1] != null && value[1] is ConnectionStatus)))
            {
                throw new InvalidCastException("FloatToTime requires float input and ConnectionStatus");
            }

            if ((ConnectionStatus)value[1] != ConnectionStatus.Connected)
            {
                return "N/A";
            }

            float toTime = (float)value[0];
            // Zero counts as positive.
            char sign = (toTime * 1000f) >= 0 ? '+' : '-';
            //convert to milliseconds and get abs val;
            float val = (toTime * 1000f) < 0 ? (toTime * 1000f)*-1f : toTime * 1000f;

            //if there's not enough info to get an offset, we respond with this
            if(val == 0)
            {
                // An offset of exactly zero is read as not yet measured.
                return $"Calculating...";
            }

            string units = null;
            // For example, 0.0004 s is 0.4 ms and prints "+400.0\tμs".
            if (val < 1f)
            {
                units = "μs";
                val = (val * 1000f);
            }
            else if (val > 1000f)
            {
                // Over a million milliseconds is over 1000 s, so only the direction is kept; -2000
                // s gives "<1000\ts".
                if (val > 1000000)
                {
                    return $"{((toTime * 1000f) >= 0 ? '>' : '<')}1000\ts";
                }
                units = "s";
                val = (val / 1000f);
            }
            else
            {
                units = "ms";
            }

            // The sign sits as a literal in the format while val is already positive, so -0.0025 s
            // prints "-2.5\tms"; the decimal separator follows the current thread culture.
            return val.ToString($"{sign}0.0") + $"\t{units}";
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
