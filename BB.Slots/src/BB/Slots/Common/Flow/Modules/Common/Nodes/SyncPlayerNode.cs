/*
 * Started-phase node that runs alongside city progress updates and claims the spin's player XP
 * rewards, then its VIP point rewards.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Reels;
using BB.Features.Models.Rewards;

namespace BB.Slots.Common.Flow.Modules.Common.Nodes
{
    internal class SyncPlayerNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly IFlowTaskSource<SyncPlayerNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<SyncPlayerNode, EmptyNodeResult>.WithTask((s, a, t) => s.ExecuteAsync());

        private readonly ISlotRewardsManager _slotRewardsManager;

        public SyncPlayerNode(ISlotRewardsManager slotRewardsManager)
        {
            _slotRewardsManager = slotRewardsManager;
        }

        private Task<EmptyNodeResult> ExecuteAsync()
        {
            _slotRewardsManager.ClaimTypedRewards(RewardEvent.PlayerXp, RewardType.Xp, SlotRewardsProcessingParams.Spin);
            _slotRewardsManager.ClaimTypedRewards(RewardEvent.PlayerVipPoints, RewardType.VipPoints, SlotRewardsProcessingParams.Spin);
            // Completes synchronously and always reports Success. The task drops the token, so a
            // cancelled flow still claims both rewards.
            return Task.FromResult(EmptyNodeResult.Success);
        }
    }
}
