/*
 * Immutable horse race tier with a size, a duration in seconds, milestones and the balanced width
 * of one milestone. The constructor picks the finish milestone and splits its first- and
 * second-place rewards into credits and the rest. Lookup methods map a balanced progress to
 * milestones and puddles, and bot progress is derived from the time left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceTierModel
    {
        public readonly int Number;
        public readonly int Size;
        public readonly int TimeS;
        public readonly IReadOnlyList<HorseRaceMilestoneModel> Milestones;
        public readonly int MilestoneBalancedSize;
        public HorseRaceMilestoneModel FinishMilestone { get; }
        public RewardModel FirstPlaceCreditsReward { get; }
        public RewardModel[] FirstPlaceAdditionalRewards { get; }
        public RewardModel SecondPlaceCreditsReward { get; }
        public RewardModel[] SecondPlaceAdditionalRewards { get; }

        public HorseRaceTierModel(int number, int size, int timeS, IReadOnlyList<HorseRaceMilestoneModel> milestones, int milestoneBalancedSize)
        {
            Number = number;
            Size = size;
            TimeS = timeS;
            Milestones = milestones;
            MilestoneBalancedSize = milestoneBalancedSize;

            // Throws InvalidOperationException if no milestone is Finish, or if either finish
            // reward list lacks a Credits reward.
            FinishMilestone = Milestones.First(x => x.Type == HorseRaceMilestoneType.Finish);
            FirstPlaceCreditsReward = FinishMilestone.Rewards1.First(x => x.Type == RewardType.Credits);
            FirstPlaceAdditionalRewards = FinishMilestone.Rewards1.Where(x => x.Type != RewardType.Credits).ToArray();
            SecondPlaceCreditsReward = FinishMilestone.Rewards2.First(x => x.Type == RewardType.Credits);
            SecondPlaceAdditionalRewards = FinishMilestone.Rewards2.Where(x => x.Type != RewardType.Credits).ToArray();
        }

        public int GetPuddleByBalancedProgress(int balancedProgress)
        {
            return GetMilestone(balancedProgress).Puddle;
        }

        public HorseRaceMilestoneModel GetMilestone(int balancedProgress)
        {
            // Takes the first milestone in list order whose position is strictly past the
            // progress, falling back to the last one. With positions 10, 20 and 30, progress 15 or
            // 19 gives 20, progress 20 gives 30, and progress 35 gives 30.
            return Milestones.FirstOrDefault(x => x.BalancedPosition > balancedProgress) ?? Milestones.Last();
        }

        public HorseRaceMilestoneModel GetPreviousMilestone(int balancedProgress)
        {
            // Returns the last milestone reached or passed, or null if there is none. With
            // positions 10, 20 and 30, progress 5 gives null and progress 20 gives 20.
            return Milestones.LastOrDefault(x => x.BalancedPosition <= balancedProgress);
        }

        public bool IsParticipantOnMilestone(int participantBalancedProgress, HorseRaceMilestoneModel currentMilestone)
        {
            // The window is half-open. With position 20 and size 5, progress 15 to 19 is on the
            // milestone and 20 is not.
            var milestoneLeftBound = currentMilestone.BalancedPosition - MilestoneBalancedSize;
            return participantBalancedProgress >= milestoneLeftBound && participantBalancedProgress < currentMilestone.BalancedPosition;
        }

        public int CalculateBotBalancedProgress(TimeSpan timeLeft)
        {
            // Elapsed seconds are scaled to the tier size and truncated. Size 100, TimeS 60 and 15
            // s left give 45 s elapsed and a result of 75. The result is not clamped, so more time
            // left than TimeS gives a negative value.
            var lastTimeS = TimeS - timeLeft.TotalSeconds;
            return (int) (Size * lastTimeS / TimeS);
        }
    }
}
