namespace WellaVo.Data.Models
{
    /// <summary>
    /// Units a transport position is measured in; 0 means not set.
    /// </summary>
    public enum DistanceUnitEnum
    {
        None = 0,
        Kilometer = 1,
        Product = 2,
        Tonne = 3,
        Cubic = 4
    }
}
