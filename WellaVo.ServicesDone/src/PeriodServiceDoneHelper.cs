using System;
using System.Linq;
using WellaVo.Data.Models;

namespace WellaVo.ServicesDone
{
    /// <summary>
    /// The end of the current services-done period: the database function reads the days of the
    /// month kept in the "ServicesDone.MidPeriodDate" setting; null when no period is set.
    /// </summary>
    public static class PeriodServiceDoneHelper
    {
        public const string MidPeriodDateSetupName = "ServicesDone.MidPeriodDate";

        public static DateTime? GetPeriodEndDate(WellaVoDbContext context)
        {
            return context.Database.SqlQuery<DateTime?>("select dbo.GetPeriodEndDate(@p0)", MidPeriodDateSetupName).FirstOrDefault();
        }
    }
}
