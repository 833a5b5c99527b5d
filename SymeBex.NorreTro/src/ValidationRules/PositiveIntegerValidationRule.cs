/*
 * Checks that input is an integer greater than zero, converting the value to text first. Text is
 * parsed only when ValidationType is named String; any other type throws InvalidCastException, so
 * ValidationType must be set.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace SymeBex.NorreTro.ValidationRules {
    public class PositiveIntegerValidationRule : ValidationRule {
        public Type ValidationType { get; set; }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo) {

            // Convert.ToString turns null into an empty string, which the next check rejects.
            string validationString = Convert.ToString(value);

            if (string.IsNullOrEmpty(validationString))
                return new ValidationResult(false, "Value cannot be null or empty.");
            switch (ValidationType.Name) {
                case nameof(String):
                    // Example: "12" passes; "0" and "-3" fail; "abc" and "2147483648" fail
                    // TryParse and reach the same message below.
                    if (int.TryParse(validationString, out int intValue))
                        return intValue >0 ? new ValidationResult(true, null) : new ValidationResult(false, "Value must be a positive integer.");
                    break;
                default:
                    throw new InvalidCastException($"{ValidationType.Name} is not supported");
            }
            return new ValidationResult(false, "Value must be a positive integer.");
        }
    }
}
