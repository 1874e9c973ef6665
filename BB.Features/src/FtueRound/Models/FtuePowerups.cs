/*
 * Powerup queue with charging settings and labels. Powerups are released strictly in list order,
 * and the same current index also selects the pointer delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    public class FtuePowerups
    {
        private readonly IReadOnlyList<FtuePowerupBase> _powerups;
        private int currentIndex = 0;

        public readonly int DaubCount;
        public readonly int CooldownMs;
        public readonly string ChargingText;
        public readonly string CoolingDownText;
        public readonly string PowerUpText;
        public readonly string ReadyText;
        public readonly IReadOnlyList<int> PointerShowingDelaysMs;

        public FtuePowerups(int daubCount,
            int cooldownMs,
            string chargingText, string coolingDownText, string powerUpText,
            string readyText,
            IReadOnlyList<int> pointerShowingDelaysMs,
            IReadOnlyList<FtuePowerupBase> powerups)
        {
            DaubCount = daubCount;
            CooldownMs = cooldownMs;
            ChargingText = chargingText;
            CoolingDownText = coolingDownText;
            PowerUpText = powerUpText;
            ReadyText = readyText;
            PointerShowingDelaysMs = pointerShowingDelaysMs;
            _powerups = powerups;
        }

        public FtuePowerupBase Current => _powerups[currentIndex];
        /// <summary>
        /// True while any powerup remains unused, whatever the current index is.
        /// </summary>
        public bool IsPowerupAvailable => _powerups.Any(x => !x.IsUsed);

        public void Release()
        {
            // Uses the current powerup and then advances the index; after the last one is
            // released, Current indexes past the end of the list.
            _powerups[currentIndex++].Use();
        }

        public int CountPowerups<TPowerup>(Func<FtuePowerupBase, bool> predicate) where TPowerup: FtuePowerupBase
        {
            // Filters by runtime type first and then by the predicate; for example,
            // CountPowerups<FtueDoubleDaubPowerup>(p => p.IsUsed) counts the used double-daub
            // powerups.
            return _powerups.Count(x => x is TPowerup && predicate(x));
        }

        public bool TryGetPointerDelay(out int delay)
        {
            delay = 0;
            
            if (!PointerShowingDelaysMs.IsNullOrEmpty())
            {
                // The index is clamped to the last delay: with delays of 1000 and 500, index 0
                // gives 1000 and index 1 or beyond gives 500. With no delays, the method returns
                // false and leaves delay at 0.
                var index = currentIndex > PointerShowingDelaysMs.Count - 1 
                    ? PointerShowingDelaysMs.Count - 1
                    : currentIndex;
                delay = PointerShowingDelaysMs[index];
                return true;
            }

            return false;
        }
    }
}
