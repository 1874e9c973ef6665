/*
 * A flow node run after GetNewDataNode when chest data is present without a bonus spin result.
 * When the chest carries rewards, it runs a named flow under the token with four steps. The chest
 * open animation and the summary popup receive only rewards whose events are in
 * ChestPopupRewardEvents. The resulting win amount is then set from all rewards, and all chest
 * reward events are claimed. With no rewards, nothing is shown or claimed.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Data;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Reels;
using Core.Utils;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Nodes
{
    internal class BlitzyTreasureRevealNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IBlitzyTreasureSummaryPopupService _summaryPopupService;
        private readonly IBlitzyTreasureChestAnimationService _chestAnimationService;
        private readonly ISlotRewardsManager _slotRewardsManager;
        
        public BlitzyTreasureRevealNode(IBlitzyTreasureSummaryPopupService summaryPopupService, IBlitzyTreasureChestAnimationService chestAnimationService, ISlotRewardsManager slotRewardsManager)
        {
            _summaryPopupService = summaryPopupService;
            _chestAnimationService = chestAnimationService;
            _slotRewardsManager = slotRewardsManager;
        }
        
        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult newData, CancellationToken token)
        {
            // GetFirstOfType is used without a null check, relying on the predicate to have
            // confirmed that the data is present.
            var data = newData.Data.GetFirstOfType<BlitzyTreasureData>();
            if (data.Rewards.Count > 0)
            {
                // For example, if a chest holds one gift reward and one credits reward and only
                // the gift's event is in the popup list, the animation shows just the gift.
                var popupRewards = data.Rewards.Where(r => BlitzyTreasureUtils.ChestPopupRewardEvents.Contains(r.Event)).ToArray();
                
                await new Core.Utils.Flow(token, "BlitzyTreasureRevealFlow")
                .WithTask(() => _chestAnimationService.ShowChestOpenAnimationAsync(popupRewards))
                .WithTask(() => _summaryPopupService.ShowSummaryPopupAsync(popupRewards, data.Rewards, token))
                .WithVoid(() => _chestAnimationService.SetResultingWinAmount(data.Rewards))
                .WithTask(() => _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.BlitzyTreasure, BlitzyTreasureUtils.AllRewardEvents))
                .Run();
            }
            
            return EmptyNodeResult.FromTokenState(token);
        }
        private static bool BlitzyTreasurePresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<BlitzyTreasureData>() && !newData.Data.IsPresent<BB.Slots.Common.Flow.Modules.BonusSpin.Data.BonusSpinResultData>();
        }

        public static readonly FlowTaskSource<BlitzyTreasureRevealNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<BlitzyTreasureRevealNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(p, t),
                BlitzyTreasurePresentPredicate);
    }
}
