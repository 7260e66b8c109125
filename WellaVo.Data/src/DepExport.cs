namespace WellaVo.Data
{
    /// <summary>
    /// The request that asks the web API to export the receipts of a period (dates in invariant
    /// culture) and mail the export to the address given.
    /// </summary>
    public class DepExport
    {
        public string FromDate { get; set; }

        public string ToDate { get; set; }

        public string Email { get; set; }
    }
}
