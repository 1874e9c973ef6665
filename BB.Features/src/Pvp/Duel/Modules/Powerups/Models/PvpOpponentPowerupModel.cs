/*
 * Holds the opponent's powerup list, their powerup bar and one cooldown shared by all their
 * powerups. UsePowerup charges the bar and starts the cooldown from the usage time. IsReadyToUse
 * and GetCooldownLeft compare that end time with the injected time provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Utils.TimeServices;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Models
{
    internal class PvpOpponentPowerupModel
    {
        public readonly IReadOnlyList<PvpPowerupModel> Powerups;
        public readonly PvpPowerupBarModel Bar;
        public readonly TimeSpan PowerupCooldownDuration;
        
        private readonly ITimeProvider _timeProvider;
        /// <summary>
        /// Defaults to DateTime.MinValue, so IsReadyToUse is true until the first UsePowerup.
        /// </summary>
        private DateTime _cooldownEndTime;

        public PvpOpponentPowerupModel(IReadOnlyList<PvpPowerupModel> powerups, PvpPowerupBarModel bar,
            TimeSpan powerupCooldownDuration, ITimeProvider timeProvider)
        {
            Powerups = powerups;
            Bar = bar;
            PowerupCooldownDuration = powerupCooldownDuration;
            _timeProvider = timeProvider;
        }

        public bool IsReadyToUse => _timeProvider.Now >= _cooldownEndTime;

        /// <summary>
        /// Goes negative once the cooldown has passed. For example, with a use at t=0 and a 5 s
        /// cooldown, this returns 3 s at t=2.
        /// </summary>
        public TimeSpan GetCooldownLeft()
        {
            return _cooldownEndTime.Subtract(_timeProvider.Now);
        }

        public bool TryGetIndex(PvpPowerupType type, out int index)
        {
            // IndexOf with a predicate gives -1 when no powerup has the type, which turns into a
            // false return.
            index = Powerups.IndexOf(p => p.Type == type);
            return index != -1;
        }

        public bool TryGetPowerup(int index, out PvpPowerupModel model)
        {
            if (index < Powerups.Count)
            {
                model = Powerups[index];
                return true;
            }

            model = null;
            return false;
        }
        
        public void UsePowerup(PvpPowerupModel powerup, DateTime usageTime)
        {
            Bar.UsePowerup(powerup, usageTime);
            // The end time is based on usageTime, not on the provider's current time.
            _cooldownEndTime = usageTime.Add(PowerupCooldownDuration);
        }
    }
}
