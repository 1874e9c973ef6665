/*
 * Tooltip content view whose reward views are added one at a time and cleared all together.
 */
using BB.Assets;
using BB.UI.Controls;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneGroupedRewardsObjectiveTooltip : ITooltip, IContentView
    {
        void AddRewardView(IMapMilestoneRewardView rewardView);
        void ClearRewardViews();
    }
}
