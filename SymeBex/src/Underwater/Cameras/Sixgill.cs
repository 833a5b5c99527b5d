/*
 * Device type named Sixgill whose commands come from SixgillCommands.xml and whose temperature
 * conversion never yields a value.
 */
using System;

using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Underwater;
using SymeBex.Communicators.Interfaces;
using SymeBex.Communicators;
using SymeBex.Interfaces;

namespace SymeBex.Underwater.Cameras
{
    public class Sixgill : SoldeNiaDevice
    {
        #region Constructor
        public Sixgill() : 
            this(new SubCXDoc("SixgillCommands.xml"), "Sixgill") { }

        public Sixgill(ISettingsService commandLibrary, string deviceName) :
            base(commandLibrary, deviceName) { }
        #endregion


        /// <summary>
        /// Every input gives false and 0, and each call writes a console line.
        /// </summary>
        public override bool ConvertTemperature(string input, out decimal temperature)
        {
            temperature = 0;
            Console.WriteLine("Implement temperature for Sixgill");
            return false;
        }
    }
}
