namespace WellaVo.Data.Models
{
    /// <summary>
    /// Category numbers of the RouteDetail category type: how a route's service line is measured,
    /// by time or by distance.
    /// </summary>
    public enum CategoryTypeEnumRouteDetail
    {
        None = 0,
        Time = 1,
        Distance = 2
    }
}
