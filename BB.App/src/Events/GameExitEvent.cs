/*
 * A marker event with no data, available only as the shared Default instance.
 */
using BB.Controllers;

namespace BB.App.Events
{
    public class GameExitEvent : IEvent
    {
        private GameExitEvent()
        {
        }
        public static readonly GameExitEvent Default = new GameExitEvent();
    }
}
