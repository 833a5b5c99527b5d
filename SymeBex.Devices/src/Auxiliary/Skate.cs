/*
 * Reads a leading temperature reading such as "23.5C" for a device whose commands come from its
 * help XML file.
 */
using System.Text.RegularExpressions;
using SymeBex.Settings;

namespace SymeBex.Devices.Auxiliary
{
    public class Skate : SoldeNiaDevice
    {
        public Skate() : this(new SubCXDoc(@"Help\Skate Help.xml")) { }
        public Skate(Settings.Interfaces.ISettingsService commandLibrary) : base(commandLibrary, "Skate") { }

        public override bool ConvertTemperature(string input, out decimal temp)
        {
            temp = 0;
            var regex = @"^\d+.\d{1}C";
            // The pattern's last character is cut off before matching, so the trailing C is not
            // needed and "23.5C" matches "23.5".
            var match = Regex.Match(input, regex.Substring(0, regex.Length-1));
            if (match.Success)
                return decimal.TryParse(match.Value, out temp);

            return false;
        }
    }
}
