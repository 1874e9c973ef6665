/*
 * Holds progress map state: the current value, the maximum and the milestone list. These are the
 * same kinds of input that ProgressMapMilestonesBuilder takes for progress, size and milestones.
 */
using System.Collections.Generic;

namespace BB.Features.ScratchCards.ProgressMap.Models
{
    class ProgressMapModel
    {
        public readonly int Value;
        public readonly int Max;
        public readonly IReadOnlyList<ProgressMilestoneModel> Milestones;

        public ProgressMapModel(int value, int max, IReadOnlyList<ProgressMilestoneModel> milestones)
        {
            Value = value;
            Max = max;
            Milestones = milestones;
        }
    }
}
