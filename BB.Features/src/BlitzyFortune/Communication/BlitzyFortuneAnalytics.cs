/*
 * Sends Blitzy Fortune user actions to analytics as custom events through the instrumentation
 * facade. Every event uses the same event name, and an "action" parameter tells them apart. The
 * elite-unlock actions append the source's analytics form to the action name. The fact impressions
 * also carry instrumentation data supplied by the server. Each send builds a fresh parameter
 * dictionary through CreateParameters.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Subscriptions.Elite;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Communication
{
    internal class BlitzyFortuneAnalytics : IBlitzyFortuneAnalytics
    {
        private const string BlitzyFortuneAnalyticsEventName = "daily_fortune";
        private const string ActionParameter = "action";
        private const string ClickFishActionName = "fish_click";
        private const string ShowDailyFactActionName = "show_daily_fish_fact";
        private const string ShowFunFactActionName = "show_fun_fish_fact";
        private const string ShownUnlockEliteActionName = "show_unlock_elite";
        private const string ClickUnlockEliteActionName = "click_unlock_elite";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public BlitzyFortuneAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void SendUnlockEliteImpression(EliteSubscriptionSource source)
        {
            // The action is the base name plus "_" plus the source's analytics string, so a source
            // string "x" gives "show_unlock_elite_x".
            var parameters = CreateParameters($"{ShownUnlockEliteActionName}_{source.ForAnalytics()}");
            _gameInstrumentationFacade.SendCustomEvent(BlitzyFortuneAnalyticsEventName, parameters);
        }

        public void SendUnlockEliteClicked(EliteSubscriptionSource source)
        {
            var parameters = CreateParameters($"{ClickUnlockEliteActionName}_{source.ForAnalytics()}");
            _gameInstrumentationFacade.SendCustomEvent(BlitzyFortuneAnalyticsEventName, parameters);
        }

        /// <summary>
        /// A fish click carries no server data, so the event holds only the action parameter.
        /// </summary>
        public void SendFishClicked()
        {
            var parameters = CreateParameters(ClickFishActionName);
            _gameInstrumentationFacade.SendCustomEvent(BlitzyFortuneAnalyticsEventName, parameters);
        }

        public void SendDailyFactImpression(IReadOnlyDictionary<string, object> serverInstrumentationData)
        {
            var parameters = CreateParameters(ShowDailyFactActionName, serverInstrumentationData);
            _gameInstrumentationFacade.SendCustomEvent(BlitzyFortuneAnalyticsEventName, parameters);
        }

        public void SendFunFactImpression(IReadOnlyDictionary<string, object> serverInstrumentationData)
        {
            var parameters = CreateParameters(ShowFunFactActionName, serverInstrumentationData);
            _gameInstrumentationFacade.SendCustomEvent(BlitzyFortuneAnalyticsEventName, parameters);
        }

        /// <summary>
        /// Server data is copied first, so its keys and values pass through unchanged. A null
        /// dictionary is skipped and yields a single-entry result.
        /// </summary>
        private static Dictionary<string, object> CreateParameters(string action, IReadOnlyDictionary<string, object> serverInstrumentationData = null)
        {
            var parameters = new Dictionary<string, object>();

            serverInstrumentationData?.ForEach(kv => parameters[kv.Key] = kv.Value);
            
            // This is written after the copy, so any "action" key in the server data is
            // overwritten by this event's action name.
            parameters[ActionParameter] = action;

            return parameters;
        }
    }
}
