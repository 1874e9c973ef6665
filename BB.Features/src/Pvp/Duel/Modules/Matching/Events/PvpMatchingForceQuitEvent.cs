/*
 * Parameterless event on the non-async bus interface; its private constructor makes Default the
 * one shared instance.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.Matching.Events
{
    internal class PvpMatchingForceQuitEvent : IEventBusEvent
    {
        public static readonly PvpMatchingForceQuitEvent Default = new PvpMatchingForceQuitEvent();
        
        private PvpMatchingForceQuitEvent()
        {
        }
    }
}
