namespace WellaVo.Tests
{
    using System;
    using WellaVo.Data.Models;
    using WellaVo.Employee;
    using WellaVo.Infrastructure;
    using Xunit;

    public class EmployeeTests
    {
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
