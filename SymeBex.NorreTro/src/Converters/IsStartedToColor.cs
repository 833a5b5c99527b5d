/*
 * Picks a themed brush from application resources by a nullable started flag: the disabled text
 * brush for null, the accent brush for true and the normal text brush for false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class IsStartedToColor : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The as-cast also yields null for non-bool values, so they get the disabled brush
            // too.
            bool? isStarted = value as bool?;
            switch (isStarted)
            {
                case null:
                    // FindResource throws if the key is missing, and the as-cast gives null if the
                    // resource is not a Brush.
                    return Application.Current.FindResource("ButtonTextDisabled") as System.Windows.Media.Brush;
                default:
                    if (isStarted is true)
                    {
                        return Application.Current.FindResource("AccentBrush") as System.Windows.Media.Brush;
                    }
                    break;
            }
            return Application.Current.FindResource("ButtonText") as System.Windows.Media.Brush;
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
