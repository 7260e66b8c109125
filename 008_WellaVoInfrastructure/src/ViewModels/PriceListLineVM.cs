using WellaVo.Data.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Infrastructure.ViewModels
{
    [NotMapped]
    public class PriceListLineVM : PriceListLine
    {
        public PriceListLineVM()
        {
            // Both gross prices start at zero instead of null.
            GrossBuyPrice = GrossSellPrice = 0;
        }

        public override decimal? GrossSellPrice => base.GrossSellPrice;

        public override decimal? GrossBuyPrice => base.GrossBuyPrice;

        public override decimal SellPrice => base.SellPrice;

        public override decimal BuyPrice => base.BuyPrice;

        /// <summary>
        /// Throws if ItemDetail or VatRate is null. A missing rate value gives 0.
        /// </summary>
        public decimal VatRateValue => ItemDetail.VatRate.Value.GetValueOrDefault();
    }
}
