/*
 * Converts a System.Drawing.Size to "WxH" text and back, with Size.Empty shown as "Auto".
 */
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class SizeToText : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Size.Empty is 0 by 0, so a zero size also displays as "Auto".
            if ((Size)value == Size.Empty)
            {
                return "Auto";
            }

            return $"{((Size)value).Width}x{((Size)value).Height}";
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value as string == "Auto")
            {
                return Size.Empty;
            }

            // The first digits-x-digits run anywhere in the text is taken, so "1920x1080" gives
            // 1920 and 1080; with no match the groups are empty and int.Parse throws.
            Match match = Regex.Match(value.ToString(), @"(\d+)x(\d+)");

            return new Size(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value));

        }
    }
}
