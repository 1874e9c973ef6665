/*
 * Progress of one mini-game level: balanced progress before and after, the number of wheel picks
 * and the milestones completed. The list is stored by reference, not copied.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingMiniGameProgressModel
    {
        public readonly int BalancedInitialProgress;
        public readonly int BalancedFinalProgress;
        public readonly int WheelPicksCount;
        public readonly IReadOnlyList<ThanksgivingMilestoneModel> CompletedMilestones;

        public ThanksgivingMiniGameProgressModel(int balancedInitialProgress, int balancedFinalProgress, int wheelPicksCount, IReadOnlyList<ThanksgivingMilestoneModel> completedMilestones)
        {
            BalancedInitialProgress = balancedInitialProgress;
            BalancedFinalProgress = balancedFinalProgress;
            WheelPicksCount = wheelPicksCount;
            CompletedMilestones = completedMilestones;
        }
    }
}
