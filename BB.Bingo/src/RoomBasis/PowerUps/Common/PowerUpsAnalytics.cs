/*
 * Sends an ftue custom analytics event when a power-up ready indicator is shown. The event carries
 * an action text that names the power-up and the count of indications as parameters.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.PowerUps;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    internal class PowerUpsAnalytics : IPowerUpsAnalytics
    {
        private const string EventName = "ftue";

        private const string ActionKey = "action";
        private const string IndicationKey = "indication";

        private const string OtherPowerUpType = "Other";

        /// <summary>
        /// Filled through string.Format with the name from GetPowerUpName.
        /// </summary>
        private const string ReadyIndicatorImpression = "FTUE – Onboarding – Power Up Use Reminder – {0}";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public PowerUpsAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void SendReadyIndicatorImpression(PowerUpType powerup, int indicationCount)
        {
            var actionName = string.Format(ReadyIndicatorImpression, GetPowerUpName(powerup));

            _gameInstrumentationFacade.SendCustomEvent(EventName, GetParametersTemplate(actionName, indicationCount));
        }

        private static Dictionary<string, object> GetParametersTemplate(string action, int indicationCount)
            => new Dictionary<string, object>
            {
                [ActionKey] = action,
                [IndicationKey] = indicationCount
            };

        /// <summary>
        /// Undefined and Special-rarity power-ups are reported under the shared name Other, so the
        /// action text for a Special-rarity type ends in "– Other". The Undefined test runs first,
        /// so Undefined is never looked up in the rarity table.
        /// </summary>
        private static string GetPowerUpName(PowerUpType powerup)
        {
            return powerup == PowerUpType.Undefined || PowerUpsHelper.PowerUpsRarity[powerup] == PowerUpRarity.Special 
                ? OtherPowerUpType 
                : PowerUpsHelper.NameOf(powerup);
        }
    }
}
