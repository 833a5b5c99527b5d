/*
 * Checks bound text so that it holds only letters, digits and whitespace, and accepts empty or
 * null input.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace SymeBex.NorreTro.ValidationRules
{
    public class AlphanumericValidationRule: ValidationRule
    {
        public Type ValidationType { get; set;}

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string stringValue=Convert.ToString(value);

            // Convert.ToString turns null into an empty string, so null and empty both pass before
            // ValidationType is read.
            if(string.IsNullOrEmpty(stringValue))
            {
                return new ValidationResult(true, null);
            }

            // Only a ValidationType named String is handled; any other type throws
            // InvalidCastException instead of returning a failed result.
            switch(this.ValidationType.Name)
            {
                case "String":
                    // The letter ranges are ASCII only, while \s also admits tabs and line breaks:
                    // "ab 12" passes, "a-b" and "é" fail.
                    return System.Text.RegularExpressions.Regex.Match(stringValue,@"^[0-9A-Za-z\s]+$").Success
                        ?new ValidationResult(true, null)
                        :new ValidationResult(false, "Value can contain only letters, numbers, and spaces");

                default:
                    throw new System.InvalidCastException(ValidationType.Name + " is not supported");
            }
        }
    }
}
