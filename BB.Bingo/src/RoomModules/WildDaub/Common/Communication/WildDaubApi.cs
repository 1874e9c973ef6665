/*
 * Reports each use of the wild daub power-up as a client instrumentation event. The round id, the
 * seconds left and the city id are packed into a parameter dictionary under fixed keys and sent
 * through the game instrumentation facade.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Bingo.RoomModules.WildDaub.Common.Communication
{
    internal class WildDaubApi : IWildDaubApi
    {
        private const string WildDaubUseAction = "blitz_wild_daub_use";

        private const string RoundIdKey = "roundId";
        private const string SecondsLeftatDaubKey = "secondsLeftAtDaub";
        private const string CityIdKey = "cityId";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public WildDaubApi(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        /// <summary>
        /// secondsLeft is forwarded as given; WildDaubPowerUpController passes -1 when the
        /// countdown expired and the whole remaining seconds otherwise.
        /// </summary>
        public void SendWildDaubUseInstrumentation(string roundId, int secondsLeft, int cityId) {
            var eventParams = new Dictionary<string, object> {
                [RoundIdKey] = roundId,
                [SecondsLeftatDaubKey] = secondsLeft,
                [CityIdKey] = cityId
            };
            _gameInstrumentationFacade.SendInstrumentClientEvent(WildDaubUseAction, eventParams);
        }
        
    }
}
