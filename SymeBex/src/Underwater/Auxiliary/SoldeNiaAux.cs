using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SymeBex.Underwater.Auxiliary
{
    /// <summary>
    /// Auxiliary device whose commands come from its help XML file.
    /// </summary>
    public class Aquorea : SoldeNiaDevice
    {
        #region Constructor
        public Aquorea() : this(new SubCXDoc("Help\\Aquorea Help.xml")) { }

        string address = "";
        public Aquorea(ISettingsService commandLibrary) :
            base(commandLibrary, "Aquorea") { }
        #endregion

        public override bool ConvertTemperature(string input, out decimal temp)
        {
            //It could have multiple Temp entries, but ignore those and just get the first one
            temp = 0;
            // Reads only the first "Temp=" entry and takes whole degrees, so "Temp=21 Temp=19"
            // gives 21.
            Match m = Regex.Match(input, @"Temp=\d+");
            if (m.Success)
                if (decimal.TryParse(Regex.Match(m.Value, @"\d+").Value, out temp))
                    return true;

            return false;
        }
        
    }

    public class Skate : SoldeNiaDevice
    {
        #region Constructor
        public Skate() : this(new SubCXDoc("Help\\Skate Help.xml")) { }

        public Skate(ISettingsService commandLibrary) :
            base(commandLibrary, "Skate") { }
        #endregion

        /// <summary>
        /// Reads a temperature that opens the reply, such as "12.5C", which gives 12.5.
        /// </summary>
        public override bool ConvertTemperature(string input, out decimal temp)
        {
            
            //There is only one temperature entry, should be validated the same as a 1Cam
            temp = 0;
            const string RAW_REGEX = @"^\d+.\d{1}C";
            // Dropping the final C leaves "^\d+.\d{1}", whose unescaped dot matches any character,
            // so the match is not required to end in C.
            Match m = Regex.Match(input, RAW_REGEX.Substring(0, RAW_REGEX.Length - 1)); //take off the trailing C
            if (m.Success && decimal.TryParse(m.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp))
                return true;

            return false;
        }
    }
}
