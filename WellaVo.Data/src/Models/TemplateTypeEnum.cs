/*
 * Only 1 to 4 exist; default value 0 names no member.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum TemplateTypeEnum
    {
        PriceList = 1,
        Company = 2,
        Payment = 3,
        AdditionalContact = 4
    }
}
