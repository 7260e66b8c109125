/*
 * WPF validation rule that passes a value only if its text matches RegexExpression, which by
 * default is one or more uppercase ASCII letters or digits.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace WellaVo.Infrastructure
{
    public class NumberPlateValidator : ValidationRule
    {
        private string regexExpression = "^[A-Z0-9]+$";

        public string RegexExpression
        {
            get { return regexExpression; }
            set { regexExpression = value; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var ret = new ValidationResult(true, null);
            // Null is tested as an empty string, which fails the default pattern. The match is
            // case-sensitive, so "ab12" fails while "AB12" passes.
            if (!Regex.IsMatch((value ?? string.Empty).ToString(), regexExpression))
            {
                ret = new ValidationResult(false, "Validation error.");
            }
            return ret;
        }
    }
}
