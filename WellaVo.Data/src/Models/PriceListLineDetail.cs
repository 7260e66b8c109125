/*
 * Entity that maps one line of a price list, linking a price list, an item and a currency with
 * sell and buy prices, optional quantity and rounding rules with their measure units, optional
 * gross prices and an image.
 */
using DataAnnotationsExtensions;
using WellaVo.NumberSeries;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    public class PriceListLineDetail
    {
        /// <summary>
        /// The database fills in Id on insert, so a new line can be added without setting it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int Id { get; set; }

        [Required]
        public int PriceListId { get; set; }

        public virtual PriceList PriceListDetail { get; set; }

        [Required]
        public int ItemId { get; set; }

        public virtual Item ItemDetail { get; set; }

        [Required]
        public int LineNo { get; set; }

        [Required]
        public decimal SellPrice { get; set; }

        [Required]
        public decimal BuyPrice { get; set; }

        /// <summary>
        /// On a non-nullable int, Required always passes because the value is never null, so Min(1)
        /// is what rejects the default 0 and forces a currency to be chosen.
        /// </summary>
        [Required]
        [Min(1)]
        public int CurrencyId { get; set; }

        public virtual Currency CurrencyDetail { get; set; }

        public int? MinimumQuantity { get; set; }

        public int? RoundingStep { get; set; }

        /// <summary>
        /// These ids match the navigation property names plus "Id", so Entity Framework convention
        /// pairs them with MinQuantityMeasureUnit and RoundingStepMeasureUnit below.
        /// </summary>
        public int? MinQuantityMeasureUnitId { get; set; }

        public int? RoundingStepMeasureUnitId { get; set; }

        public virtual MeasureUnit MinQuantityMeasureUnit { get; set; }

        public virtual MeasureUnit RoundingStepMeasureUnit { get; set; }

        public decimal? GrossBuyPrice { get; set; }

        public decimal? GrossSellPrice { get; set; }

        /// <summary>
        /// A null array leaves the line without an image.
        /// </summary>
        public byte[] Image { get; set; }
    }
}
