/*
 * A completion result that also carries the event which caused it. ToString gives the runtime type
 * name followed by that event, and this is the string the bingo controller sends in its
 * BINGO_COMPLETE analytics.
 */
using BB.App.Map;
using BB.Controllers;

namespace BB.App.Games
{
    public class GameCompleteWithEventResult : GameCompleteResult
    {
        public readonly IEvent Event;

        public GameCompleteWithEventResult(GameInfo gameInfo, MapType targetMap, IEvent @event, ControllerBase controller) : base(gameInfo, targetMap, controller)
        {
            Event = @event;
        }

        public GameCompleteWithEventResult(int cityId, MapType targetMap, IEvent @event, ControllerBase controller) : base(cityId, targetMap, controller)
        {
            Event = @event;
        }

        public override string ToString()
        {
            return $"{GetType()}: With {Event}";
        }
    }
}
