/*
 * Maps a camera state enum value to a fixed WPF brush for one-way bindings, with white for
 * anything without its own case; converting back is not supported.
 */
using SymeBex.NorreTro.Resources.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class CameraStateToColor : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The cast accepts a boxed CameraStates or null, and a value of an unrelated type such
            // as a string throws InvalidCastException here.
            var state = (CameraStates?)value;
            switch (state)
            {
                case CameraStates.Photo:
                    return System.Windows.Media.Brushes.Cyan;
                case CameraStates.Recording:
                    return System.Windows.Media.Brushes.Red;
                case CameraStates.Standby:
                    return System.Windows.Media.Brushes.Lime;
                case CameraStates.Busy:
                    return System.Windows.Media.Brushes.Crimson;
                case CameraStates.FocusLock:
                    return System.Windows.Media.Brushes.Gold;
                case CameraStates.Waiting4Record:
                    return System.Windows.Media.Brushes.Yellow;
                case CameraStates.Unknown:
                    return System.Windows.Media.Brushes.Purple;
                case CameraStates.NoConnection:
                    return System.Windows.Media.Brushes.Orange;
                // Reached for a null value and for any numeric state outside the named cases
                // above.
                default:
                    return System.Windows.Media.Brushes.White;
            }
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
