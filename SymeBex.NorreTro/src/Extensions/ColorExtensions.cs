/*
 * Parses a colour string of 3, 4, 6 or 8 hex digits, with no leading '#', into a WPF Color. Alpha
 * comes first in the 4- and 8-digit forms and is 255 in the others.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace SymeBex.NorreTro.Extensions;

public static class ColorExtensions
{
    public static Color FromHex(this Color col, string hexColor)
    {
        // An empty string passes this check, since All is true when there are no characters, and
        // then fails the length check below. A leading '#' fails here.
        if (!hexColor.All(Uri.IsHexDigit))
        {
            throw new Exception("Invalid hex code.");
        }

        var red = 0;
        var green = 0;
        var blue = 0;
        var alpha = 255;
        if (hexColor.Length == 3)
        {
            // A single digit is widened to a byte by multiplying by 17, which repeats the digit:
            // 'A' is 10, and 10 × 17 = 170, which is 0xAA. 'F' gives 255.
            red = int.Parse(hexColor.Substring(0, 1), NumberStyles.HexNumber) * 17;
            green = int.Parse(hexColor.Substring(1, 1), NumberStyles.HexNumber) * 17;
            blue = int.Parse(hexColor.Substring(2, 1), NumberStyles.HexNumber) * 17;
        }
        else if (hexColor.Length == 4)
        {
            alpha = int.Parse(hexColor.Substring(0, 1), NumberStyles.HexNumber) * 17;
            red = int.Parse(hexColor.Substring(1, 1), NumberStyles.HexNumber) * 17;
            green = int.Parse(hexColor.Substring(2, 1), NumberStyles.HexNumber) * 17;
            blue = int.Parse(hexColor.Substring(3, 1), NumberStyles.HexNumber) * 17;
        }
        else if (hexColor.Length == 6)
        {
            red = int.Parse(hexColor.Substring(0, 2), NumberStyles.HexNumber);
            green = int.Parse(hexColor.Substring(2, 2), NumberStyles.HexNumber);
            blue = int.Parse(hexColor.Substring(4, 2), NumberStyles.HexNumber);
        }
        else if (hexColor.Length == 8)
        {
            // Eight digits are read as AARRGGBB, so "80FF0000" gives red with alpha 128.
            alpha = int.Parse(hexColor.Substring(0, 2), NumberStyles.HexNumber);
            red = int.Parse(hexColor.Substring(2, 2), NumberStyles.HexNumber);
            green = int.Parse(hexColor.Substring(4, 2), NumberStyles.HexNumber);
            blue = int.Parse(hexColor.Substring(6, 2), NumberStyles.HexNumber);
        }
        else
        {
            throw new Exception("Invalid hex code length. Please supply 3, 4, 6 or 8 characters");
        }

        return Color.FromArgb((byte)alpha, (byte)red, (byte)green, (byte)blue);
    }
}
