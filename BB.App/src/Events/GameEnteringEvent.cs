/*
 * A marker event with no data; the private constructor leaves Default as its only instance.
 */
using BB.Controllers;

namespace BB.App.Events
{
    public class GameEnteringEvent : IEvent
    {
        private GameEnteringEvent()
        {
        }
        public static readonly GameEnteringEvent Default = new GameEnteringEvent();
    }
}
