/*
 * Provides discount lookups for sales documents: a per-item discount from tag discount records and
 * a company-wide discount from the open finance record. Each returns null when no value is found.
 */
using WellaVo.Data.Models;
using System;
using System.Linq;

namespace WellaVo.Data
{
    public abstract class SalesDocumentBase
    {
        /// <summary>
        /// A null item yields null; otherwise it returns the highest Discount among the item's rows
        /// for that company, converted to decimal.
        /// </summary>
        public decimal? GetDiscountForTag(int? itemId, WellaVoDbContext context, int companyId)
        {
            if (itemId == null)
            {
                return null;
            }
            var discountValue = context.ItemTagDiscountDetail.Where(x => x.ItemId == itemId.Value && x.CompanyId == companyId).Max(x => x.Discount);
            if (discountValue != null)
            {
                return Convert.ToDecimal(discountValue);
            }
            return null;
        }

        public decimal? GetDiscountForCompany(WellaVoDbContext context, int companyId)
        {
            // Only the finance record with no ThruDate counts; a null Discount yields null.
            var companyFinance = context.CompanyFinance.FirstOrDefault(x => x.CompanyId == companyId && x.ThruDate == null);
            if (companyFinance != null && companyFinance.Discount != null)
            {
                return Convert.ToDecimal(companyFinance.Discount.Value);
            }

            return null;
        }


    }
}
