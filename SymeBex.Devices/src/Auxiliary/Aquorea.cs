/*
 * Reads a device temperature from text holding "Temp=" followed by digits, such as "Temp=42", for
 * a device that loads its commands from a help XML file.
 */
using System.Text.RegularExpressions;
using SymeBex.Settings;

namespace SymeBex.Devices.Auxiliary
{
    public class Aquorea : SoldeNiaDevice
    {
        string address = "";
        public Aquorea() : this(new SubCXDoc(@"Help\Aquorea Help.xml")) { }
        public Aquorea(Settings.Interfaces.ISettingsService commandLibrary) : base(commandLibrary, "Aquorea") { }

        public override bool ConvertTemperature(string input, out decimal temp)
        {
            temp = 0;
            // Only the whole digits are taken, so "Temp=42.5" gives 42.
            var match = Regex.Match(input, @"Temp=\d+");
            if (match.Success)
                return decimal.TryParse(Regex.Match(match.Value, @"\d+").Value, out temp);

            return false;
        }
    }
}
