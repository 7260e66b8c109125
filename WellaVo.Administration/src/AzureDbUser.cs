using System;
using WellaVo.Data;

namespace WellaVo.Administration
{
    /// <summary>
    /// A user of the database network as AzureUserPaneViewModel lists it.
    /// </summary>
    public class AzureDbUser
    {
        public string UserName { get; set; }

        public DateTime CreateDate { get; set; }

        public bool Mapped { get; set; }

        public string GetSqlUsername()
        {
            return WebApiClient.Instance.GetSqlUsername(this.UserName);
        }
    }
}
