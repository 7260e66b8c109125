// Stand-in for DataAnnotationsExtensions' MinAttribute (DataAnnotationsExtensions is not served):
// a validation attribute that accepts a number no smaller than its minimum.
namespace DataAnnotationsExtensions
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Globalization;

    /// <summary>
    /// Validates that a numeric value is greater than or equal to Minimum. A null value is valid;
    /// [Required] is what rejects it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class MinAttribute : ValidationAttribute
    {
        public MinAttribute(int minimum)
            : base("The field {0} must be greater than or equal to {1}.")
        {
            this.Minimum = minimum;
        }

        public double Minimum { get; private set; }

        public override string FormatErrorMessage(string name)
        {
            return string.Format(CultureInfo.CurrentCulture, this.ErrorMessageString, name, this.Minimum);
        }

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return true;
            }

            double number;
            try
            {
                number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException)
            {
                return false;
            }

            return number >= this.Minimum;
        }
    }
}
