/*
 * Four static classes hold string constants, one class per group of telematics services, and each
 * constant's value is spelled exactly like its own name. The classes have no state or methods.
 * Code compares and saves the string values, so the values act as fixed keys.
 */
namespace WellaVo.Infrastructure
{
    // The names of each telematics provider's services, as ServicesList registers them and the
    // service settings store them (ConstantName).
    public static class TelematicsEnumTransAM
    {
        /// <summary>
        /// Changing a value, and not just renaming the constant, stops it from matching service
        /// names that are already saved in the settings.
        /// </summary>
        public const string Zigbee = "Zigbee";

        public const string Battery = "Battery";

        public const string Wifi = "Wifi";

        public const string Voltage = "Voltage";

        public const string GSM = "GSM";

        public const string Gps = "Gps";

        public const string Bluetooth = "Bluetooth";

        public const string Gas = "Gas";

        public const string Clutch = "Clutch";

        public const string Break = "Break";

        public const string Engine = "Engine";

        public const string UsedSatellites = "UsedSatellites";

        public const string Temperature = "Temperature";

        public const string SensorBattery = "SensorBattery";

        public const string RejoinBackoff = "RejoinBackoff";
    }


    /// <summary>
    /// No value repeats across the four classes, so a saved name alone shows which class it comes
    /// from.
    /// </summary>
    public static class TelematicsEnumStyletronic
    {
        public const string Status = "Status";

        public const string Online = "Online";

        public const string Altitude = "Altitude";

        public const string Driver1Name = "Driver1Name";

        public const string Driver2Name = "Driver2Name";
    }


    public static class TelematicsEnumFMS
    {
        public const string EngineHour = "EngineHour";

        public const string Mileage = "Mileage";

        public const string RPM = "RPM";

        public const string FuelUsed = "FuelUsed";

        public const string FuelLevel = "FuelLevel";

        public const string AxleWeight1 = "AxleWeight1";

        public const string AxleWeight2 = "AxleWeight2";
    }


    public static class TelematicsEnumDTCO
    {
        public const string StatusDriver = "StatusDriver";

        public const string Driver1CardId = "Driver1CardId";

        public const string Driver2CardId = "Driver2CardId";

        public const string Vin = "Vin";

        public const string Driver1States = "Driver1States";

        public const string Driver2States = "Driver2States";
    }
}
