/*
 * A tier's track of milestones, with lookups by progress value and by milestone number. The
 * lookups assume Milestones is ordered by ascending number and position. The constructor takes
 * FinishRewards from the milestone flagged IsLast, so a list with no such milestone throws.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingTierModel
    {
        public readonly int Size;
        public readonly IReadOnlyList<ThanksgivingMilestoneModel> Milestones;
        public readonly int MilestoneBalancedSize;
        public IReadOnlyList<RewardModel> FinishRewards { get; }

        public ThanksgivingMilestoneModel GetMilestoneByProgress(int progress)
        {
            // Example: with positions 10, 20 and 30, progress 20 gives the milestone at 30 and
            // progress 35 gives the last one. An empty list throws.
            return Milestones.FirstOrDefault(x => x.Position > progress) ?? Milestones.Last();
        }

        public ThanksgivingMilestoneModel GetMilestone(int number)
        {
            // Throws if no milestone has this number.
            return Milestones.First(x => x.Number == number);
        }

        public int GetMilestoneStartBalancedPosition(int number)
        {
            // The first milestone has no predecessor, so it starts at 0.
            return GetPreviousMilestone(number)?.BalancedPosition ?? 0;
        }

        public ThanksgivingMilestoneModel GetPreviousMilestone(int number)
        {
            // Returns null when the given number is the lowest or below it.
            return Milestones.LastOrDefault(x => x.Number < number);
        }

        public int GetMilestoneStartPosition(int number)
        {
            return GetPreviousMilestone(number)?.Position ?? 0;
        }

        public ThanksgivingTierModel(int size, IReadOnlyList<ThanksgivingMilestoneModel> milestones, int milestoneBalancedSize)
        {
            Size = size;
            Milestones = milestones;
            MilestoneBalancedSize = milestoneBalancedSize;
            var lastMilestone = milestones.First(x => x.IsLast);
            FinishRewards = lastMilestone.TotalRewards;
        }
    }
}
