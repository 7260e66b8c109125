/*
 * Checks the number series calculator on patterns where quoted text is fixed, YYYY is the current
 * year and # marks counter digits. It covers the step from one number to the next, the procedure's
 * first number, and the refusal of numbers and patterns that do not fit.
 */
namespace WellaVo.Tests
{
    using System;
    using WellaVo.NumberSeries;
    using Xunit;

    public class NumberSeriesCalculatorTests
    {
        [Fact]
        public void NextNumberOfAYearPatternCountsOnWithinTheYear()
        {
            var year = DateTime.Now.Year.ToString();
            var calculator = new NumberSeriesCalculator("\"INV\"YYYY####");

            Assert.True(calculator.IsPatternValid());
            Assert.Equal("INV" + year + "0042", calculator.GetNextNumber("INV" + year + "0041"));
        }

        [Fact]
        public void AHashInsideTheFixedTextIsNoPartOfTheCounter()
        {
            var calculator = new NumberSeriesCalculator("\"NO#\"####");

            Assert.True(calculator.IsPatternValid());
            // The # inside the quotes stays literal and only the four unquoted ones count, so 0041
            // becomes 0042.
            Assert.Equal("NO#0042", calculator.GetNextNumber("NO#0041"));
        }

        [Fact]
        public void TheProcedureGivesTheFirstNumberOfASeriesNotUsedYet()
        {
            System.Data.SqlTypes.SqlString next;
            WellaVo.NumberSeries.NumberSeries.GetNextNumber("\"INV\"####", System.Data.SqlTypes.SqlString.Null, 1, out next);

            Assert.Equal("INV0001", next.Value);
        }

        [Fact]
        public void NumbersThatDoNotFitThePatternAreRefused()
        {
            var calculator = new NumberSeriesCalculator("\"INV\"YYYY####");

            Assert.False(calculator.Validate("INV20260041X"));
            Assert.False(calculator.Validate("ABC20260041"));
            Assert.False(new NumberSeriesCalculator("YYYY").IsPatternValid());
            // Assert.Throws needs exactly Exception, so a subclass thrown here would fail the
            // test.
            Assert.Throws<Exception>(() => calculator.HasReachedSubPartEnd(" "));
        }
    }
}
