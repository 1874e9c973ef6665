using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Bee.Common.Models
{
    /// <summary>
    /// One map of the bee: its milestones in order (the last one is the final, big-win milestone)
    /// and its side milestones.
    /// </summary>
    internal class BeeMapModel
    {
        public readonly IReadOnlyList<BeeMilestoneModel> Milestones;
        public readonly IReadOnlyList<BeeAdditionalMilestoneModel> AdditionalMilestones;

        public BeeMapModel(IReadOnlyList<BeeMilestoneModel> milestones, IReadOnlyList<BeeAdditionalMilestoneModel> additionalMilestones)
        {
            Milestones = milestones;
            AdditionalMilestones = additionalMilestones;
        }
    }
}
