/*
 * Content view for a flying reward. WithReward attaches the reward view and returns the fly view
 * type so calls can chain, and SetPosition places the view. The pre-fly, fly, fade-away and
 * sparkle steps can each be awaited, and FlyDuration is a float.
 */
using BB.Assets;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneObjectiveFlyRewardView : IContentView
    {
        float FlyDuration { get; }
        Task PlayPreFlyAnimationAsync();
        Task PlayFlyAnimationAsync();
        Task FadeAwayAsync();
        Task ShowSparklesAsync(bool withSound = false);

        void SetPosition(Vector2D position);
        IMapMilestoneObjectiveFlyRewardView WithReward(IContentView rewardView);
    }
}
