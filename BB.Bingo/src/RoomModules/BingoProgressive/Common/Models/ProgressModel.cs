/*
 * Immutable progress figures for one round. It stores the totals from the round, the value before
 * the round, the bingo count, and the current value with its maximum.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    class ProgressModel
    {
        public readonly int ProgressTotalFromRound;
        public readonly int TotalFromRound;
        public readonly int BeforeValue;
        public readonly int BingoCount;
        public readonly int Value;
        public readonly int Max;

        public ProgressModel(
            int progressTotalFromRound,
            int totalFromRound,
            int beforeValue,
            int bingoCount,
            int value,
            int max)
        {
            ProgressTotalFromRound = progressTotalFromRound;
            TotalFromRound = totalFromRound;
            BeforeValue = beforeValue;
            BingoCount = bingoCount;
            Value = value;
            Max = max;
        }
    }
}
