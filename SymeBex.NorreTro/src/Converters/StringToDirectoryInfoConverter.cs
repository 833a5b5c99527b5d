/*
 * Wraps a bound path string in a DirectoryInfo and returns its full path on the way back; the
 * directory does not have to exist.
 */
using System.IO;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    internal class StringToDirectoryInfoConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new DirectoryInfo(value.ToString());
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // FullName is absolute, so a relative input comes back resolved against the current
            // directory.
            return ((DirectoryInfo)value).FullName;
        }
    }
}
