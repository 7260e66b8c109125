/*
 * Holds one flattened row of vehicle location data keyed by plate. The row combines cash desk
 * coordinates, telematics position and sensor readings, TransAm gateway values, FMS engine and
 * fuel figures, Dtco driver states and trailer details. The class has no logic, only
 * auto-properties. Every value-type property is nullable, so any source's fields can stay unset
 * for a row.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WellaVo.Data.Models
{
    public class LocationDataInfo
    {
        /// <summary>
        /// Key marks PlateNumberId as the record's identity for DataAnnotations-aware tooling; it
        /// is still declared nullable like the other fields.
        /// </summary>
        [Key]
        public int? PlateNumberId { get; set; }
        public string NumberPlate { get; set; }
        public int? TelematicsDeviceId { get; set; }

        public int? TransAmId { get; set; }
        public int? CashDeskId { get; set; }

        /// <summary>
        /// Cash desk coordinates are kept apart from the telematics and TransAm ones, so one row
        /// can carry up to three positions for the same vehicle; nothing here picks one over
        /// another.
        /// </summary>
        public double? CashDeskLatitude { get; set; }

        public double? CashDeskLongitude { get; set; }

        public string DeviceNo { get; set; }

        public string FullName { get; set; }

        public string CashDeskPlateNumber { get; set; }

        public DateTime? CashDeskDate { get; set; }

        public string TelematicsPlateNumber { get; set; }

        public double? TelematicsLatitude { get; set; }

        public double? TelematicsLongitude { get; set; }

        /// <summary>
        /// T1 to T6 are six independent nullable readings, each of which may be set or unset on its
        /// own.
        /// </summary>
        public double? T1 { get; set; }

        public double? T2 { get; set; }

        public double? T3 { get; set; }

        public double? T4 { get; set; }

        public double? T5 { get; set; }

        public double? T6 { get; set; }

        public int? Speed { get; set; }

        public string Trailer { get; set; }

        public int? Heading { get; set; }

        public string ChassisNo { get; set; }
        /// <summary>
        /// The provider is stored as a nullable value, so rows can exist without a known provider.
        /// </summary>
        public TelematicsProvider? Provider { get; set; }

        public int? AccountNo { get; set; }

        public string AssetId { get; set; }

        public bool? IsActive { get; set; }

        public int? CategoryNo { get; set; }

        public string CategoryName { get; set; }

        public string GatewayId { get; set; }
        public double? TransAmLatitude { get; set; }
        public double? TransAmLongitude { get; set; }
        public double? TransAmSpeed { get; set; }
        public int? TransAmStatus { get; set; }
        public double? TransAmV1 { get; set; }
        public double? TransAmV2 { get; set; }
        public double? TransAmV3 { get; set; }
        public double? TransAmV4 { get; set; }
        /// <summary>
        /// Unlike the other numbered TransAm values, this one is text, so a caller needing a number
        /// must parse it and handle input that does not convert.
        /// </summary>
        public string TransAmV5 { get; set; } // it seems like v5 comes as string for certain cases
        public double? TransAmV6 { get; set; }
        public double? TransAmDirection { get; set; }
        public double? TransAmIgnition { get; set; }
        public double? TransAmVehicleBattery { get; set; }
        public double? TransAmGatewayBattery { get; set; }
        public double? TransAmRSSI { get; set; }
        public int? TransAmUsedSatellites { get; set; }
        public double? TransAmV7 { get; set; }
        public double? TransAmV8Temperature { get; set; }
        public double? TransAmV9SensorBattery { get; set; }
        /// <summary>
        /// EntryTime, DeviceTime, TransAMEntryTime, UniversalDeviceTime, FmsTimeStamp and
        /// DtcoTimeStamp are separate fields with no rule here linking them, so each source's time
        /// must be read from its own field.
        /// </summary>
        public DateTime? EntryTime { get; set; }
        public DateTime? DeviceTime { get; set; }
        public DateTime? TransAMEntryTime { get; set; }
        public string TelematicsStatus { get; set; }
        public int? TelematicsAltitude { get; set; }
        public int? FmsFuelUsed { get; set; }
        public int? FmsFuelLevel { get; set; }
        public int? FmsAxleWeight1 { get; set; }
        public int? FmsAxleWeight2 { get; set; }
        public DateTime? UniversalDeviceTime { get; set; }
        /// <summary>
        /// A null flag means no value was set, which differs from false.
        /// </summary>
        public bool? Online { get; set; }

        public DateTime? FmsTimeStamp { get; set; }

        public int? FMSVehicleKM { get; set; }
        public int? FMSVehicleSpeed { get; set; }
        public int? FMSEngineHours { get; set; }
        public int? FMSEngineSpeed { get; set; }

        public DateTime? DtcoTimeStamp { get; set; }
        public string DtcoDriver1 { get; set; }
        /// <summary>
        /// Casing differs from DtcoDriver1, so code that refers to these members by name must use
        /// each spelling exactly as declared.
        /// </summary>
        public string DTCODriver2 { get; set; }
        public int? DtcoWorkStates { get; set; }
        public string DtcoDriver1States { get; set; }
        public string DtcoDriver2States { get; set; }
        public string VIN {get;set;}
        public string Driver1Name { get; set; }
        public string Driver2Name { get; set; }
        public string Simcard { get; set; }
        public int? OperatingMode1 { get; set; }
        public int? OperatingMode2 { get; set; }
        public int? OperatingMode3 { get; set; }

        public double? InternalBatteryVoltage { get; set; }
        public double? ExternalBatteryVoltage { get; set; }

        /// <summary>
        /// Each door has its own flag, and any of the three can be null independently of the
        /// others.
        /// </summary>
        public bool? DoorOpen1 { get; set; }
        public bool? DoorOpen2 { get; set; }
        public bool? DoorOpen3 { get; set; }
        public bool? HasExternalPowerSupply { get; set; }
        public bool? FuelReserve { get; set; }
        public int? GpsFixType { get; set; }
        public int? SatelitesInView { get; set; }
        public bool? Ignition { get; set; }
        public bool? ReeferState { get; set; }
        /// <summary>
        /// These trailer fields sit alongside the Trailer string above; the class does not keep
        /// them consistent with each other.
        /// </summary>
        public int? TrailerId { get; set; }
        public string TrailerPlateNo { get; set; }
        public string TrailerBrand { get; set; }
    }
}
