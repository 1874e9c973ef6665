/*
 * A flow node run after GetNewDataNode that claims spin collection rewards. It first checks the
 * rewards repository for a spin-count reward under the collection-complete event. It then silently
 * claims collection-complete and spins-count rewards, and awaits the claiming of collection and
 * collection gift rewards with spin collection win processing. The collection achievement manager
 * is reset only when that first check found a reward.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Reels;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Nodes
{
    internal class BlitzyTreasureCollectionRewardsNode : IFlowNode<EmptyNodeResult>
    {
        private readonly ISlotRewardsManager _slotRewardsManager;
        private readonly ICityCollectionAchievementManager collectionAchievementManager;
        private readonly IRewardsRepository _rewardsRepository;
        
        public BlitzyTreasureCollectionRewardsNode(ISlotRewardsManager slotRewardsManager,
            ICityCollectionAchievementManager collectionAchievementManager, IRewardsRepository rewardsRepository)
        {
            _slotRewardsManager = slotRewardsManager;
            this.collectionAchievementManager = collectionAchievementManager;
            _rewardsRepository = rewardsRepository;
        }
        
        private async Task<EmptyNodeResult> ExecuteAsync(CancellationToken token)
        {
            // Only the first matching entry is tested, so one or more matches give true and none
            // gives false. The check runs before any of the claims below.
            bool hasCollectionComplete = _rewardsRepository
                .Get(RewardEvent.BlitzyTreasureSpinCollectionComplete, RewardType.SpinsCount)
                .FirstOrDefault() != null;

            _slotRewardsManager.ClaimRewardsSilent(RewardEvent.BlitzyTreasureSpinCollectionComplete);
            _slotRewardsManager.ClaimRewardsSilent(RewardEvent.SpinsCount);

            await _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.SpinCollectionWin, 
                RewardEvent.BlitzyTreasureSpinCollection,
                RewardEvent.BlitzySpinCollectionGift);
            
            if (hasCollectionComplete)
            {
                collectionAchievementManager.Reset();
            }
            
            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// No predicate is passed here, unlike the apply and reveal nodes, so the node is not gated
        /// on chest data.
        /// </summary>
        public static readonly FlowTaskSource<BlitzyTreasureCollectionRewardsNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<BlitzyTreasureCollectionRewardsNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(t));
    }
}
