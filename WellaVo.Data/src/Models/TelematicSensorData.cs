using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    public class TelematicSensorData : EntityBase
    {
        /// <summary>
        /// The database assigns the identity on insert, so a new instance keeps 0 until SaveChanges
        /// completes.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string GatewayId { get; set; } //Unique ID of the gateway that send this data.
        public DateTime? AT { get; set; } //Date and time of the sensor data.
        public string RowKey { get; set; } //ElementId of the device connected to the gateway that sends this data.
        /// <summary>
        /// All readings are nullable so that a value the gateway omits stays null instead of
        /// reading as 0.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; } //GPS location.
        public double? V1 { get; set; } //Transmission pressure
        public double? V2 { get; set; } //Engine temperature
        public double? V3 { get; set; } //Ignition 
        /// <summary>
        /// Example: a raw value of 511.5 gives 511.5/1023*1000 = 500.
        /// </summary>
        public double? V4 { get; set; } //Battery of sensor device sensor value (v/1023*1000)
        public string V5 { get; set; } //Engine Idle Status – Ignition OFF / Ignition ON
        public double? V6 { get; set; } //Approximate Speed in MPH
        public double? D { get; set; } //Distance traveled (km).
        public double? I { get; set; } //Fuel (liters).
        public double? SP { get; set; } //Speed.
        public int? ST { get; set; } //Number of satellites.
        public double? VB { get; set; } //Battery.
        public double? VL { get; set; } //Input raw
        public double? CA { get; set; } //Course/altitude
        public int? SA { get; set; } //Status alarm
        public double? V7 { get; set; } //Odometer miles
        public double? V8 { get; set; } //Fuel consumption in gallons
        public double? V9 { get; set; } //Oil pressure value, measured by Pascal
        /// <summary>
        /// EF never writes Computed columns on insert or update; the value is read back from the
        /// database after SaveChanges, so setting it in code has no effect. MaxLength(128) still
        /// applies to validation.
        /// </summary>
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser { get; set; }
        /// <summary>
        /// Same as ModifyUser: the database maintains this value and EF only reads it back after
        /// saving.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate { get; set; }
    }
}
