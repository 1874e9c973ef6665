/*
 * Event-bus message that carries a powerup type, the time it was last used and the freeze span
 * that applies to it. All three are copied in by the constructor and cannot change afterwards.
 */
using System;
using BB.EventBus;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal class PvpPowerupFreezeTimeExceededEvent : IEventBusEvent
    {
        public readonly PvpPowerupType Type;
        public readonly DateTime LastUseTime;
        public readonly TimeSpan PowerupFreezeTime;

        public PvpPowerupFreezeTimeExceededEvent(
            PvpPowerupType type,
            DateTime lastUseTime,
            TimeSpan powerupFreezeTime)
        {
            Type = type;
            LastUseTime = lastUseTime;
            PowerupFreezeTime = powerupFreezeTime;
        }
    }
}
