/*
 * Describes one trail milestone as a point range from StartPoints to GoalPoints, with completion
 * flags and its rewards. The constructor splits the rewards it is given into MainRewards, which
 * holds every reward not of type PEG2, and AdditionalReward, which holds the first PEG2 reward or
 * null. TryGetRelativeProgressValue turns a point count inside the range into a fraction from 0 to
 * 1.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailMilestoneModel
    {
        public readonly int Number;
        public readonly int StartPoints;
        public readonly int GoalPoints;
        public readonly float ProgressValue;
        public readonly bool IsLast;
        public readonly bool IsCompleted;
        public readonly bool WillBeCompleted;
        public readonly IReadOnlyList<RewardModel> TotalRewards;

        public PlainTrailMilestoneModel(
            int number,
            int startPoints,
            int goalPoints,
            float progressValue,
            bool isLast,
            bool isCompleted,
            bool willBeCompleted,
            IReadOnlyList<RewardModel> rewards
        )
        {
            Number = number;
            StartPoints = startPoints;
            GoalPoints = goalPoints;
            ProgressValue = progressValue;
            IsLast = isLast;
            IsCompleted = isCompleted;
            WillBeCompleted = willBeCompleted;
            TotalRewards = rewards;

            // Where keeps the order of the input list; a null rewards list throws here.
            MainRewards = rewards.Where(x => x.Type != RewardType.PEG2).ToList();
            // Only the first PEG2 reward is picked; any later PEG2 entries remain only in
            // TotalRewards.
            AdditionalReward = rewards.FirstOrDefault(x => x.Type == RewardType.PEG2);
        }

        public IReadOnlyList<RewardModel> MainRewards { get; }
        public RewardModel AdditionalReward { get; }
        public bool WithAdditionalReward => AdditionalReward != null;

        public bool TryGetRelativeProgressValue(int points, out float progressValue)
        {
            // Both ends are inclusive, so points equal to GoalPoints gives 1 and points equal to
            // StartPoints gives 0.
            var contains = points >= StartPoints && points <= GoalPoints;
            if (!contains)
            {
                progressValue = 0;
                return false;
            }

            var milestoneSize = GoalPoints - StartPoints;
            // Example: StartPoints 100, GoalPoints 300 and points 150 give 50 / 200 = 0.25. If
            // StartPoints equals GoalPoints, float division of 0 by 0 gives NaN and does not
            // throw.
            progressValue = (float)(points - StartPoints) / milestoneSize;
            return true;
        }
    }
}
