namespace WellaVo.Infrastructure
{
    /// <summary>
    /// None is 0, the default for an unset field.
    /// </summary>
    public enum DropType
    {
        None = 0,
        Manual = 1,
        Parcel = 2,
        // The route form's way points carry no drop of their own; the telematics map's pickup and
        // destination are whole drops.
        Default = None,
        FullDrop = Parcel
    }
}
