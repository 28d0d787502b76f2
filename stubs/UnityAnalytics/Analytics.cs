// Stand-in for Unity Analytics (UnityEngine.Analytics): nothing is sent anywhere; each call is kept
// in Analytics.RecordedEvents for a test to read, and answers AnalyticsResult.Ok.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
    }

    /// <summary>One call: its name (the custom event name, or "Transaction") and its data.</summary>
    public class AnalyticsRecord
    {
        public AnalyticsRecord(string name, IDictionary<string, object> data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; private set; }

        public IDictionary<string, object> Data { get; private set; }
    }

    public static class Analytics
    {
        public static readonly List<AnalyticsRecord> RecordedEvents = new List<AnalyticsRecord>();

        private static readonly object Sync = new object();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // The caller's dictionary is copied, so later changes to it do not alter the record.
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            return Record(new AnalyticsRecord(customEventName, data));
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            var data = new Dictionary<string, object>
            {
                { "productId", productId },
                { "amount", amount },
                { "currency", currency },
                { "receipt", receiptPurchaseData },
                { "signature", signature },
            };
            return Record(new AnalyticsRecord("Transaction", data));
        }

        private static AnalyticsResult Record(AnalyticsRecord record)
        {
            lock (Sync)
            {
                RecordedEvents.Add(record);
            }

            return AnalyticsResult.Ok;
        }
    }
}
