/*
 * Immutable snapshot of challenge progress for a round: item value against its maximum, item
 * values before the round and in total from it, and the current, won and before-round dice counts.
 */
namespace BB.Bingo.RoomModules.DiceMeta.Common.Models
{
    public struct DiceMetaItemsProgressModel
    {
        public readonly int Max;
        public readonly int Value;
        public readonly int TotalFromRoundValue;
        public readonly int BeforeRoundValue;
        public readonly int Dice;
        public readonly int WonDice;
        public readonly int BeforeRoundDice;

        /// <summary>
        /// The parameter order differs from the field order; dice comes third, after max.
        /// </summary>
        public DiceMetaItemsProgressModel(int value, int max, int dice,
            int totalFromRoundValue, int beforeRoundValue, int wonDice, int beforeRoundDice)
        {
            Value = value;
            Max = max;
            TotalFromRoundValue = totalFromRoundValue;
            BeforeRoundValue = beforeRoundValue;
            Dice = dice;
            WonDice = wonDice;
            BeforeRoundDice = beforeRoundDice;
        }
    }
}
