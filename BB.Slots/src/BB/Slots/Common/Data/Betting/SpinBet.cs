/*
 * Plain data for one selectable bet: its per-line value, unlock state, jackpot eligibility and
 * display data, plus the total cost derived from them.
 */
using System.Collections.Generic;
using BB.Slots.Common.Networking.Dto.Machine;

namespace BB.Slots.Common.Data.Betting
{
    public class SpinBet
    {
        public int Index;
        public int Value;
        public int LinesCount;
        public int ApparatusId;
        public int IntervalId;
        public bool IsFixed;
        public int BaseFixedValue;
        public bool HasBwwRespin;
        public bool IsBigWinEligible;
        public int UnlockLevel;
        public bool IsUnlocked;
        public bool HasJackpot;
        public int RewardSubType;
        public float ProgressiveJackpotResetMultiplier;
        public JackpotEligibility ProgressiveJackpotEligibility;
        public IReadOnlyList<int> EligibleJackpotIndexes;

        public BetOverrideSource OverrideSource;

        public bool IsOverridden => OverrideSource != BetOverrideSource.None;
        /// <summary>
        /// Fixed-bet machines multiply by the fixed base instead of the line count: Value 4 on 20
        /// lines costs 80, and on a fixed base of 50 it costs 200.
        /// </summary>
        public int TotalBet => Value * (IsFixed ? BaseFixedValue : LinesCount);
        public string Description;
        public string SplashId;
    }
}
