/*
 * Reports two daily bonus UI actions, opening the bonus and switching its icon, to game
 * instrumentation as one custom event type. Each event carries the action name, the current bonus
 * state as text and the user id. Nothing is sent unless a dynamic config flag was on when this
 * instance was built.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.DailyBonus.Extensions;
using DynamicConfig;
using System.Collections.Generic;

namespace BB.Features.DailyBonus.Analytics
{
    internal class DailyBonusAnalytics : IDailyBonusAnalytics
    {
        private const string DailyBonusEventName = "dailyBonus";
        
        private const string DailyBonusOpenAction = "daily_bonus_open";
        private const string DailyBonusSwitchAction = "daily_bonus_switch";
        private const string ActionKey = "action";
        private const string DailyStateKey = "daily_state";
        private const string UserIdKey = "user_id";
        
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly IDynamicConfig _dynamicConfig;
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly GameSession _gameSession;
        private readonly bool _analyticsEnabled;

        public DailyBonusAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, IDynamicConfig dynamicConfig, IDailyBonusFacade dailyBonusFacade, GameSession gameSession)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _dynamicConfig = dynamicConfig;
            _dailyBonusFacade = dailyBonusFacade;
            _gameSession = gameSession;
            // The flag is read once here: a missing key or a false value turns reporting off for
            // this instance's whole lifetime, and later config changes are not seen.
            _analyticsEnabled = _dynamicConfig.TryGet("daily_donus:instrumentation_log_on", out bool enabled) && enabled;
        }
        
        public void ReportOpenDailyBonusClicked()
        {
            ReportToGameInstrumentation(DailyBonusOpenAction);
        }
        
        public void ReportSwitchDailyBonusIcon()
        {
            ReportToGameInstrumentation(DailyBonusSwitchAction);
        }

        private void ReportToGameInstrumentation(string action)
        {
            if (!_analyticsEnabled)
                return;

            Dictionary<string, object> eventData = new Dictionary<string, object>
            {
                [ActionKey] = action,
                [DailyStateKey] = _dailyBonusFacade.DailyBonus?.State.StateToString(),
                [UserIdKey] = _gameSession.UserProfile.UserId,
            };
            
            _gameInstrumentationFacade.SendCustomEvent(DailyBonusEventName, eventData);
        }
    }
}
