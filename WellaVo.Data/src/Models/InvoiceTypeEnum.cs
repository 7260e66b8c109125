namespace WellaVo.Data.Models
{
    /// <summary>
    /// The invoice types (categories of CategoryTypeEnum.InvoiceType); numbering starts at 1.
    /// </summary>
    public enum InvoiceTypeEnum
    {
        None = 0,
        Normal = 1
    }
}
