namespace WellaVo.MasterData
{
    /// <summary>
    /// Numbers (Category.No) of the time-unit categories (CategoryTypeEnum.TimeUnit) that a
    /// service is measured in.
    /// </summary>
    public enum TimeOrDistanceType
    {
        Time = 1,
        Distance = 2
    }
}
