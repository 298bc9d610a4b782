/*
 * WPF validation rule that fails with "Field is required." when the value is null, empty or
 * whitespace after ToString.
 */
using System.Windows.Controls;
using System.Globalization;

namespace shortcut._ValidationRules
{
    public class NotEmptyValidationRule : ValidationRule
    {
        public override ValidationResult
          Validate(object value, CultureInfo cultureInfo)
        {
            if (string.IsNullOrWhiteSpace((value ?? "").ToString()))
                return new ValidationResult(false, "Field is required.");

            return ValidationResult.ValidResult;
        }
    }
}
