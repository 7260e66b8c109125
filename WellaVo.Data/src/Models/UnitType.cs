namespace WellaVo.Data.Models
{
    /// <summary>
    /// Unit types of stock items; 0 means not set.
    /// </summary>
    public enum UnitType
    {
        None = 0,
        Unit = 1
    }
}
