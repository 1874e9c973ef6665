/*
 * Result for a lost connection, carrying the disconnect reason next to the game info and target
 * map. ToString gives the runtime type and reason, which SlotsGameController sends in its
 * completion tracking event.
 */
using BB.App.Map;
using BB.Controllers;
using BB.Features.CityConnectionLost;

namespace BB.App.Games
{
    public class GameDisconnectedResult : GameResultBase
    {
        public readonly DisconnectReason Reason;

        public GameDisconnectedResult(GameInfo gameInfo, MapType targetMap, DisconnectReason reason, ControllerBase controller) : base(gameInfo, targetMap, controller)
        {
            Reason = reason;
        }

        public override string ToString()
        {
            return $"{GetType()}: {Reason}";
        }
    }
}
