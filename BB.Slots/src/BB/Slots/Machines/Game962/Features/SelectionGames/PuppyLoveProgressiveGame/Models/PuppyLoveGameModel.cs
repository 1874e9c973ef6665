/*
 * Holds the converted game result; TotalWin multiplies the winning pool's Amount by Multiplier, so
 * 500 and 3 give 1500.
 */
using BB.Slots.Features.SelectionGames.Models;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models
{
    internal class PuppyLoveGameModel : ISelectionGameModel
    {
        public int Multiplier;
        public PuppyLovePrizePool PrizePool;
        public PuppyLoveRoundModel Round;
        public int TotalWin => PrizePool.Amount * Multiplier;
    }
}
