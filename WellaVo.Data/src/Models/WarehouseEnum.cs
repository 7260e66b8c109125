namespace WellaVo.Data.Models
{
    /// <summary>
    /// Warehouse locations a transport can be typed by; 0 means not set.
    /// </summary>
    public enum WarehouseEnum
    {
        None = 0,
        Croatia = 1
    }
}
