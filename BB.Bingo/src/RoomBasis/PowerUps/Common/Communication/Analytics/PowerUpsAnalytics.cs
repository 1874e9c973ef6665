/*
 * Builds two custom power-up instrumentation events and sends them through the game
 * instrumentation facade. A ready-indicator impression is sent under the "ftue" event, with an
 * action text naming the power-up and the indication count. A change of the auto-release switcher
 * is sent under its own event name. That event carries the city and round ids read from the
 * session at send time, the new switcher state and the change count.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Session;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.PowerUps;
using BB.Features.PowerUps.Models;
using Telrania.BB.BingoClient.Ioc.Contract.Attributes;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Communication.Analytics
{
    [BingoService(registerAsSelf: true, publicInterfaces: new[] { typeof(IPowerUpsAnalytics) })]
    internal class PowerUpsAnalytics : IPowerUpsAnalytics
    {
        private const string EventName = "ftue";
        private const string ActionKey = "action";
        private const string IndicationKey = "indication";
        private const string OtherPowerUpType = "Other";
        private const string ReadyIndicatorImpression = "FTUE – Onboarding – Power Up Use Reminder – {0}";
        
        private const string CityId = "cityId";
        private const string RoundId = "roundId";
        private const string AutoReleaseState = "auto_pu_new_state";
        private const string AutoReleaseSwitcherChangesCount = "change_index_in_round";

        private readonly IGameInstrumentationFacade _instrumentationFacade;
        private readonly IBingoSession _bingoSession;

        public PowerUpsAnalytics(IGameInstrumentationFacade instrumentationFacade, IBingoSession bingoSession)
        {
            _instrumentationFacade = instrumentationFacade;
            _bingoSession = bingoSession;
        }

        public void SendReadyIndicatorImpression(PowerUpType powerup, int indicationCount)
        {
            // Example: a power-up that PowerUpsHelper names X yields the action "FTUE – Onboarding
            // – Power Up Use Reminder – X", while NONE and advertisement-rarity power-ups yield
            // "Other" in place of X.
            string action = string.Format(ReadyIndicatorImpression, GetPowerUpName(powerup));

            _instrumentationFacade.SendCustomEvent(EventName, GetParametersTemplate(action, indicationCount));
        }

        public void SendAutoReleaseSwitcherChanged(bool isSwitcherTurnedOn, int changesCount)
        {
            // The session's City and Round are read at the moment of the call, so they must be set
            // when the switcher changes.
            var param = new Dictionary<string, object>
            {
                {CityId, _bingoSession.City.Id},
                {RoundId, _bingoSession.Round.Id},
                {AutoReleaseState, isSwitcherTurnedOn},
                {AutoReleaseSwitcherChangesCount, changesCount},
            };
            _instrumentationFacade.SendCustomEvent("powerupAutoReleaseSwitcher", param);
        }

        // A new dictionary is built per event, so callers never share parameter instances.
        private static Dictionary<string, object> GetParametersTemplate(string action, int indicationCount)
            => new Dictionary<string, object>
            {
                {ActionKey, action},
                {IndicationKey, indicationCount}
            };
        
        private static string GetPowerUpName(PowerUpType powerup)
        {
            // NONE is checked first, so it never reaches the rarity lookup.
            if (powerup == PowerUpType.NONE || 
                PowerUpsHelper.PowerUpsRarity[powerup] == PowerUpRarity.Advertisement)
                return OtherPowerUpType;
            
            return PowerUpsHelper.NameOf(powerup);
        }
    }
}
