namespace WellaVo.Infrastructure
{
    /// <summary>
    /// A DocuWare dialog of a file cabinet (search, result list, store).
    /// </summary>
    public class DocuWareDialog
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string Type { get; set; }
    }
}
