/*
 * Carries the data the scratch-card summary state needs: the claimed rewards (passed to the base
 * parameters), the item models sorted by type, and the point totals.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ScratchCards.RoundSummary
{
    internal class ScratchCardsStateParameters : RoundSummaryStateParameters
    {
        public readonly ScratchCardsItemsModel[] ItemsModels;
        /// <summary>
        /// The player's total taken after the round, so it already includes TotalWonPoints. The
        /// state subtracts one from the other to show the previous total.
        /// </summary>
        public readonly int TotalPoints;
        public readonly int TotalWonPoints;

        public ScratchCardsStateParameters(IReadOnlyCollection<RewardModel> rewards, ScratchCardsItemsModel[] itemsModels, int totalWonPoints, int totalPoints)
            : base(rewards)
        {
            ItemsModels = itemsModels;
            TotalWonPoints = totalWonPoints;
            TotalPoints = totalPoints;
        }
    }
}
