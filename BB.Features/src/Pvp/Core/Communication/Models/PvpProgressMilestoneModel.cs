/*
 * One progress milestone: id, the progress value that reaches it, total progress and rewards. Its
 * completion flag starts from the server, and afterwards only Complete changes it, always to true.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpProgressMilestoneModel
    {
        public readonly int Id;
        /// <summary>
        /// PvpProgressModel and PvpEventModel treat the milestone with the highest value here as
        /// the last one.
        /// </summary>
        public readonly int MilestoneProgress;
        public readonly int TotalProgress;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public PvpProgressMilestoneModel(int id, int milestoneProgress, int totalProgress, bool isCompleted, IReadOnlyList<RewardModel> rewards)
        {
            Id = id;
            MilestoneProgress = milestoneProgress;
            TotalProgress = totalProgress;
            IsCompleted = isCompleted;
            Rewards = rewards;
        }

        public bool IsCompleted { get; private set; }

        public void Complete()
        {
            IsCompleted = true;
        }
    }
}
