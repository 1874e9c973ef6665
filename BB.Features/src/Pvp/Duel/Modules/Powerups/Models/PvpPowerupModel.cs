/*
 * Describes one powerup: its type, its string type, a changeable price and the time it was last
 * allowed to be used. CanUse enforces a minimum gap between uses, reading the static Time.Now
 * rather than an injected provider.
 */
using System;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Models
{
    internal class PvpPowerupModel
    {
        public readonly PvpPowerupType Type;
        public readonly string StringType;
        private readonly IPvpDuelEventBus _duelEventBus;
        private DateTime _lastUseTime;

        public PvpPowerupModel(PvpPowerupType type,
            string stringType,
            int price,
            IPvpDuelEventBus duelEventBus)
        {
            StringType = stringType;
            Type = type;
            Price = price;
            _duelEventBus = duelEventBus;
        }

        public int Price { get; private set; }

        public bool CanUse(TimeSpan powerupFreezeTime)
        {
            // _lastUseTime starts at DateTime.MinValue, so the first call passes. A passing call
            // raises the freeze-time event and restarts the gap from now.
            if (_lastUseTime + powerupFreezeTime <= Time.Now)
            {
                _duelEventBus.Raise(new PvpPowerupFreezeTimeExceededEvent(Type, _lastUseTime, powerupFreezeTime));
                _lastUseTime = Time.Now;
                return true;
            }

            return false;
        }
        
        public void ChangePrice(int price)
        {
            Price = price;
        }
    }
}
