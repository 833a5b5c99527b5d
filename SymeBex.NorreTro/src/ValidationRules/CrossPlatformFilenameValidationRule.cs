/*
 * Checks that bound text is a legal file or folder name under the cross-platform rules of
 * Paths.IsLegalFileOrFolderName, with AllowEmpty deciding whether empty or null input passes.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using SoldeNia.Standard.Helpers;

namespace SymeBex.NorreTro.ValidationRules
{
    public class CrossPlatformFilenameValidationRule : ValidationRule
    {
        public Type ValidationType { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var stringValue = Convert.ToString(value);

            // This test runs before ValidationType is read, so empty input is settled even when no
            // type is set.
            if (string.IsNullOrEmpty(stringValue))
            {
                if (AllowEmpty) 
                    return new ValidationResult(true, null);

                return new ValidationResult(false, "Value cannot be empty string");
            }

            // Any type name other than String throws rather than failing validation.
            switch (this.ValidationType.Name)
            {
                case "String":
                    return Paths.IsLegalFileOrFolderName(stringValue, FileSystem.CrossPlatform)
                            ? new ValidationResult(true, null)
                            : new ValidationResult(false, "Illegal characters found in string");
                default:
                    throw new System.InvalidCastException(ValidationType.Name + " is not supported");
            }
        }

        /// <summary>
        /// Defaults to false, so empty input fails unless the rule sets it.
        /// </summary>
        public bool AllowEmpty { get; set; } = false;
    }
}
