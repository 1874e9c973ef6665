/*
 * Wraps one batch of initial rewards as a read-only list, set once at construction.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningInitialRewardsBatchModel
    {
        public readonly IReadOnlyList<LightningRewardModel> InitialRewards;
        
        public LightningInitialRewardsBatchModel(IReadOnlyList<LightningRewardModel> initialRewards)
        {
            InitialRewards = initialRewards;
        }
    }
}
