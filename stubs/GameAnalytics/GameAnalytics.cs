// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK.GameAnalytics): each event src sends is
// recorded in a static list and printed as "GameAnalytics <event>".
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        private static readonly List<string> _events = new List<string>();

        /// <summary>The events sent so far, in order (stand-in record).</summary>
        public static IList<string> Events
        {
            get { return _events.AsReadOnly(); }
        }

        private static void Record(string text)
        {
            _events.Add(text);
            Console.WriteLine("GameAnalytics " + text);
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("Design " + eventName);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Record("Progression " + progressionStatus + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Record("Progression " + progressionStatus + " " + progression01 + " " + score.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("Resource " + flowType + " " + currency + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + itemType + " " + itemId);
        }

        /// <summary>
        /// The receipt and signature are left out of the record, while the SDK sends them with the
        /// business event.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Record("Business " + currency + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + itemType + " " + itemId + " " + cartType);
        }

        public static void SetCustomDimension01(string customDimension)
        {
            Record("Dimension01 " + customDimension);
        }
    }
}
