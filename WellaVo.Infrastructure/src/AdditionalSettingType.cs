namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Kinds of service setting that the map's error check looks at: the numeric ranges, whose
    /// critical range marks a vehicle's service as an error.
    /// </summary>
    public static class AdditionalSettingType
    {
        public const int Error = (int)TelematicsValueType.Number;
    }
}
