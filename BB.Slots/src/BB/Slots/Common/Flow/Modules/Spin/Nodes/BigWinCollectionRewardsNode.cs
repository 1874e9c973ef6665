/*
 * Claims the spin's collected rewards when the new spin data shows a big-win popup and no extra
 * game is starting. TaskSource binds ExecuteAsync to the NewDataResult from GetNewDataNode and
 * uses the predicate to decide whether the node applies. The rewards manager is the only
 * collaborator it uses.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Reels;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.Spin.Nodes
{
    internal class BigWinCollectionRewardsNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly FlowTaskSource<BigWinCollectionRewardsNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<BigWinCollectionRewardsNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(t),
                IsExtraGamePresentPredicate);

        private readonly ISlotRewardsManager _slotRewardsManager;

        public BigWinCollectionRewardsNode(ISlotRewardsManager slotRewardsManager)
        {
            _slotRewardsManager = slotRewardsManager;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(CancellationToken token)
        {
            // Claims the regular spin event, the two micro events and the wheel bonus in one call
            // with the spin-collection-win params; the node's result is returned only after the
            // claim completes.
            await _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.SpinCollectionWin, RewardEvent.Spin,
                RewardEvent.SpinMicrosuperfortunefourstar, RewardEvent.SpinMicrobabemermaid, RewardEvent.WheelBonus);
            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// True only when a big-win popup is present and none of the bonus spin, mini game, scatter
        /// game or wheel bonus start data is; for example, a big win together with bonus spins
        /// gives false.
        /// </summary>
        private static bool IsExtraGamePresentPredicate(NewDataResult newData) =>
            !newData.Data.IsPresent<BonusSpinResultData>() && !newData.Data.IsPresent<MiniGameStartData>() &&
            !newData.Data.IsPresent<ScatterGameStartData>() && !newData.Data.IsPresent<WheelBonusStartData>() &&
            newData.Data.IsPresent<BigWinPopupData>();
    }
}
