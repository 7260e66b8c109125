/*
 * Sale item categories; Service and Product alias 1 and 2.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum SaleItemCategoryEnum
    {
        None = 0,
        Services = 1,
        Goods = 2,
        Service = Services,
        Product = Goods,
        Ersatz = 3
    }
}
