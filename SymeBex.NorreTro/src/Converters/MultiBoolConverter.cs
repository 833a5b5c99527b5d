/*
 * Multi-binding converter that gives true only when every bound value is true; an empty set gives
 * true, and any unset value gives false.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    /// <summary>
    /// Multi boolean to bool converter
    /// </summary>
    public class MultiBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //unset values are not good. 
            if (value.Any(v => v.GetType() == System.Windows.DependencyProperty.UnsetValue.GetType()))
            {
                return false;
            }
            // Any remaining value that is not a bool throws InvalidCastException here.
            bool[] values = value.Cast<bool>().ToArray();
            return !values.Contains(false);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
