using System;

namespace WellaVo.Data
{
    /// <summary>
    /// A user of the database network as the web API lists it; Mapped is 1 when the user is mapped
    /// to this database.
    /// </summary>
    public class UserOfDbNetwork
    {
        public string UserName { get; set; }

        public DateTime? CreateDate { get; set; }

        public int Mapped { get; set; }
    }
}
