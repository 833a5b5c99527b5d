using System.Text.RegularExpressions;
using SymeBex.Settings;

namespace SymeBex.Devices.Cameras
{
    /// <summary>
    /// Shared camera class. The device name selects the bracketed altCmd entries, so it must match
    /// the tags in Gen2Commands.xml.
    /// </summary>
    public class Gen2 : SoldeNiaDevice
    {

        /// <summary>
        /// Step 1. Passes path to valid device command input xml file.
        /// </summary>
        public Gen2() : this("1CamAlpha") { }

        public Gen2(string deviceName) : this(new SubCXDoc(@"Gen2Commands.xml"), deviceName) { }

        /// <summary>
        /// Step 2. Passes <see cref="ISettingsService"/> to <see cref="SoldeNiaDevice"/>. 
        /// </summary>
        public Gen2(Settings.Interfaces.ISettingsService commandLibrary, string deviceName) : base(commandLibrary, deviceName) { }

        public override bool ConvertTemperature(string input, out decimal temp)
        {
            temp = 0;
            // Only the digits after "Temp:" are read, e.g. "Temp:128" gives 128. A decimal point
            // or minus sign is not captured.
            var match = Regex.Match(input, @"Temp:\d+");
            if (match.Success)
                return decimal.TryParse(Regex.Match(match.Value, @"\d+").Value, out temp);

            return false;
        }
    }
}
