namespace WellaVo.Data.Models
{
    /// <summary>
    /// Parcel types; 0 means not set.
    /// </summary>
    public enum ParcelEnum
    {
        None = 0,
        Standard = 1
    }
}
