/*
 * Bus event that carries the powerup model the user activated. The reference is stored as given
 * and exposed read-only.
 */
using BB.EventBus;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpUserPowerupActivatedEvent : IEventBusEvent
    {
        public readonly PvpPowerupModel Powerup;

        public PvpUserPowerupActivatedEvent(PvpPowerupModel powerup)
        {
            Powerup = powerup;
        }
    }
}
