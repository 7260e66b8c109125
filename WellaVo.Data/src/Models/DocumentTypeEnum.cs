namespace WellaVo.Data.Models
{
    /// <summary>
    /// Warehouse document types; 0 means not set.
    /// </summary>
    public enum DocumentTypeEnum
    {
        None = 0,
        WarehouseGoodsNote = (int)WarehouseOperationEnum.GoodsIssue
    }
}
