/*
 * Accepts bound text that passes either the UNC check or the Windows path check, and rejects empty
 * or null input.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using SoldeNia.Standard.Helpers;

namespace SymeBex.NorreTro.ValidationRules
{
    public class WindowsOrUNCPathValidationRule : ValidationRule
    {
        public Type ValidationType { get; set;}

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var stringValue=Convert.ToString(value);

            // Empty input fails before ValidationType is read, which is the only difference from
            // the allow-empty variant.
            if(string.IsNullOrEmpty(stringValue))
            {
                return new ValidationResult(false, "Value cannot be empty string");
            }

            switch(this.ValidationType.Name)
            {
                case "String":
                    // Both checks run every time, and the UNC helper's error text is discarded in
                    // favour of one combined message.
                    var uncmatch = Paths.IsValidUNCPath(stringValue, out var error);
                    var windowsmatch = Paths.IsLegalPath(stringValue, FileSystem.Windows);

                    // Passing either check is enough; the input is rejected only when both fail.
                    if(!(windowsmatch || uncmatch))
                    {
                        return new ValidationResult(false, "Path does not conform to UNC or Windows formats");
                    }
                    break;

                default:
                    throw new System.InvalidCastException(ValidationType.Name + " is not supported");
            }

            return new ValidationResult(true, null);
        }
    }
}
