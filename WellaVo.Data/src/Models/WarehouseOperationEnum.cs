/*
 * Warehouse operations 0 to 3. Income and PurchaseOrder alias 1, and WarehouseGoodsIssue and
 * SalesReceipt alias 2.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum WarehouseOperationEnum
    {
        None = 0,
        GoodsReceipt = 1,
        GoodsIssue = 2,
        StockTake = 3,
        Income = GoodsReceipt,
        WarehouseGoodsIssue = GoodsIssue,
        PurchaseOrder = GoodsReceipt,
        SalesReceipt = GoodsIssue
    }
}
