/*
 * Clamps and rescales integer settings for device commands.
 */
using System;

namespace SymeBex.Devices
{
    public static class Helpers
    {
        /// <summary>
        /// Validate an int within range (0-100 by default).
        /// </summary>
        public static int Validate(int value, int min = 0, int max = 100)
        {
            // Clamps to the range, so 150 gives 100 and -5 gives 0 with the defaults.
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        /// <summary>
        /// Convert 1000 = 1000 mW = 1 W to 1
        /// </summary>
        public static decimal ConvertToMW(int number)
        {
            return number * 0.001m;
        }

        public static int PercentToStep(int percent)
        {
            // Scales 0-100 to 0-255 with banker's rounding: 50 gives 127.5, which rounds to 128.
            return Convert.ToInt32(Math.Round((percent / 100.0) * 255));
        }

        public static int MSToStep(int timeMS)
        {
            // No clamping is done: 10 ms gives 3.33, which rounds to 3.
            return Convert.ToInt32(Math.Round(timeMS / 3.0));
        }
    }
}
