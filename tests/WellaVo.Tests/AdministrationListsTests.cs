/*
 * Checks administration forms for payment terms, number series and measure units through their
 * view models alone, with no view attached. The payment terms test edits a code on the list's
 * form, then gives that form's edit object to the test form, so a code changed on either form
 * shows in the other. The read-only pattern test puts its series lines into the in-memory context
 * of InfrastructureTests.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Runtime.CompilerServices;
    using WellaVo.Administration;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using Xunit;

    public class AdministrationListsTests
    {
        static AdministrationListsTests()
        {
            // The number series test runs on InfrastructureTests' in-memory context, which its
            // static constructor prepares.
            RuntimeHelpers.RunClassConstructor(typeof(InfrastructureTests).TypeHandle);
        }

        [Fact]
        public void PaymentTermsCodeIsCheckedThenTestedWithAnInvoiceDate()
        {
            var form = new PaymentTermsFormViewModel { DataAction = DataAction.New };
            form.InitModel();
            // A new form starts with no code, so Check Code stays disabled until a code that
            // matches the terms pattern is typed.
            Assert.False(form.CheckCodeCommand.CanExecute());

            form.Code = "2/10 net 30";
            Assert.True(form.IsPatternValid);
            Assert.Null(form.ErrorPatternCode);
            Assert.True(form.CheckCodeCommand.CanExecute());

            form.Code = "net thirty";
            Assert.False(form.IsPatternValid);
            Assert.NotNull(form.ErrorPatternCode);
            Assert.False(form.CheckCodeCommand.CanExecute());

            form.Code = "2/10 net 30";

            // Check Code opens the test form on the form's own object, as typed.
            var test = new PaymentTermsTestFormViewModel { EditObject = form.EditObject };
            test.InitModel();
            test.InvoiceDate = new DateTime(2030, 3, 5);
            // 30 days after 5 March 2030 is 4 April. The code's single discount of 2 holds for 10
            // days from the invoice date, which gives 15 March.
            Assert.Equal(new DateTime(2030, 4, 4), test.PaymentDate);
            var discount = Assert.Single(test.DiscountDates);
            Assert.Equal(2, discount.Discount);
            Assert.Equal(new DateTime(2030, 3, 15), discount.Date);

            // The code changes on the shared object, and the invoice date is set after it, so the
            // form works from the new code; an eom code yields no discount dates.
            test.EditObject.Code = "net 30 eom";
            test.InvoiceDate = new DateTime(2030, 3, 6);
            Assert.Equal(new DateTime(2030, 4, 30), test.PaymentDate);
            Assert.Empty(test.DiscountDates);
        }

        [Fact]
        public void NumberSeriesPatternIsValidatedAsItIsTyped()
        {
            var form = new NumberSeriesFormViewModel { EditObject = new NrSeries() };

            // The pattern is validated as soon as it is assigned, and a valid one is copied
            // straight onto the edit object.
            form.Pattern = "\"INV\"YYYY####";
            Assert.True(form.IsPatternValid);
            Assert.Equal("\"INV\"YYYY####", form.EditObject.Pattern);
            Assert.True(string.IsNullOrEmpty(form.ErrorMessage));

            // A year part alone, with no # digits, fails the pattern and leaves an error message.
            form.Pattern = "YYYY";
            Assert.False(form.IsPatternValid);
            Assert.False(string.IsNullOrEmpty(form.ErrorMessage));
        }

        [Fact]
        public void ASeriesWithTwoUsedPeriodsKeepsItsPatternReadOnly()
        {
            var context = new InfrastructureTests.ImportContext();
            // Both lines belong to series 1 and each carries a last number and date, one in 2029
            // and one in 2030.
            context.NrSeriesLine.Add(new NrSeriesLine { Id = 1, NrSeriesId = 1, LastNoUsed = "INV20290042", LastDateUsed = new DateTime(2029, 12, 30) });
            context.NrSeriesLine.Add(new NrSeriesLine { Id = 2, NrSeriesId = 1, LastNoUsed = "INV20300007", LastDateUsed = new DateTime(2030, 1, 8) });
            var form = new NumberSeriesFormViewModel { DbContext = context, DataAction = DataAction.Edit, EditObject = new NrSeries { Id = 1 } };

            // The form gets only the context and the series id, so its read-only state has to come
            // from the two lines above.
            Assert.True(form.PatternReadOnly);
        }

        [Fact]
        public void SystemMeasureUnitsCannotBeChanged()
        {
            var form = new MeasureUnitsFormViewModel { DataAction = DataAction.Update, EditObject = new MeasureUnit { IsSystem = true } };
            Assert.False(form.CanUserEdit);
            // Only updating is barred: the same unit stays editable on create and delete.
            form.DataAction = DataAction.Delete;
            Assert.True(form.CanUserEdit);
        }
    }
}
