/*
 * Small static helpers to clamp an int into a range and to test whether a value converts to Int32.
 */
using System;

namespace SymeBex.Helpers
{
    public class Numbers
    {
        public static int Validate(int value, int min = 0, int max = 100)
        {
            // Clamps: with the defaults, -5 gives 0, 150 gives 100 and 42 stays 42.
            if (value < min) value = min; //prevent out of bounds values
            else if (value > max) value = max;
            return value;
        }
        public static bool IsInt(object value)
        {
            try
            {
                // "9600" passes; "96k" or "9.6" throws a FormatException and gives false.
                Convert.ToInt32(value);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
