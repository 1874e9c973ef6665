/*
 * Quest rewards frame configured fluently. Each With method returns the frame, so background
 * style, rewards and a styled banner can be chained in one expression, and the banner's size is
 * exposed.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Quests.Views
{
    public interface IQuestRewardsFrame : IContentView, IDisposableOwner
    {
        IQuestRewardsFrame WithBackgroundStyle(RewardsFrameBackgoundStyle style);

        IQuestRewardsFrame WithRewards(RewardModel[] rewards);

        IQuestRewardsFrame WithStyledRewardBanner(IContentView view);

        Size StyledRewardBannerSize { get; }
    }
}
