namespace WellaVo.Tests
{
    using WellaVo.MasterData;
    using Xunit;

    public class MasterDataTests
    {
        [Fact]
        public void SubscriptionLineOfTheMainItemHoldsNoMoreThanItsMaximumUnits()
        {
            var line = new CompanySubscriptionLineFormViewModel { MaxMainItemUnits = 0 };

            line.IsMainItem = true;

            Assert.True(line.FixedAmount);
            Assert.Equal(1, line.Amount);
            Assert.NotNull(line[nameof(line.Amount)]);
            Assert.NotNull(line[nameof(line.MaxMainItemUnits)]);
            Assert.False(line.IsValid);

            line.MaxMainItemUnits = 1;

            Assert.Null(line[nameof(line.Amount)]);
            Assert.Null(line[nameof(line.MaxMainItemUnits)]);
        }

        [Fact]
        public void SubscriptionPeriodsStayWithinTheContract()
        {
            var subscription = new CompanySubscriptionFormViewModel { ContractPeriod = 12, InvoicePeriod = 12 };

            subscription.ContractPeriod = 3;

            Assert.Equal(3, subscription.InvoicePeriod);
            Assert.Equal(new[] { 1, 3 }, subscription.PaymentPeriods.Values);

            subscription.RenewalPeriod = 1;
            subscription.DiscountPeriod = 6;
            subscription.TestPeriod = 92;
            Assert.NotNull(subscription[nameof(subscription.RenewalPeriod)]);
            Assert.NotNull(subscription[nameof(subscription.DiscountPeriod)]);
            Assert.NotNull(subscription[nameof(subscription.TestPeriod)]);

            subscription.RenewalPeriod = 3;
            subscription.DiscountPeriod = 3;
            subscription.TestPeriod = 91;
            Assert.Null(subscription[nameof(subscription.RenewalPeriod)]);
            Assert.Null(subscription[nameof(subscription.DiscountPeriod)]);
            Assert.Null(subscription[nameof(subscription.TestPeriod)]);
        }
    }
}
