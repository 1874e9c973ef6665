/*
 * A flow node that follows GetNewDataNode when the new spin data holds chest data and no bonus
 * spin result. It hides the bottom info panel by switching it to a custom state with an empty
 * name. It then attaches the chest view into the apparatus's bottom UI container and waits for the
 * appear animation to finish.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Data;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Nodes
{
    internal class BlitzyTreasureApplyNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IBlitzyTreasureChestAnimationService _chestAnimationService;
        private readonly IBottomUiManager _bottomUiManager;
        private readonly ISlotStateProvider _slotStateProvider;
        
        public BlitzyTreasureApplyNode(IBlitzyTreasureChestAnimationService chestAnimationService, IBottomUiManager bottomUiManager, ISlotStateProvider slotStateProvider)
        {
            _chestAnimationService = chestAnimationService;
            _bottomUiManager = bottomUiManager;
            _slotStateProvider = slotStateProvider;
        }
        
        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            // The panel fields are changed on this state and take effect only when the state is
            // passed back through UpdateBottomUiState.
            var bottomUiState = _bottomUiManager.CopyActualBottomUiState(apparatus);
            bottomUiState.InfoPanelState.IsVisible = false;
            bottomUiState.InfoPanelState.InternalState = InfoPanelInternalState.Custom;
            bottomUiState.InfoPanelState.CustomStateName = string.Empty;
            _bottomUiManager.UpdateBottomUiState(apparatus, bottomUiState);

            await _chestAnimationService.ShowChestAppearAnimationAsync(apparatus.BackGroup.BottomUiContainer);
            return EmptyNodeResult.FromTokenState(token);
        }
        
        private static bool BlitzyTreasurePresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<BlitzyTreasureData>() && !newData.Data.IsPresent<BB.Slots.Common.Flow.Modules.BonusSpin.Data.BonusSpinResultData>();
        }

        /// <summary>
        /// Wires ExecuteAsync to run after GetNewDataNode, gated by the predicate. The new-data
        /// parameter p is not used by this node.
        /// </summary>
        public static readonly FlowTaskSource<BlitzyTreasureApplyNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<BlitzyTreasureApplyNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, t),
                BlitzyTreasurePresentPredicate);
    }
}
