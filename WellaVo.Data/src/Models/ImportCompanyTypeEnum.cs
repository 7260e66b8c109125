/*
 * Import kinds 0 to 4 plus Supplier at 6. The Empty and Company-prefixed names alias earlier
 * values, and no member has value 5.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum ImportCompanyTypeEnum
    {
        None = 0,
        Company = 1,
        CareGiver = 2,
        CareRecipient = 3,
        Organisation = 4,
        Empty = None,
        CompanyCareGiver = CareGiver,
        CompanyOrganisation = Organisation,
        CompanyCareRecipientWithEmployeeId = CareRecipient,
        Supplier = 6
    }
}
