/*
 * WPF validation rule that treats a value as a selected id only when it is a boxed int greater
 * than zero. Anything else fails with a localized message.
 */
using System.Globalization;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public class SelectedIdRule : ValidationRule
    {
        public SelectedIdRule()
        {
        }

        /// <summary>
        /// Passes the validation step and target-update flag through to ValidationRule.
        /// </summary>
        public SelectedIdRule(ValidationStep validationStep, bool validatesOnTargetUpdated)
            : base(validationStep, validatesOnTargetUpdated)
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult invalid = new ValidationResult(false,
                LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SelectedRuleValidation"));

            if (!(value is int))
                return invalid;

            if ((int)value <= 0)
                return invalid;

            return new ValidationResult(true, null);
        }
    }
}
