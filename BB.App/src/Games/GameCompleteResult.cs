/*
 * Game result for a finished game, built from full game info or only a city id, naming the map to
 * return to and the controller that produced it.
 */
using BB.App.Map;
using BB.Controllers;

namespace BB.App.Games
{
    public class GameCompleteResult : GameResultBase
    {
        public GameCompleteResult(GameInfo gameInfo, MapType targetMap, ControllerBase controller) : base(gameInfo, targetMap, controller)
        {
        }

        public GameCompleteResult(int cityId, MapType targetMap, ControllerBase controller) : base(cityId, targetMap, controller)
        {
        }
    }
}
