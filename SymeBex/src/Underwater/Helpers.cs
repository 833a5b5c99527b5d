/*
 * Static helpers that clamp and rescale integers.
 */
using System;
using SymeBex.Helpers;

namespace SymeBex.Underwater
{
    public static class Helpers
    {
        /// <summary>
        /// One step is 3 ms, so MSToStep(100) gives 33, from 33.33 rounded.
        /// </summary>
        private const double MS_STEP = 3;

        #region VALIDATION
        /// <summary>
        /// Clamps to [min, max], 0–100 by default: 150 gives 100 and -5 gives 0.
        /// </summary>
        public static int Validate(int value, int min = 0, int max = 100)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static decimal ConvertToMW(int number)
        {
            // Divides by 1000: 2500 gives 2.5.
            return (number * ((decimal)1/1000));
        }

        public static int PercentToStep(int percent)
        {
            // Scales 0–100 onto 0–255 without clamping; 50 gives 127.5, which rounds to even, 128.
            return Convert.ToInt32(Math.Round(((double)percent / 100) * 255)); ;
        }

        public static int MSToStep(int timeMS)
        {
            return Convert.ToInt32(Math.Round(timeMS / MS_STEP));
        }
        #endregion
    }
}
