/*
 * Holds one price-list row for an item: sell and buy prices, VAT, measure unit and validity times.
 * Navigation properties are excluded from JSON, so serialized output carries only plain fields and
 * ids.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models {
    public class ItemPriceListDetail {
        /// <summary>
        /// ServiceId is both the primary key and the foreign key to Service, so each item has at
        /// most one row here.
        /// </summary>
        [Key]
        public int ServiceId { get; set; }  
        [JsonIgnore]
        [ForeignKey("ServiceId")]
        public virtual Item Service { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal SellPrice { get; set; }
        public decimal BuyPrice { get; set; }
        public string VatRate { get; set; }
        public decimal? VatRateValue { get; set; }
        public int? MeasureUnitId { get; set; }
        public decimal? GrossSellPrice { get; set; }
        public decimal? GrossBuyPrice { get; set; }
        [JsonIgnore]
        public virtual MeasureUnit MeasureUnit { get; set; }
        public DateTime? BeginTime { get; set; }
        public DateTime? EndTime { get; set; }
        public bool IsActive { get; set; }
        public bool IsReserved { get; set; }
        public string TypeName { get; set; }
        public string UnitName { get; set; }
        public string UnitCode { get; set; }
        public bool IsCashDeskVisible { get; set; }
        public bool IsFixedPrice { get; set; }
        /// <summary>
        /// Newtonsoft.Json writes byte arrays as base64 strings, so this content is serialized
        /// inline with the other fields.
        /// </summary>
        public byte[] FileContent { get; set; }
        public string ConstantName { get; set; }
    }
}
