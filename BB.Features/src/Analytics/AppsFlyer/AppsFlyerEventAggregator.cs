/*
 * Holds the one event source for conversion info. It is registered as a single instance, so
 * whoever raises the data and the sender controller share it.
 */
using System.Collections.Generic;
using Core.Events;

namespace BB.Features.Analytics.AppsFlyer
{
    public class AppsFlyerEventAggregator
    {
        public readonly HistoricalEventSource<IReadOnlyDictionary<string, string>> ConversationInfoReceived = new HistoricalEventSource<IReadOnlyDictionary<string, string>>();
    }
}
