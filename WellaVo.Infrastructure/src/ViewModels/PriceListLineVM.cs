/*
 * Price list line for the view layer, left out of entity mapping. Its gross prices start at zero
 * instead of null, and it exposes the line's VAT rate as a plain decimal.
 */
using WellaVo.Data.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Infrastructure.ViewModels
{
    [NotMapped]
    public class PriceListLineVM : PriceListLine
    {
        public PriceListLineVM()
        {
            GrossBuyPrice = GrossSellPrice = 0;
        }

        public override decimal? GrossSellPrice { get => base.GrossSellPrice; set => base.GrossSellPrice = value; }

        public override decimal? GrossBuyPrice { get => base.GrossBuyPrice; set => base.GrossBuyPrice = value; }

        public override decimal SellPrice { get => base.SellPrice; set => base.SellPrice = value; }

        public override decimal BuyPrice { get => base.BuyPrice; set => base.BuyPrice = value; }

        /// <summary>
        /// A null rate reads as 0. ItemDetail and its VatRate must be set, or reading this throws.
        /// </summary>
        public decimal VatRateValue => ItemDetail.VatRate.Value.GetValueOrDefault();
    }
}
