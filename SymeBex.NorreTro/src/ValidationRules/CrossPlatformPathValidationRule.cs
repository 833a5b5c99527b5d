/*
 * Checks that bound text is a legal full path under cross-platform rules, and rejects empty or
 * null input in every case.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using SoldeNia.Standard.Helpers;

namespace SymeBex.NorreTro.ValidationRules
{
    public class CrossPlatformPathValidationRule: ValidationRule
    {
        public Type ValidationType { get; set;}

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string stringValue=Convert.ToString(value);

            // Empty input fails before ValidationType is read, so an unset type does not throw
            // here.
            if(string.IsNullOrEmpty(stringValue))
            {
                return new ValidationResult(false, "Value cannot be empty string");
            }

            // Only String is supported; any other type name throws InvalidCastException rather
            // than returning a failure.
            switch(this.ValidationType.Name)
            {
                case "String":
                    return Paths.IsLegalPath(stringValue, FileSystem.CrossPlatform)
                        ?new ValidationResult(true, null)
                        :new ValidationResult(false, "Illegal characters found in string");

                default:
                    throw new System.InvalidCastException(ValidationType.Name + " is not supported");
            }
        }
    }
}
