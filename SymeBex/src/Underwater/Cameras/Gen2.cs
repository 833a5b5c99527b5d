/*
 * Device type that reads its commands from Gen2Commands.xml. Its default name, 1CamAlpha, follows
 * the space-stripped form DeviceFactory passes. It reads temperature from the first Temp:<digits>
 * value in its input.
 */
using System.Text.RegularExpressions;

using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Underwater;
using SymeBex.Communicators.Interfaces;
using SymeBex.Communicators;
using SymeBex.Interfaces;

namespace SymeBex.Underwater.Cameras
{
    public class Gen2 : SoldeNiaDevice
    {

        #region Constructor
        public Gen2() : this("1CamAlpha") { }

        public Gen2(string deviceName) : 
            this(new SubCXDoc("Gen2Commands.xml"), deviceName) { }

        public Gen2(ISettingsService commandLibrary, string deviceName) : 
            base(commandLibrary, deviceName) { }
        #endregion

        public override bool ConvertTemperature(string input, out decimal temp)
        {
            //It could have multiple Temp entries, but ignore those and just get the first one
            temp = 0;
            // Only the first match counts, so "Temp:41 Temp:39" gives 41, and decimals are cut, so
            // "Temp:21.5" gives 21. Input with no match leaves 0 and returns false.
            Match m = Regex.Match(input, @"Temp:\d+");
            if (m.Success)
                if (decimal.TryParse(Regex.Match(m.Value, @"\d+").Value, out temp))
                    return true;

            return false;
        }

    }
}
