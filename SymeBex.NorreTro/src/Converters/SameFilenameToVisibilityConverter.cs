/*
 * Shows an element only when two paths end in the same file name, taking the text after the last
 * backslash or forward slash of each.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class SameFilenameToVisibilityConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two values are required; any other count throws.
            if (values.Count() != 2)
            {
                throw new ArgumentException("SameFilenameToVisibilityConverter takes two and only two values.");
            }

            var path0 = values[0] as string;
            var path1 = values[1] as string;
            // With no separator, LastIndexOfAny gives -1, so the offset is 0 and the whole string
            // is the name; "C:\v\a.mp4" has its last separator at 4, giving offset 5 and "a.mp4".
            var file0offset = path0.LastIndexOfAny(new char[] { '\\', '/' }) + 1;
            var file1offset = path1.LastIndexOfAny(new char[] { '\\', '/' }) + 1;
            // A trailing separator gives an offset equal to Length and an empty name, so two paths
            // ending in separators compare as equal.
            var file0 = path0.Length >= file0offset ? path0.Substring(file0offset) : path0;
            var file1 = path1.Length >= file1offset ? path1.Substring(file1offset) : path1;

            // The string comparison is ordinal and case-sensitive, so "A.mp4" and "a.mp4" collapse
            // the element.
            return file0 == file1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
