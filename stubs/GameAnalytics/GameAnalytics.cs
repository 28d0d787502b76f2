// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): nothing is sent anywhere; each call
// is written as one line of text to GameAnalytics.RecordedEvents, which a test may read or clear.
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Each event method joins a kind tag and its arguments with colons, with numbers written in
    /// invariant culture, and appends that line to RecordedEvents under a lock; the real SDK
    /// instead queues events and sends them to the GameAnalytics servers.
    /// </summary>
    public enum GAResourceFlowType
    {
        Source,
        Sink,
    }

    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail,
    }

    public enum GAErrorSeverity
    {
        Error,
    }

    public static class GameAnalytics
    {
        /// <summary>Every call so far, e.g. "design:castle:open" or "progression:Start:offline:world_1:level_2".</summary>
        public static readonly List<string> RecordedEvents = new List<string>();

        private static readonly object Sync = new object();

        public static string CustomId { get; private set; }

        public static void SetCustomId(string customId)
        {
            CustomId = customId;
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("resource", flowType.ToString(), currency, Number(amount), itemType, itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Record("progression", progressionStatus.ToString(), progression01, progression02, progression03);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Record("progression", progressionStatus.ToString(), progression01, progression02, progression03, Number(score));
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("design", eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record("design", eventName, Number(eventValue));
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Record("business", currency, Number(amount), itemType, itemId, cartType);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Record("error", severity.ToString(), message);
        }

        private static string Number(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static void Record(params string[] parts)
        {
            lock (Sync)
            {
                RecordedEvents.Add(string.Join(":", parts));
            }
        }
    }
}
