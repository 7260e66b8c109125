/*
 * Holds an advisor's name, type and id, and writes that id onto a customer-to-company link,
 * choosing the link field by the advisor type.
 */
using WellaVo.Data.Models;

namespace WellaVo.MasterData
{
    public class Advisor
    {
        public string Name { get; set; }
        public AdvisorTypeEnum Type { get; set; }
        public int AdvisorId { get; set; }

        public void SetAdvisorId(CustomerToCompanyLink link)
        {
            // Any type other than Employee puts the id in CompanyId; the link field that is not
            // chosen is left as it was.
            if (Type == AdvisorTypeEnum.Employee)
            {
                link.EmployeeId = AdvisorId;
            }
            else
            {
                link.CompanyId = AdvisorId;
            }
        }
    }
}
