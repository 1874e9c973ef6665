/*
 * Converts server pick data into the game model. Items with stage 0 become prize pools, and items
 * with stage 1 become multipliers. The item flagged IsLastItem in each stage is the winner. The
 * same winning prize pool object is placed in both the game model and the round model.
 */
using System.Linq;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.MiniGame.Common;
using BB.Slots.Features.SelectionGames.Services;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models;
using BB.Utils;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Services
{
    internal class PuppyLoveModelConverter : ISelectionGameModelConverter<PuppyLoveGameModel>
    {
        public PuppyLoveGameModel Convert(PickGameData data)
        {
            var items = ((IMiniPickGameData) data).Frame.ScatterState.Items;
            // Prize pools keep the order of the stage 0 items. For example, labels [1, 2, 3] with
            // the last item at position 1 make the pool with label 2 the winner.
            var basePrizes = items.Where(p => p.StageIndex == 0).ToArray();
            var prizePool = basePrizes.Select(p => new PuppyLovePrizePool {Label = p.Data.Label, Amount = p.Data.Amount}).ToArray();
            var winningPrizeIndex = basePrizes.IndexOf(p => p.IsLastItem);
            var winningPrize = prizePool[winningPrizeIndex];

            var multiplierItems = items.Where(p => p.StageIndex == 1).ToArray();
            var multiplierItemIndex = multiplierItems.IndexOf(p => p.IsLastItem);
            var multiplierItem = multiplierItems[multiplierItemIndex];
            var multiplier = (int) multiplierItem.Data.Multiplier;
            return new PuppyLoveGameModel
            {
                Multiplier = (int) multiplierItems[multiplierItemIndex].Data.Multiplier,
                PrizePool = prizePool[winningPrizeIndex],
                Round = new PuppyLoveRoundModel 
                {
                    WinningPrize = winningPrize,
                    AllPrizes = prizePool.ToArray(),
                    NonWinningPrizes = prizePool.Except(Enumerable.Repeat(winningPrize, 1)).ToArray(),
                    NonWinningMultipliers = multiplierItems.Except(Enumerable.Repeat(multiplierItem, 1)).Select(p => (int)p.Data.Multiplier).ToArray(),
                    WinningMultiplier = multiplier,
                    IsPrizeChosen = basePrizes[winningPrizeIndex].IsDone
                }
            };
        }
    }
}
