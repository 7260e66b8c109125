/*
 * Tests the employee form view models: how saving treats identity and finance entries, the leasing
 * form's date and delivery rules, and a leasing line's price recalculation. The tests that save
 * build a WellaVoDbContext from a connection string but never reach a server. The static
 * constructor makes sure DataTests' setup runs before any test here. FinanceSet replaces the
 * context's finance set, so the test can see which entries the form adds.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Runtime.CompilerServices;
    using WellaVo.Data;
    using WellaVo.Data.Models;
    using WellaVo.Employee;
    using WellaVo.Infrastructure;
    using Xunit;

    public class EmployeeTests
    {
        /// <summary>
        /// xUnit may run this class before DataTests. Forcing DataTests' static constructor here
        /// makes its setup run first whatever the order. The runtime runs a static constructor at
        /// most once, so this is harmless if it has already run.
        /// </summary>
        static EmployeeTests()
        {
            // DataTests fixes EF's provider manifest token, so a context is built without a server.
            RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
        }

        [Fact]
        public void OkOnAnIdentityShownAsHistoryOrLeftUnchangedKeepsItsDates()
        {
            var identity = new EmployeeIdent { FromDate = new DateTime(2025, 3, 1) };
            // Saving in History mode leaves the form read-only and must not change the identity's
            // dates.
            var history = new EmployeeIdentityFormViewModel { EditObject = identity, DataAction = DataAction.History, Parameters = new object[] { 7 } };
            history.SaveChanges();
            Assert.True(history.IsReadOnly);

            using (var context = new WellaVoDbContext("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True"))
            {
                // Attach registers the identity as unchanged with EF, so the Edit save below sees
                // nothing modified and must keep FromDate.
                context.EmployeeIdent.Attach(identity);
                new EmployeeIdentityFormViewModel { EditObject = identity, DataAction = DataAction.Edit, DbContext = context, Parameters = new object[] { 7 } }.SaveChanges();
            }

            Assert.Equal(new DateTime(2025, 3, 1), identity.FromDate);
        }

        [Fact]
        public void LeasingPeriodEndsAfterItsStartAndOffersMonthlyDeliveryOnlyForAWholeMonth()
        {
            // The period starts with a one-day span, shorter than a month.
            var leasing = new EmployeeLeasing { FromDate = new DateTime(2026, 3, 1), ThruDate = new DateTime(2026, 3, 2), Employee = new Data.Models.Employee() };
            var form = new EmployeeLeasingFormViewModel { EditObject = leasing, DataAction = DataAction.Edit };

            // A ThruDate before FromDate is refused, and the earlier end date stays.
            form.ThruDate = new DateTime(2026, 2, 20);
            Assert.Equal(new DateTime(2026, 3, 2), leasing.ThruDate);

            // Ending on the last day of the start month makes a whole month. Two delivery options
            // are offered and MonthlyDelivery is set.
            form.ThruDate = new DateTime(2026, 3, 31);
            Assert.Equal(2, form.TimeOfDeliveryList.Count);
            Assert.True(leasing.MonthlyDelivery);

            // Moving FromDate past ThruDate pushes ThruDate to the day after FromDate. That span
            // is under a month, so only one delivery option is left.
            form.FromDate = new DateTime(2026, 4, 5);
            Assert.Equal(new DateTime(2026, 4, 6), leasing.ThruDate);
            Assert.Single(form.TimeOfDeliveryList);
        }

        [Fact]
        public void ADiscountTakenOffALeasingLineRaisesItsGrossPriceAgain()
        {
            var line = new EmployeeLeasingLine { NetPrice = 100m, Discount = 10, GrossPrice = 90m };
            var form = new EmployeeLeasingLineFormViewModel { EditObject = line, DataAction = DataAction.Edit };
            form.NetPrice = line.NetPrice;

            // Net 100 with discount 10 gave gross 90. With the discount at 0, gross must go back
            // up to the net price of 100.
            form.Discount = 0;

            Assert.Equal(0, line.Discount);
            Assert.Equal(100m, line.GrossPrice);
        }

        /// <summary>
        /// The finance form leaves an unchanged entry as it is, while an edited IBAN becomes a new
        /// entry dated from today, so the finance history grows.
        /// </summary>
        [Fact]
        public void AnEditedIbanStartsANewFinanceEntryAndAnUnchangedOneStays()
        {
            var since = new DateTime(2026, 1, 5);
            var finance = new EmployeeFinance { Id = 3, EmployeeId = 7, FromDate = since, Iban = "DE02120300000000202051", Bic = "BYLADEM1001" };
            using (var context = new WellaVoDbContext("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True"))
            {
                // Attach goes to the context's own set first, so EF tracks the entry. Only then is
                // the set swapped, so the form's Add calls land in Added.
                context.EmployeeFinance.Attach(finance);
                var stored = new FinanceSet();
                context.EmployeeFinance = stored;
                var form = new EmployeeFinanceFormViewModel { DbContext = context, EditObject = finance, DataAction = DataAction.Edit, Parameters = new object[] { 7 } };

                // Saving an unchanged entry keeps its FromDate and adds nothing.
                form.SaveChanges();
                Assert.Equal(since, finance.FromDate);
                Assert.Empty(stored.Added);

                finance.Iban = "DE89370400440532013000";
                // After the IBAN changes, the same object gets today's date and is passed to Add.
                form.SaveChanges();
                Assert.Equal(DateTime.Today, finance.FromDate);
                Assert.Equal(new[] { finance }, stored.Added);
            }
        }

        /// <summary>The stored finance entries, none besides the one edited; adds are kept.</summary>
        private class FinanceSet : DbSet<EmployeeFinance>, IEnumerable<EmployeeFinance>
        {
            public List<EmployeeFinance> Added { get; } = new List<EmployeeFinance>();

            /// <summary>
            /// Records the entity without storing it, so the test can check what the form added.
            /// </summary>
            public override EmployeeFinance Add(EmployeeFinance entity)
            {
                this.Added.Add(entity);
                return entity;
            }

            /// <summary>
            /// Anything that enumerates this set through IEnumerable&lt;EmployeeFinance&gt; gets an
            /// empty list.
            /// </summary>
            IEnumerator<EmployeeFinance> IEnumerable<EmployeeFinance>.GetEnumerator()
            {
                return new List<EmployeeFinance>().GetEnumerator();
            }
        }
    }
}
