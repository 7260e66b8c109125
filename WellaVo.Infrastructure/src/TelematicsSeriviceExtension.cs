/*
 * Loads every telematics service setting, together with its category and measure unit, into an
 * in-memory list. Lookups then search that list, so Initialize must run first.
 */
using System.Collections.Generic;
using System.Linq;
using WellaVo.Data.Models;
using System.Data.Entity;

namespace WellaVo.Infrastructure
{
    public class TelematicsSeriviceExtension
    {
        public List<TelematicsServicesSetting> ServiceList { get; set; }

        public void Initialize()
        {
            using (var dc = new WellaVoDbContext())
            {
                // The eager includes load the category and unit before the context is disposed,
                // since FindServiceSetting reads the category name afterwards.
                dc.TelematicsServicesSetting.Include(x => x.TelematicsServicesCategory).Include(x => x.MeasureUnit).Load();
                this.ServiceList = dc.TelematicsServicesSetting.Local.ToList();
            }
        }

        public TelematicsServicesSetting FindServiceSetting(string provider, string serviceName)
        {
            // The constant name match is case-sensitive and the category match ignores case.
            // Returns the first match, or null if none is found.
            return this.ServiceList.FirstOrDefault(x => string.Compare(x.ConstantName, serviceName) == 0 && string.Compare(x.TelematicsServicesCategory.Name, provider, true) == 0);
        }
    }
}
