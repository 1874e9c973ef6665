/*
 * Describes one milestone as a point range from StartPoints to GoalPoints, with its rewards and a
 * completion flag. It can map a point total into that range as a fraction from 0 to 1.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerMilestoneModel
    {
        public readonly int Number;

        public readonly int StartPoints;

        public readonly int GoalPoints;

        public readonly IReadOnlyList<RewardModel> Rewards;

        public readonly bool Completed;

        public WomenSoccerMilestoneModel(
            int number,
            int startPoints,
            int goalPoints,
            IReadOnlyList<RewardModel> rewards,
            bool completed)

        {
            Number = number;
            StartPoints = startPoints;
            GoalPoints = goalPoints;
            Rewards = rewards;
            Completed = completed;
        }

        /// <summary>
        /// Returns true with the fraction when points lie in the inclusive range; for example,
        /// start 100, goal 200 and points 150 give 0.5. Outside the range it returns false with 0.
        /// </summary>
        public bool TryGetRelativeProgressValue(int points, out float progressValue)
        {
            if (points >= StartPoints && points <= GoalPoints)
            {
                int goalDelta = GoalPoints - StartPoints;
                // If StartPoints equals GoalPoints and points equals both, this evaluates 0f / 0,
                // which produces NaN in float arithmetic instead of throwing.
                progressValue = (float)(points - StartPoints) / goalDelta;
                return true;
            }

            progressValue = 0;
            return false;
        }
    }
}
