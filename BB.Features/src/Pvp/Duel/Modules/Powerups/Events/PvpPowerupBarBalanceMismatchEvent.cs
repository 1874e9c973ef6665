/*
 * Event-bus message that pairs a powerup model with a bar value. Both are read-only after
 * construction, and the constructor takes the value first and the model second.
 */
using BB.EventBus;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpPowerupBarBalanceMismatchEvent : IEventBusEvent
    {
        public readonly PvpPowerupModel Powerup;
        public readonly float CurrentValue;

        public PvpPowerupBarBalanceMismatchEvent(
            float currentValue,
            PvpPowerupModel powerup)
        {
            Powerup = powerup;
            CurrentValue = currentValue;
        }
    }
}
