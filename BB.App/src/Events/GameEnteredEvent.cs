/*
 * A marker event with no data, used only through its shared Default instance.
 */
using BB.Controllers;

namespace BB.App.Events
{
    public class GameEnteredEvent : IEvent
    {
        private GameEnteredEvent()
        {
        }
        public static readonly GameEnteredEvent Default = new GameEnteredEvent();
    }
}
