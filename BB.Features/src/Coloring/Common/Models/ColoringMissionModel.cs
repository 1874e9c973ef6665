/*
 * Readonly mission data with a target count and two reward arrays. Both arrays hold RewardModel,
 * and neither their lengths nor their contents are tied together here.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringMissionModel
    {
        public readonly int AreasPaintedTarget;
        public readonly RewardModel[] WonRewardModels;
        public readonly RewardModel[] WonRewardViewModels;

        public ColoringMissionModel(int areasPaintedTarget, RewardModel[] wonRewardModels, RewardModel[] wonRewardViewModels)
        {
            AreasPaintedTarget = areasPaintedTarget;
            WonRewardModels = wonRewardModels;
            WonRewardViewModels = wonRewardViewModels;
        }
    }
}
