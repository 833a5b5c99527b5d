/*
 * Accepts non-empty text that IPAddress.TryParse reads as an address, and rejects empty or null
 * input.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace SymeBex.NorreTro.ValidationRules
{
    public class IPAddressValidationRule: ValidationRule
    {
        public Type ValidationType { get; set;}

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string stringValue=Convert.ToString(value);

            if(string.IsNullOrEmpty(stringValue))
            {
                return new ValidationResult(false, "Value cannot be empty string");
            }

            // No shape check comes first, so any form TryParse accepts passes, IPv6 such as "::1"
            // included; any type name other than String throws.
            return this.ValidationType.Name switch
            {
                "String" => new ValidationResult(System.Net.IPAddress.TryParse(stringValue, out _), "Not a valid IP Address"),
                _ => throw new System.InvalidCastException(ValidationType.Name + " is not supported")
            };
        }
    }
}
