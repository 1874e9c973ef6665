/*
 * A saga's title, its level cards and the rewards for completing it, with both arrays stored by
 * reference as passed.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.HiddenObjects.Common.Models
{
    internal class SagaModel
    {
        public readonly string Title;
        public readonly LevelCardModel[] Levels;
        public readonly RewardModel[] CompleteRewardViews;

        public SagaModel(string title, LevelCardModel[] levels, RewardModel[] completeRewardViews)
        {
            Title = title;
            Levels = levels;
            CompleteRewardViews = completeRewardViews;
        }
    }
}
