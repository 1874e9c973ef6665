/*
 * Groups one round's scratch-card items with its current and final reward lists, all exposed
 * read-only.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ScratchCards.Common.Models
{
    public class ScratchCardsRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
        public readonly IReadOnlyList<RewardModel> CurrentRewards;
        public readonly IReadOnlyList<RewardModel> FinalRewards;

        public ScratchCardsRoundModel(RoundItemsModel[] bundlesInfosModels,
            IReadOnlyList<RewardModel> currentRewards, IReadOnlyList<RewardModel> finalRewards)
        {
            // The array is stored as given, not copied, so later changes the caller makes to it
            // show through.
            ItemsOnCards = bundlesInfosModels;
            CurrentRewards = currentRewards;
            FinalRewards = finalRewards;
        }
    }
}
