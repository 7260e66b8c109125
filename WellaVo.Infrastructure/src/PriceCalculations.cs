/*
 * Extension methods convert between net and gross prices for a VAT rate given in percent, rounding
 * to four decimals with midpoints away from zero.
 */
using System;

namespace WellaVo.Infrastructure
{
    public static class PriceCalculations
    {
        public static decimal CalculateGrossPrice(this decimal netPrice, decimal vatRate)
        {
            var vatAmount = netPrice * vatRate / 100;
            return Math.Round(netPrice + vatAmount, 4, MidpointRounding.AwayFromZero);
        }

        public static decimal CalculateNetPrice(this decimal grossPrice, decimal vatRate)
        {
            // Divides by the rate plus 100 to undo the markup; e.g. gross 119 at rate 19 gives 119
            // / 119 * 100 = 100.
            return Math.Round(grossPrice / (vatRate + 100) * 100, 4, MidpointRounding.AwayFromZero);
        }
    }

}
