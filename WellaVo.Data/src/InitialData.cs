/*
 * Holds initial setup values: company and database names, a list of database network entries, and
 * admin user credentials.
 */
using System.Collections.Generic;

namespace WellaVo.Data
{
    public class InitialData
    {
        public string CompanyName { get; set; }
        public string DatabaseName { get; set; }
        public List<string> DbNetwork { get;set;}
        public string AdminUser { get; set; }

        public string AdminPassword { get; set; }
    }
}
