/*
 * Base for game results, adding GameInfo to a return-to-map result. The int overload wraps a city
 * id in a new GameInfo, while callers with a subclass such as SlotsGameInfo pass it in directly.
 */
using BB.App.Map;
using BB.Controllers;

namespace BB.App.Games
{
    public abstract class GameResultBase : ReturnToMapResultBase
    {
        public readonly GameInfo GameInfo;

        protected GameResultBase(GameInfo gameInfo, MapType targetMap, ControllerBase controller) : base(targetMap, controller)
        {
            GameInfo = gameInfo;
        }

        protected GameResultBase(int cityId, MapType targetMap, ControllerBase controller)
            : this(new GameInfo(cityId), targetMap, controller)
        {
        }
    }
}
