/*
 * Sends freebie analytics events to game instrumentation. A public report method picks the action
 * constant and passes it with the store tab to one private sender. The sender looks the tab up in
 * a static map of source names and sends one custom event with action and source. For example, a
 * collect click on StoreTab.Coins sends event "freebie" with action "freebie_collect" and source
 * "coin_store".
 */
using System.Collections.Generic;
using System.Diagnostics;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Store.Models;

namespace BB.Features.Store.Extensions.Freebies.Analytics
{
    internal class FreebiesAnalytics : IFreebiesAnalytics
    {
        private const string FreebiesEventName = "freebie";
        private const string FreebiesCollectAction = "freebie_collect";

        private const string ActionKey = "action";
        private const string SourceKey = "source";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        
        public FreebiesAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void ReportCollectClicked(StoreTab storeTab)
        {
            ReportToGameInstrumentation(FreebiesCollectAction, storeTab);
        }

        private void ReportToGameInstrumentation(string action, StoreTab storeTab)
        {
            // Tabs missing from _sources send nothing, with no error and no log.
            if (_sources.TryGetValue(storeTab, out string source))
            {
                var payload = new Dictionary<string, object>()
            {
                {ActionKey, action},
                {SourceKey, source}
            };

                _gameInstrumentationFacade.SendCustomEvent(FreebiesEventName, payload);
            }
        }

        /// <summary>
        /// Because of Conditional, calls to this method are compiled only when DEV_BUILD is defined
        /// and are removed from other builds.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private void ThrowNotSupportedException(StoreTab tab)
        {
            throw new System.NotSupportedException($"Type of source: {tab} is not supported by {this.GetType().Name}");
        }

        /// <summary>
        /// Static map shared by all instances, and the only list of tabs that can be reported; a
        /// new tab needs an entry here or its events are dropped.
        /// </summary>
        private static IReadOnlyDictionary<StoreTab, string> _sources = new Dictionary<StoreTab, string>()
        {
            { StoreTab.Boosts, "boost_store" },
            { StoreTab.Credits, "credit_store" },
            { StoreTab.PowerUps, "powerup_store" },
            { StoreTab.Coins, "coin_store" }
        };
    }
}
