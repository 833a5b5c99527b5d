/*
 * String helpers that print each character's numeric code in decimal or two-digit hex, space
 * separated, plus a converter between text and bool.
 */
using System;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class StringConverters
    {
        public delegate string StringConverter(string text);

        public string StringToDec(string text)
        {
            string result = "";

            // Each UTF-16 code is followed by a space, so "AB" yields "65 66 " with a trailing
            // space, and empty text yields "".
            foreach (char character in text)
            {
                result += Convert.ToInt32(character) + " ";
            }

            return result;
        }

        public string StringToHex(string text)
        {
            string result = "";

            foreach (char character in text)
            {
                // X2 pads to at least two uppercase hex digits, and wider codes print more digits:
                // 'é' gives "E9", '€' gives "20AC".
                result += Convert.ToInt32(character).ToString("X2") + " ";
            }

            return result;
        }
    }

    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null reads as "false"; Convert.ToBoolean accepts only "True" or "False" in any case
            // and throws on other text.
            return System.Convert.ToBoolean(value?.ToString() ?? "false");
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A bool comes back as "True" or "False", and null becomes "false".
            return value?.ToString() ?? "false";
        }
    }
}
