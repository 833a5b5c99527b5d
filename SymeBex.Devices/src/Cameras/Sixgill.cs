/*
 * A device named "Sixgill" that loads its commands from an XML file; its temperature conversion
 * reports no value.
 */
using System;

namespace SymeBex.Devices.Cameras
{
    public class Sixgill : SoldeNiaDevice
    {
        public Sixgill()
            : this(new SymeBex.Settings.SubCXDoc(@"SixgillCommands.xml"), "Sixgill")
        {
        }

        public Sixgill(Settings.Interfaces.ISettingsService commandLibrary, string deviceName)
            : base(commandLibrary, deviceName)
        {
        }

        public override bool ConvertTemperature(string input, out decimal temperature)
        {
            temperature = 0;
            // Every input gives temperature 0 and false, with a note written to the console.
            Console.WriteLine("Implement temperature for Sixgill");
            return false;
        }
    }
}
