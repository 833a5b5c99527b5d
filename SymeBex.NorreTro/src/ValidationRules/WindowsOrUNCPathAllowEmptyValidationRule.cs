/*
 * Accepts bound text that passes either the UNC check or the Windows path check, and accepts empty
 * or null input in every case.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using SoldeNia.Standard.Helpers;

namespace SymeBex.NorreTro.ValidationRules
{
    public class WindowsOrUNCPathAllowEmptyValidationRule : ValidationRule
    {
        public Type ValidationType { get; set;}

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var stringValue=Convert.ToString(value);

            // Empty input passes with string.Empty as its error content instead of null, and
            // ValidationType is never read for it.
            if (string.IsNullOrEmpty(stringValue)) return new ValidationResult(true, string.Empty);

            switch(this.ValidationType.Name)
            {
                case "String":
                    // Both checks run every time, and the UNC helper's error text is discarded; a
                    // failure shows only the combined message below.
                    var uncmatch = Paths.IsValidUNCPath(stringValue, out var error);
                    var windowsmatch = Paths.IsLegalPath(stringValue, FileSystem.Windows);

                    // Passing either check is enough; the input is rejected only when both fail.
                    if (!(windowsmatch || uncmatch))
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
