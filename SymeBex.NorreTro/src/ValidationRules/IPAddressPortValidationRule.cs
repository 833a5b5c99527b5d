/*
 * Accepts an address of four dotted digit runs with an optional ":port". A regex checks the shape,
 * the port is then range-checked, and IPAddress.TryParse checks the address.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace SymeBex.NorreTro.ValidationRules
{
    public class IPAddressPortValidationRule: ValidationRule
    {
        public Type ValidationType { get; set;}

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string stringValue=Convert.ToString(value);

            if(string.IsNullOrEmpty(stringValue))
            {
                return new ValidationResult(false, "Value cannot be empty string");
            }

            Match match;

            switch(this.ValidationType.Name)
            {
                case "String":
                    match = Regex.Match(stringValue,@"^(\d+\.\d+\.\d+\.\d+)(?::(\d+))?$");
                    if(!match.Success) return new ValidationResult(false, @"Not a valid IP Address");
                    break;

                default:
                    throw new System.InvalidCastException(ValidationType.Name + " is not supported");
            }

            // Group 2 is empty when no port was given. Otherwise the port must be plain digits no
            // greater than IPEndPoint.MaxPort (65535), so "70000" fails, and so does a digit run
            // too long for int.
            if (!string.IsNullOrEmpty(match.Groups[2].Value))
            {
                // Validate the port number
                if (!int.TryParse(match.Groups[2].Value, NumberStyles.None, CultureInfo.InvariantCulture, out var port) || port > System.Net.IPEndPoint.MaxPort) return new ValidationResult(false, @"Invalid port number");
            }

            return new ValidationResult(System.Net.IPAddress.TryParse(match.Groups[1].Value, out _), "Not a valid IP Address");
        }
    }
}
