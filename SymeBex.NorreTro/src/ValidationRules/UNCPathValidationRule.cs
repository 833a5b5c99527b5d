/*
 * Checks bound text as a UNC path through Paths.IsValidUNCPath and shows that helper's own error
 * text when the check fails.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using SoldeNia.Standard.Helpers;

namespace SymeBex.NorreTro.ValidationRules
{
    public class UNCPathValidationRule: ValidationRule
    {
        public Type ValidationType { get; set;}

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string stringValue=Convert.ToString(value);

            // Empty or null input fails before ValidationType is read.
            if (string.IsNullOrEmpty(stringValue)) return new ValidationResult(false, "Value cannot be empty string");

            switch (this.ValidationType.Name)
            {
                case "String":
                    // The helper's out error becomes the failure message, so the user-visible
                    // wording comes from Paths and not from this class.
                    if (Paths.IsValidUNCPath(stringValue, out var error)==false) return new ValidationResult(false, error);
                    break;

                default:
                    throw new System.InvalidCastException(ValidationType.Name + " is not supported");
            }

            return new ValidationResult(true, null);
        }
    }
}
