/*
 * Snapshot of a tier: its number, state, goal points, current points and ordered milestones, all
 * fixed at construction.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerTierModel
    {
        public readonly int Number;
        public readonly IReadOnlyList<WomenSoccerMilestoneModel> Milestones;
        public readonly WomenSoccerTierState State;
        public readonly int GoalPoints;
        public readonly int CurrentPoints;

        public WomenSoccerTierModel(
            int number,
            WomenSoccerTierState state,
            int goalPoints,
            int currentPoints,
            IReadOnlyList<WomenSoccerMilestoneModel> milestones)
        {
            Number = number;
            State = state;
            GoalPoints = goalPoints;
            CurrentPoints = currentPoints;
            Milestones = milestones;
        }

        /// <summary>
        /// Returns the rewards of the last milestone in the list. Last() throws
        /// InvalidOperationException if Milestones is empty and ArgumentNullException if it is
        /// null.
        /// </summary>
        public IReadOnlyList<RewardModel> GrandRewards => Milestones.Last().Rewards;
    }
}
