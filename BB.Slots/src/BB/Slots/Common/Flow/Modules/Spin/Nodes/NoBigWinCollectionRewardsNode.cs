/*
 * Claims the spin's rewards after a spin with no big-win popup, but only when the spin event holds
 * free-spin or gift-rule rewards. TaskSource binds ExecuteAsync to GetNewDataNode's NewDataResult
 * with the predicate as its condition. While the claim runs, the node holds the spin manager's
 * lock.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Reels;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.Spin.Nodes
{
    internal class NoBigWinCollectionRewardsNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly FlowTaskSource<NoBigWinCollectionRewardsNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<NoBigWinCollectionRewardsNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(t),
                IsExtraGamePresentPredicate);

        private readonly ISpinManager _spinManager;
        private readonly ISlotRewardsManager _slotRewardsManager;

        public NoBigWinCollectionRewardsNode(ISpinManager spinManager, ISlotRewardsManager slotRewardsManager)
        {
            _spinManager = spinManager;
            _slotRewardsManager = slotRewardsManager;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(CancellationToken token)
        {
            // With neither reward type present, nothing is claimed and the node just returns its
            // result. The claim itself still covers all four events, not only these two types.
            if (_slotRewardsManager.HasTypedRewards(RewardEvent.Spin, RewardType.FreeSpins) ||
                _slotRewardsManager.HasTypedRewards(RewardEvent.Spin, RewardType.GiftRules))
            {
                // The lock is taken before the claim and released in finally, so a claim that
                // throws or is cancelled does not leave spinning locked.
                _spinManager.LockSpin();
                try
                {
                    await _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.SpinCollectionWin, RewardEvent.Spin,
                        RewardEvent.SpinMicrosuperfortunefourstar, RewardEvent.SpinMicrobabemermaid, RewardEvent.WheelBonus);
                }
                finally
                {
                    _spinManager.ReleaseSpin();
                }
            }
            
            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// True whenever the data lacks a big-win popup; unlike the big-win node, it does not check
        /// for extra-game start data.
        /// </summary>
        private static bool IsExtraGamePresentPredicate(NewDataResult newData) =>
            !newData.Data.IsPresent<BigWinPopupData>();
    }
}
