namespace WellaVo.Tests
{
    using System;
    using System.Runtime.CompilerServices;
    using WellaVo.Data.Models;
    using WellaVo.Employee;
    using WellaVo.Infrastructure;
    using Xunit;

    public class EmployeeTests
    {
        static EmployeeTests()
        {
            // DataTests fixes EF's provider manifest token, so a context is built without a server.
            RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
        }

        [Fact]
        public void OkOnAnIdentityShownAsHistoryOrLeftUnchangedKeepsItsDates()
        {
            var identity = new EmployeeIdent { FromDate = new DateTime(2025, 3, 1) };
            var history = new EmployeeIdentityFormViewModel { EditObject = identity, DataAction = DataAction.History, Parameters = new object[] { 7 } };
            history.SaveChanges();
            Assert.True(history.IsReadOnly);

            using (var context = new WellaVoDbContext("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True"))
            {
                context.EmployeeIdent.Attach(identity);
                new EmployeeIdentityFormViewModel { EditObject = identity, DataAction = DataAction.Edit, DbContext = context, Parameters = new object[] { 7 } }.SaveChanges();
            }

            Assert.Equal(new DateTime(2025, 3, 1), identity.FromDate);
        }

        [Fact]
        public void LeasingPeriodEndsAfterItsStartAndOffersMonthlyDeliveryOnlyForAWholeMonth()
        {
            var leasing = new EmployeeLeasing { FromDate = new DateTime(2026, 3, 1), ThruDate = new DateTime(2026, 3, 2), Employee = new Data.Models.Employee() };
            var form = new EmployeeLeasingFormViewModel { EditObject = leasing, DataAction = DataAction.Edit };

            form.ThruDate = new DateTime(2026, 2, 20);
            Assert.Equal(new DateTime(2026, 3, 2), leasing.ThruDate);

            form.ThruDate = new DateTime(2026, 3, 31);
            Assert.Equal(2, form.TimeOfDeliveryList.Count);
            Assert.True(leasing.MonthlyDelivery);

            form.FromDate = new DateTime(2026, 4, 5);
            Assert.Equal(new DateTime(2026, 4, 6), leasing.ThruDate);
            Assert.Single(form.TimeOfDeliveryList);
        }
    }
}
