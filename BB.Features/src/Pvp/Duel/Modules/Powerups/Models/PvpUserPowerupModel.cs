/*
 * Holds the user's powerups, their bar and one cooldown shared by all of them. TryGetIndex and
 * TryGetPowerup map a powerup type to its list position and a position back to its model.
 * UsePowerup charges the bar and sets the cooldown end, which IsReadyToUse and GetCooldownLeft
 * read against the time provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Utils.TimeServices;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Models
{
    internal class PvpUserPowerupModel
    {
        public readonly IReadOnlyList<PvpPowerupModel> Powerups;
        public readonly PvpPowerupBarModel Bar;
        public readonly TimeSpan PowerupCooldownDuration;
        
        private readonly ITimeProvider _timeProvider;
        private DateTime _cooldownEndTime;

        public PvpUserPowerupModel(IReadOnlyList<PvpPowerupModel> powerups, PvpPowerupBarModel bar,
            TimeSpan powerupCooldownDuration, ITimeProvider timeProvider)
        {
            Powerups = powerups;
            Bar = bar;
            PowerupCooldownDuration = powerupCooldownDuration;
            _timeProvider = timeProvider;
        }

        /// <summary>
        /// True before any use, since the end time starts at DateTime.MinValue.
        /// </summary>
        public bool IsReadyToUse => _timeProvider.Now >= _cooldownEndTime;

        public TimeSpan GetCooldownLeft()
        {
            // The result is negative after the cooldown has ended.
            return _cooldownEndTime.Subtract(_timeProvider.Now);
        }

        public bool TryGetIndex(PvpPowerupType type, out int index)
        {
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
            // For example, usageTime t=10 s with a 3 s cooldown ends the cooldown at t=13 s,
            // whatever the current time is.
            _cooldownEndTime = usageTime.Add(PowerupCooldownDuration);
        }
    }
}
