using BB.Controllers;

namespace BB.Bingo.Room.Common.Events
{
    /// <summary>
    /// Bubbles up from a card when a called ball is missed on a card that is not shown.
    /// </summary>
    internal class LostBallEvent : IEvent
    {
        public static readonly LostBallEvent Default = new LostBallEvent();
    }
}
