/*
 * Inputs for MetaChallengeState. The rewards go to the base parameters, and the grouped items and
 * the win and total points are kept for the reward animation. All fields are set once in the
 * constructor.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MetaChallenge.RoundSummary
{
    internal class MetaChallengeStateParameters : RoundSummaryStateParameters
    {
        public readonly int WinPoints;
        public readonly int TotalPoints;
        /// <summary>
        /// One entry per item type, already grouped and ordered by MetaChallengeStateFactory.
        /// </summary>
        public readonly IReadOnlyCollection<MetaChallengeProgressItemModel> Items;

        public MetaChallengeStateParameters(
            IReadOnlyCollection<RewardModel> rewards,
            IReadOnlyCollection<MetaChallengeProgressItemModel> items,
            int totalPoints,
            int winPoints) : base(rewards)
        {
            Items = items;
            WinPoints = winPoints;
            TotalPoints = totalPoints;
        }
    }
}
