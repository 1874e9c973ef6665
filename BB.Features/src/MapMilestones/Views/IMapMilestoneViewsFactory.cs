/*
 * Creates the milestone views. The two popups are built asynchronously from progress info, can be
 * cancelled and are wrapped in OperationResult; every other view is returned synchronously.
 * Reward, grand reward and fly reward views take a RewardModel, and objective views take an
 * objective view model. The grand prize line, separator, tooltip and daily bonus panel views take
 * no arguments.
 */
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Popups;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneViewsFactory
    {
        Task<OperationResult<IMapMilestonePopup>> CreatePopupAsync(MapMilestoneProgressInfo info, CancellationToken token);
        Task<OperationResult<IMapMilestoneLockedPopup>> CreateLockedPopupAsync(MapMilestoneProgressInfo info, CancellationToken token);
        IMapMilestoneGrandPrizeLineView CreateGrandPrizeLineView();
        IMapMilestoneProgressSeparatorView CreateProgressSeparatorView();
        IMapMilestoneRewardView CreateRewardView(RewardModel reward);
        IMapMilestoneGrandRewardView CreateGrandRewardView(RewardModel reward);
        IMapMilestoneObjectiveView CreateObjectiveView(MapMilestoneObjectiveViewModel objectiveViewModel);
        IMapMilestoneGroupedRewardsObjectiveTooltip CreateGroupedRewardsObjectiveTooltip();
        IMapMilestoneDailyBonusPanelView CreateDailyBonusPanelView();
        IMapMilestoneObjectiveFlyRewardView CreateObjectiveFlyRewardView(RewardModel rewardModel);
    }
}
