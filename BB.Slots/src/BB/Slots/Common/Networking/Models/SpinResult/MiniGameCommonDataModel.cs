/*
 * Shared mini-game values: starting coins, free spins, multiplier, picks, total bet, current stage
 * and stage count, plus counters.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MiniGameCommonDataModel
    {
        public int StartCoins;
        public int FreeSpins;
        public int Multiplier;
        public int Picks;
        public int TotalBet;
        public int Stage;
        public int StageCount;
        public MiniGameCounterModel[] Counters;
    }
}
