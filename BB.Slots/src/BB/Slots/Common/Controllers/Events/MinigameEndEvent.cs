/*
 * Event that carries no data; instances are created directly with new.
 */
using BB.Controllers;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Controllers.Events
{
    public class MinigameEndEvent : IEvent
    {
        public MinigameEndEvent()
        {
        }
    }
}
