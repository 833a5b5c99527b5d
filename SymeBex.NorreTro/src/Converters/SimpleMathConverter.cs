/*
 * Applies a one-step integer operation to a bound int, where the parameter string holds an
 * operator character followed by the operand, such as "+5" or "/2".
 */
using System;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class SimpleMathConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only an int value with a string parameter is handled; any other input, or an unknown
            // operator, falls through to the exception below.
            if (value is int intValue && parameter is string operation)
            {
                // An empty parameter makes Substring throw before the switch is reached.
                switch (operation.Substring(0, 1)) // first char represents the operation type
                {
                    case "+":
                        // The compound assignment changes only the local copy, whose new value is
                        // returned; a non-numeric operand such as "+x" makes int.Parse throw.
                        return intValue += int.Parse(operation.Substring(1)); // rest is the number value
                    case "-":
                        return intValue -= int.Parse(operation.Substring(1));
                    case "*":
                        return intValue *= int.Parse(operation.Substring(1));
                    case "/":
                        // Integer division truncates toward zero, so 7 with "/2" gives 3; "/0"
                        // throws DivideByZeroException.
                        return intValue /= int.Parse(operation.Substring(1));
                    default:
                        break;
                }
            }
            throw new ArgumentException("The argument must be a number and parameter must be a string representing an operation and number (ex: -6, *3)");
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
