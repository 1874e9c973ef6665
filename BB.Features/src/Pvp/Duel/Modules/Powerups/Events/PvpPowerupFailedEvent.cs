/*
 * Event-bus message that reports a failed powerup by its type, together with the bar value at that
 * moment; both fields are fixed once constructed.
 */
using BB.EventBus;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpPowerupFailedEvent : IEventBusEvent
    {
        public readonly PvpPowerupType Type;
        public readonly float CurrentBarValue;

        public PvpPowerupFailedEvent(PvpPowerupType type, float currentBarValue)
        {
            Type = type;
            CurrentBarValue = currentBarValue;
        }
    }
}
