/*
 * Holds the outcome of one card purchase, which is the new balance, the tiles drawn and the
 * winning lines. It extracts the chest reward once, when it is built.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 8618

namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class MinigamePurchaseCardResultModel
    {
        public readonly int Balance;
        public readonly IReadOnlyList<MinigameCardEntityModel> CardTiles;
        public readonly IReadOnlyList<MinigameSummaryItemModel> Outcome;
        public readonly RewardModel ChestModel;

        public MinigamePurchaseCardResultModel(int balance, MinigameCardEntityModel[] cardTiles, IReadOnlyList<MinigameSummaryItemModel> outcome)
        {
            Balance = balance;
            CardTiles = cardTiles;
            Outcome = outcome;
            // The reward comes from the first outcome line counted as a chest win, and is null if
            // there is none. Outcome must not be null.
            ChestModel = Outcome.FirstOrDefault(f => f.IsChestWin)?.CurrentReward;
        }
    }
}
