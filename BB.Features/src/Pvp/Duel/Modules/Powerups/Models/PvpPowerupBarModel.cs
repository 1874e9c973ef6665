/*
 * Tracks a fractional powerup bar value. AddValue passes the sum through MathUtils.GetInRange with
 * MinValue and MaxValue, and raises RoundValueUpdated when the whole part of the value changes.
 * UsePowerup spends a powerup's price through AddValue, and first raises a mismatch event on the
 * duel bus if the balance is short. Whether a powerup may be used is left to the powerup's own
 * freeze check, using the freeze time set by SetConfig.
 */
using System;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Utils.TimeServices;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Models
{
    internal class PvpPowerupBarModel
    {
        /// <summary>
        /// Tolerance for comparing the two floored values, which are whole numbers held as doubles.
        /// </summary>
        private const float Epsilon = 0.00001f;

        public readonly int MaxValue;
        public readonly int MinValue;
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly ITimeProvider _timeProvider;
        private TimeSpan _powerupUseFreezeTime;

        /// <summary>
        /// The arguments are the new whole part and the new exact value. The empty default lets
        /// Invoke run with no subscribers.
        /// </summary>
        public event Action<int, float> RoundValueUpdated = (_, __) => { };
        
        public PvpPowerupBarModel(int maxValue, int timeToFillOnePartMs,
            IPvpDuelEventBus duelEventBus, ITimeProvider timeProvider)
        {
            MaxValue = maxValue;
            TimeToFillOnePartMs = timeToFillOnePartMs;
            _duelEventBus = duelEventBus;
            _timeProvider = timeProvider;
        }

        public int TimeToFillOnePartMs { get; private set; }
        public float CurrentValue { get; private set; }

        public void SetConfig(PvpPowerupsUiConfig uiConfig)
        {
            // Until this is called the freeze time is zero.
            _powerupUseFreezeTime = TimeSpan.FromMilliseconds(uiConfig.PowerupUseFreezeTimeMs);
        }

        public void AddValue(float addition)
        {
            var newValue = MathUtils.GetInRange(CurrentValue + addition, MinValue, MaxValue);
            if (IsRoundValueReached(CurrentValue, newValue, out var roundValue))
            {
                // Raised before CurrentValue is updated, so handlers still read the old value. It
                // fires once per call even if several whole steps are crossed.
                RoundValueUpdated.Invoke(roundValue, newValue);
            }
            
            CurrentValue = newValue;
        }

        /// <summary>
        /// Compares floors. Going from 2.7 to 3.1 gives 2 against 3, so it changes with roundValue
        /// 3. Going from 2.2 to 2.9 gives no change. Spending 2 from 3.1 gives 3 against 1, with
        /// roundValue 1. When nothing changes, roundValue is 0.
        /// </summary>
        private static bool IsRoundValueReached(float currentValue, float nextValue, out int roundValue)
        {
            var roundValueChanged = Math.Abs(Math.Floor(nextValue) - Math.Floor(currentValue)) > Epsilon;
            roundValue = roundValueChanged ? (int) Math.Floor(nextValue) : 0;
            return roundValueChanged;
        }

        public bool CanUsePowerup(PvpPowerupModel powerup)
        {
            // CanUse records the use time whenever it returns true, so this call is not a pure
            // check.
            return powerup.CanUse(_powerupUseFreezeTime);
        }

        public bool ReadyToUsePowerup(PvpPowerupModel powerup)
        {
            return CurrentValue >= powerup.Price;
        }

        public void UsePowerup(PvpPowerupModel powerup, DateTime usageTime)
        {
            // A short balance is only reported. The price is still deducted, and the result still
            // passes through AddValue's range step.
            if (CurrentValue < powerup.Price)
            {
                _duelEventBus.Raise(new PvpPowerupBarBalanceMismatchEvent(CurrentValue, powerup));
            }
            
            var priceNegative = -powerup.Price;
            AddValue(priceNegative);
        }

        public void UpdateFillTime(int timeMs)
        {
            TimeToFillOnePartMs = timeMs;
        }
    }
}
