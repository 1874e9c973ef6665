/*
 * Bus event that names the type of a powerup the user has applied; it carries only the type, not
 * the whole model.
 */
using BB.EventBus;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpUserPowerupAppliedEvent : IEventBusEvent
    {
        public readonly PvpPowerupType PowerupType;

        public PvpUserPowerupAppliedEvent(PvpPowerupType powerupType)
        {
            PowerupType = powerupType;
        }
    }
}
