/*
 * Round data built by the converter. The NonWinning arrays fill the unpicked buttons by position,
 * and IsPrizeChosen makes the round skip the prize stage.
 */
using BB.Slots.Features.SelectionGames.Models;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models
{
    internal class PuppyLoveRoundModel : ISelectionRoundModel
    {
        public PuppyLovePrizePool[] AllPrizes;
        public PuppyLovePrizePool[] NonWinningPrizes;
        public PuppyLovePrizePool WinningPrize;
        public bool IsPrizeChosen;

        public int[] NonWinningMultipliers;
        public int WinningMultiplier;
    }
}
