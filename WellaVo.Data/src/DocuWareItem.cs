namespace WellaVo.Data
{
    /// <summary>
    /// One field of a DocuWare file cabinet or dialog: its database field name (Id), the label
    /// shown for it, whether it must be filled and its DocuWare field type.
    /// </summary>
    public class DocuWareItem
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public bool IsRequirde { get; set; }

        public string Type { get; set; }
    }
}
