namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Starts at 1; 0 is not a defined status.
    /// </summary>
    public enum StatusValueType
    {
        Import = 1,
        Paid = 2,
        Deleted = 3,

        // An incoming invoice whose obligation is settled: it takes the paid status value.
        Obligatory = Paid
    }
}
