namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using WellaVo.Data.Models;

    /// <summary>
    /// The telematics devices that the agent stores in the database: their latest positions and
    /// their history.
    /// </summary>
    public class TelematicsService
    {
        public List<TelematicsDeviceInfo> GetAllDevices()
        {
            using (var context = new WellaVoDbContext())
            {
                return context.TelematicsDeviceInfo.ToList();
            }
        }

        /// <summary>
        /// The stored positions of the device with the location's plate number between start and
        /// end, oldest first.
        /// </summary>
        public List<HistoryItem> GetHistory(LocationDataInfo info, string dbName, DateTime start, DateTime end)
        {
            const string SqlQuery = "select * from TelematicsDeviceInfoHistory where DeviceTime between @start and @end and PlateNo = @plateNo order by DeviceTime";
            using (var context = new WellaVoDbContext())
            {
                return context.Database.SqlQuery<TelematicsDeviceInfo>(SqlQuery, new SqlParameter("@start", start), new SqlParameter("@end", end),
                    new SqlParameter("@plateNo", (object)info.TelematicsPlateNumber ?? DBNull.Value)).ToList().Select(HistoryItem.CreateItemFrom).Where(x => x != null).ToList();
            }
        }
    }
}
