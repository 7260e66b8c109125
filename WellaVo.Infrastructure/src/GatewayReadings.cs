/*
 * Maps one row of the Azure GatewayReadings table. HistoryProvider filters rows by gw and at.
 * HistoryItem reads ll as comma-separated latitude and longitude text, sp as speed and d as
 * heading.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace WellaVo.Infrastructure
{
    public class GatewayReadings : TableEntity
    {
        public DateTime EventEnqueuedUtcTime { get; set; }
        public DateTime EventProcessedUtcTime { get; set; }
        public string IoTHub { get; set; }
        public long PartitionId { get; set; }
        /// <summary>
        /// Reading time. The history query compares it against UTC bounds.
        /// </summary>
        public DateTime at { get; set; }
        public string gw { get; set; }
        public string ll { get; set; }
        public double? v1 { get; set; }
        public double? v2 { get; set; }
        public double? v3 { get; set; }
        public double? v4 { get; set; }
        public string v5 { get; set; }
        public double? v6 { get; set; }
        public double? d { get; set; }
        public double? i { get; set; }
        public double? sp { get; set; }
        public double? st { get; set; }
        public double? vb { get; set; }
        public double? vl { get; set; }
    }
}
