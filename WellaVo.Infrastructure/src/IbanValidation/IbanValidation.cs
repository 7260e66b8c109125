/*
 * Holds per-country IBAN format data and a valid/message result type, and plugs IBAN checking into
 * WPF binding validation. The rule treats null or empty input as valid and hands every other
 * value, as a string, to IbanValidator.CheckIban. A failed check becomes one fixed error message.
 */
using System.Globalization;
using System.Windows.Controls;

namespace WellaVo.Infrastructure.IbanValidation
{
    /// <summary>
    /// Describes one country's IBAN format: its code, total length, a regex for the structure, a
    /// flag and a sample value.
    /// </summary>
    public class IbanData
    {
        public IbanData()
        {
        }

        /// <summary>
        /// Fills all five properties in one step; the parameterless constructor leaves them at
        /// their defaults.
        /// </summary>
        public IbanData(string countryCode, int lenght, string regexStructure, bool isEU924, string sample) : this()
        {
            CountryCode = countryCode;
            Lenght = lenght;
            RegexStructure = regexStructure;
            IsEU924 = isEU924;
            Sample = sample;
        }

        public string CountryCode { get; set; }
        public int Lenght { get; set; }
        public string RegexStructure { get; set; }
        public bool IsEU924 { get; set; }
        public string Sample { get; set; }
    }

    public class StatusData
    {
        public StatusData(bool isValid, string message)
        {
            IsValid = isValid;
            Message = message;
        }

        public bool IsValid { get; set; }
        public string Message { get; set; }
    }

    public class IbanValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return ValidationResult.ValidResult;
            }

            // Any non-string value is checked through its ToString text.
            string iban = value.ToString();
            if (string.IsNullOrEmpty(iban))
            {
                return ValidationResult.ValidResult;
            }

            var result = IbanValidator.CheckIban(iban, true);
            if (result.IsValid)
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                // The checker's own Message is not passed on, so the user always sees the same
                // text whatever the cause.
                return new ValidationResult(result.IsValid, "Invalid IBAN");
            }

        }
    }
}
