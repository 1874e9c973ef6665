/*
 * Tutorial event carrying only a name, which each handler matches against its own EventName.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events
{
    internal class PvpTutorialEvent : IEventBusAsyncEvent
    {
        public readonly string EventName;

        public PvpTutorialEvent(string eventName)
        {
            EventName = eventName;
        }
    }
}
