/*
 * Converts between a TimeSpan and a whole count of minutes, milliseconds, seconds or hours, with
 * the unit passed as the converter parameter.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters;

public class TimeSpanToIntConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // An int passes through unchanged without any parameter check.
        if (value.GetType() == typeof(int))
            return (int)value;

        var p = parameter.ToString();
        var isParameterValid = Regex.Match(p ?? string.Empty, "\\b(m|ms|s|h)\\b").Success;
        if (!isParameterValid)
            throw new ArgumentException("Please only use: m, ms, s, h");

        var ts = (TimeSpan)value;
        // The total is truncated toward zero, so 90 seconds with "m" is 1.5 minutes, returned as
        // 1.
        var timeValue = p == "m" ? ts.TotalMinutes :
            p == "ms" ? ts.TotalMilliseconds :
            p == "s" ? ts.TotalSeconds :
            ts.TotalHours;
        return (int) timeValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var i = (int) value;

        var p = parameter.ToString();
        var isParameterValid = Regex.Match(p ?? string.Empty, "\\b(m|ms|s|h)\\b").Success;
        if (!isParameterValid)
            throw new ArgumentException("Please only use: m, ms, s, h");

        // Any parameter that passes the word-boundary check but is not exactly m, ms or s is
        // converted as hours.
        return p == "m" ? TimeSpan.FromMinutes(i) :
            p == "ms" ? TimeSpan.FromMilliseconds(i) :
            p == "s" ? TimeSpan.FromSeconds(i) :
            TimeSpan.FromHours(i);
    }
}
