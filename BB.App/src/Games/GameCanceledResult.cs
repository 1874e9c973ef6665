/*
 * Game result for a cancelled game, built from either full game info or only a city id, along with
 * the target map and the originating controller.
 */
using BB.App.Map;
using BB.Controllers;

namespace BB.App.Games
{
    public class GameCanceledResult : GameResultBase
    {
        public GameCanceledResult(GameInfo gameInfo, MapType targetMap, ControllerBase controller) : base(gameInfo, targetMap, controller)
        {
        }

        public GameCanceledResult(int cityId, MapType targetMap, ControllerBase controller) : base(cityId, targetMap, controller)
        {
        }
    }
}
