/*
 * Wraps a game result as an IEvent so it can be dispatched like any other event.
 */
using BB.Controllers;

namespace BB.App.Games
{
    public class GameCompleteEvent : IEvent
    {
        public readonly GameResultBase Result;

        public GameCompleteEvent(GameResultBase result)
        {
            Result = result;
        }
    }
}
