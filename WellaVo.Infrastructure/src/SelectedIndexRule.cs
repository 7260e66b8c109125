/*
 * WPF validation rule for a selected index: any non-null int of zero or more passes, and failures
 * carry the same localized message as SelectedIdRule.
 */
using System.Globalization;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public class SelectedIndexRule : ValidationRule
    {
        public SelectedIndexRule()
        {
        }

        public SelectedIndexRule(ValidationStep validationStep, bool validatesOnTargetUpdated)
            : base(validationStep, validatesOnTargetUpdated)
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult invalid = new ValidationResult(false,
                LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SelectedRuleValidation"));

            if (value == null)
                return invalid;

            // Zero is a valid index here, unlike in SelectedIdRule. The value -1, which WPF
            // selectors use for no selection, is rejected.
            if ((int)value < 0)
                return invalid;

            return new ValidationResult(true, null);
        }
    }
}
