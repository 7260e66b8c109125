namespace WellaVo.Infrastructure
{
    /// <summary>
    /// None is 0, the default for an unset field.
    /// </summary>
    public enum DropType
    {
        None = 0,
        Manual = 1,
        Parcel = 2
    }
}
