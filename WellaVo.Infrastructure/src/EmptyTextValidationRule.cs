/*
 * A WPF validation rule that fails for null, empty or whitespace-only text and for any non-string
 * value, with a message looked up by resource key through WPFLocalizeExtension.
 */
namespace WellaVo.Infrastructure
{
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Data;

    public class EmptyTextValidationRule : ValidationRule
    {
        public EmptyTextValidationRule()
        {
        }

        /// <summary>
        /// Passes the validation step and the target-update flag to the base rule.
        /// </summary>
        public EmptyTextValidationRule(ValidationStep validationStep, bool validatesOnTargetUpdated)
          : base(validationStep, validatesOnTargetUpdated)
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The as cast turns non-string values into null, so a boxed number also fails
            // validation.
            if (string.IsNullOrWhiteSpace(value as string))
            {
                return new ValidationResult(false, WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EmptyStringValidation", (IValueConverter)null, (object)null));
            }
            return ValidationResult.ValidResult;
        }
    }
}
