/*
 * WPF value converters wrapping the FractionToNanoSeconds helper, creating a fresh helper on every
 * call. FractionToNanoSecondsConverter forwards Convert to the helper's TryConvert and ConvertBack
 * to its TryConvertBack. NanoSecondsToFractionConverter runs the same helper in the opposite
 * direction and also serves the IPropertyConverter pair by calling its own Convert and
 * ConvertBack. The helper's success flag is not read; its out value is returned as is.
 */
using SymeBex.Converters;
using SymeBex.Interfaces;
using System;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class FractionToNanoSecondsConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SymeBex.Converters.FractionToNanoSeconds converter = new SymeBex.Converters.FractionToNanoSeconds();
            object obj;

            converter.TryConvert(value, out obj);

            // The helper's result must be a boxed double, or the unboxing cast throws; the
            // narrowing to long truncates toward zero, so 1.9 becomes 1.
            return (long)(double)obj;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SymeBex.Converters.FractionToNanoSeconds converter = new SymeBex.Converters.FractionToNanoSeconds();
            object obj;
            converter.TryConvertBack(value, out obj);
            return obj;
        }

        #endregion IValueConverter
    }

    public class NanoSecondsToFractionConverter : IValueConverter, IPropertyConverter
    {
        public string Format => throw new System.NotImplementedException();

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SymeBex.Converters.FractionToNanoSeconds converter = new SymeBex.Converters.FractionToNanoSeconds();
            object obj;
            converter.TryConvertBack(value, out obj);
            return obj;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SymeBex.Converters.FractionToNanoSeconds converter = new SymeBex.Converters.FractionToNanoSeconds();
            object obj;

            converter.TryConvert(value, out obj);

            return obj;
        }

        public bool TryConvert(object data, out object value)
        {
            // Target type, parameter and culture are passed as null, which works because Convert
            // reads none of them.
            value = Convert(data, null, null, null);
            return true;
        }

        public bool TryConvertBack(object data, out object value)
        {
            value = ConvertBack(data, null, null, null);
            return true;
        }
    }
}
