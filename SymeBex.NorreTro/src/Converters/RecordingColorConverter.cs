/*
 * Chooses a brush from application resources by recording state. Recording and Paused each get
 * their own brush. Any other state falls back to a text brush, or to a border brush when a
 * converter parameter is supplied.
 */
using SymeBex.Enums;
using System;
using System.Windows;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    [ValueConversion(typeof(RecordingStates), typeof(System.Windows.Media.Brush))]
    public class RecordingColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed RecordingStates; anything else makes this unboxing cast
            // throw.
            switch ((RecordingStates)value)
            {
                case RecordingStates.Recording:

                    {
                        // FindResource throws when the key is absent, so each key used here must
                        // be defined in the application's resources.
                        return (System.Windows.Media.Brush)Application.Current.FindResource("RecordBrush");
                    }

                case RecordingStates.Paused:

                    {
                        return (System.Windows.Media.Brush)Application.Current.FindResource("PauseBrush");
                    }
            }

            // Only the presence of a parameter matters; its value is never inspected.
            if (parameter is null)
            {
                // This resource is cast to SolidColorBrush, so it must be a solid brush and not
                // just any Brush.
                return (System.Windows.Media.SolidColorBrush)Application.Current.FindResource("ButtonText");
            }

            return (System.Windows.Media.Brush)Application.Current.FindResource("VideoBorderBrush");
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
