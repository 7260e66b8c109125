/*
 * Describes one route: its addresses, client, vehicle plate, separate DispacherTotalPrice and
 * DriverTotalPrice in one CurrencyCode, and optional times.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace WellaVo.Data.Models {
    public class RouteDetail {
        [Key]
        public int Id { get; set; }
        public string PickupAddress { get; set; }
        public string DestinationAddress { get; set; }
        public string ClientName { get; set; }
        public string PlateNumber { get; set; }
        public decimal DispacherTotalPrice { get; set; }  
        public decimal DriverTotalPrice { get; set; }  
        public string  CurrencyCode { get; set; }  
        /// <summary>
        /// Coordinates are nullable and separate from the address strings, so a route can have an
        /// address without a position.
        /// </summary>
        public double? PickupLatitude { get; set; }
        public double? PickupLongitude { get; set; }
        public double? DestinationLatitude { get; set; }
        public double? DestinationLongitude { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        /// <summary>
        /// A bare nullable id with no navigation property; null means no invoice is linked.
        /// </summary>
        public int? InvoiceId { get; set; }

    }
}
