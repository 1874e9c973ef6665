/*
 * Internal event message with a powerup type held as an enum, not a string, and a user id.
 */
using BB.EventBus;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    internal class PvpPowerupFailedDto : IEventBusEvent
    {
        public PvpPowerupType powerupType;
        public string userId;
    }
}
