using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class SerialAddressVisibilityConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Count() != 2)
            {
                throw new ArgumentException("SerialAddressVisibilityConverter takes two and only two values. (SerialAddress first)");
            }
            var portNames = (string)values[0]; // System.IO.Ports.SerialPort.GetPortNames()
            var portInUse = (string)values[1]; // actual port in use

            // The view stays hidden when no port is in use, or when the port list is non-empty and
            // does not name the port as a whole word ("COM1" is not in "COM10"). An empty list
            // shows it.
            return string.IsNullOrEmpty(portInUse)
                ? Visibility.Hidden
                : !string.IsNullOrEmpty(portNames) && Regex.IsMatch(portNames, @"\b" + Regex.Escape(portInUse) + @"\b") == false ? Visibility.Hidden : Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
