/*
 * Fetches a vehicle's position history for a time window from one of three sources, chosen by
 * provider. The sources are a SQL history table, a telematics service, or Azure Table storage of
 * gateway readings. Each source's rows are turned into HistoryItem objects, and rows that can't
 * give a position are skipped. Gateway readings are also thinned so that consecutive rows with the
 * same position text collapse to one point.
 */
using WellaVo.Data.Models;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace WellaVo.Infrastructure
{
    public class HistoryProvider
    {
        /// <summary>
        /// Unhandled providers return null, as does TransAm without a gateway id. Callers must
        /// expect null as well as an empty list.
        /// </summary>
        public List<HistoryItem> GetHistory(DateTime start, DateTime end, string plateNumber, string gatewayId, TelematicsProvider proivder ,LocationDataInfo info = null, string dbName = null)
        {
            switch (proivder)
            {
                case TelematicsProvider.TransAm:
                    return GetTransAmHistory(start, end, gatewayId);
                case TelematicsProvider.Styletronic:
                    return GetStyletronicHistory(start, end, plateNumber,info,dbName);
                case TelematicsProvider.Idem:
                    return GetIdemHistory(start, end, plateNumber);
                default:
                    break;
            }
            return null;
        }

        private List<HistoryItem> GetIdemHistory(DateTime start, DateTime end, string plateNumber)
        {
            List<HistoryItem> items = new List<HistoryItem>();
            // BETWEEN includes both ends. LIKE means wildcard characters in plateNumber match
            // several plates.
            string sqlQuery = "select * from TelematicsDeviceInfoHistory where DeviceTime between @start and @end and PlateNo like @plateNo";

            SqlParameter parameterstart = new SqlParameter("@start", start);
            SqlParameter parameterEnd = new SqlParameter("@end", end);
            SqlParameter parameterPlateNO = new SqlParameter("@plateNo", plateNumber);

            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                var query = context.Database.SqlQuery<TelematicsDeviceInfo>(sqlQuery, parameterstart, parameterEnd,parameterPlateNO);
                // Materialized inside the using block because the query can't run after the
                // context is disposed.
                List<TelematicsDeviceInfo> data = new List<TelematicsDeviceInfo>(query);
                foreach (var item in data)
                {
                    HistoryItem historyItem = HistoryItem.CreateItemFrom(item);
                    if (historyItem != null)
                    {
                        items.Add(historyItem);
                    }
                }
            }

            return items;
        }

        private List<HistoryItem> GetStyletronicHistory(DateTime start, DateTime end, string plateNumber, LocationDataInfo info, string dbName)
        {
            List<HistoryItem> items= new List<HistoryItem>();
            TelematicsService telematicsHistory = new TelematicsService();
            // The list built above is replaced by the service result, which is returned unchanged.
            items = telematicsHistory.GetHistory(info, dbName, start, end);

            return items;
        }

        private List<HistoryItem> GetTransAmHistory(DateTime start, DateTime end, string gatewayId)
        {
            // A blank gateway id returns null without contacting storage.
            if (string.IsNullOrWhiteSpace(gatewayId))
            {
                return null;
            }
            string connectionString = "TableEndpoint=https://readings.table.example;SharedAccessSignature=<shared-access-signature>";

            // Retrieve storage account from connection-string.
            CloudStorageAccount storageAccount = CloudStorageAccount.Parse(connectionString);

            // Create the table client.
            var tableClient = storageAccount.CreateCloudTableClient();

            // The filter below keeps this gateway's rows whose at lies strictly between start and
            // end, both converted to UTC. Unlike the SQL path, the ends are excluded.
            var table = tableClient.GetTableReference("GatewayReadings");

            // Create the table query.
            TableQuery<GatewayReadings> rangeQuery = new TableQuery<GatewayReadings>().Where(TableQuery.CombineFilters(TableQuery.GenerateFilterCondition("gw", QueryComparisons.Equal, gatewayId), "and",
                        TableQuery.CombineFilters(TableQuery.GenerateFilterConditionForDate("at", QueryComparisons.LessThan, end.ToUniversalTime()), "and",
                                    TableQuery.GenerateFilterConditionForDate("at", QueryComparisons.GreaterThan, start.ToUniversalTime())
                        )));
            // Execute the query.
            TableContinuationToken token = null;
            TableQuerySegment<GatewayReadings> querySegment = table.ExecuteQuerySegmented(rangeQuery, token, null, null);
            List<HistoryItem> resultItems = new List<HistoryItem>();
            // Follows continuation tokens until the service returns none, converting each
            // segment's rows in turn.
            do
            {
                querySegment = table.ExecuteQuerySegmented(rangeQuery, token, null, null);
                resultItems.AddRange(CreateHistoryItems(querySegment.Results));
                token = querySegment.ContinuationToken;
            }
            while (token != null);

            return resultItems;
        }

        /// <summary>
        /// Drops a row whose ll text equals the previous row's, ignoring case. For ll values A, A,
        /// B, A it keeps A, B, A. The first row is always tried because previousEt starts empty.
        /// previousEt advances even when conversion fails.
        /// </summary>
        private List<HistoryItem> CreateHistoryItems(List<GatewayReadings> results)
        {
            List<HistoryItem> items = new List<HistoryItem>();
            string previousEt = string.Empty;

            foreach(var item in results)
            {
                if (string.Compare(previousEt, item.ll, true) != 0)
                {
                    HistoryItem i = HistoryItem.CreateItemFrom(item);
                    if (i != null)
                    {
                        items.Add(i);
                    }
                    previousEt = item.ll;
                }
            }
            return items;
        }

  
    }

}
