/*
 * Extends the base spin result data with the bonus spin count, winnings, type and multiplier;
 * every field is readonly and set once in the constructor.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Spin.Data;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Data
{
    public class BonusSpinResultData: SpinResultData
    {
        /// <summary>
        /// Holds a total rather than a delta; StartBonusSpinsNode subtracts the state's current
        /// count to find added spins.
        /// </summary>
        public readonly int SpinsCount;
        public readonly long BonusWinnings;
        public readonly int BonusSpinType;
        public readonly int BonusMultiplier;


        public BonusSpinResultData(int apparatusId, IReadOnlyList<int> reelStopIndexes, int spinsCount, long bonusWinnings, int bonusSpinType, int bonusMultiplier, IReadOnlyList<int> animatedSymbols)
        : base(apparatusId, reelStopIndexes, animatedSymbols)
        {
            SpinsCount = spinsCount;
            BonusWinnings = bonusWinnings;
            BonusSpinType = bonusSpinType;
            BonusMultiplier = bonusMultiplier;
        }
    }
}
