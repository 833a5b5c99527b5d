/*
 * Multi-value converter giving Visible when the first value is true, or when every value is a
 * bool, there are at least two, and all after the first are true; otherwise Collapsed. Converting
 * back throws NotImplementedException.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters {
    public class FirstTrueOrAllTheRestToVisibility : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // An empty array collapses and also avoids indexing values[0].
            if (values.Count()==0) return Visibility.Collapsed;
            var first = values[0];
            bool isBoolOrNullable = first is bool || first is bool?;
            if(first as bool? == true)
                return Visibility.Visible;
            else {
                // A boxed null fails both checks, so any null value collapses. Example: [false,
                // true, true] gives Visible, [false, true, null] gives Collapsed.
                isBoolOrNullable = values.All(v => v is bool || v is bool?);
                if(!isBoolOrNullable)
                    return Visibility.Collapsed;
                if(values.Count() < 2)
                    return Visibility.Collapsed;
                for (uint i = 1; i < values.Count(); i++) {
                    if(!(values[i] as bool? == true))
                        return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
