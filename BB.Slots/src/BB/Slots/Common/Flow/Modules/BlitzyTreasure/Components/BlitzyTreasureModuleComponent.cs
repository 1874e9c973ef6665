/*
 * Plugs the Blitzy Treasure feature into the reel flow and provides its summary popup service. It
 * registers the apply, reveal, reset and collection-rewards nodes and removes the spin module's
 * two collection-rewards nodes. It also appends the Blitzy Treasure processor. The popup service
 * creates a summary popup controller, attaches it to this component and waits until that
 * controller is removed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Nodes;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Processors;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using Core;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Components
{
    internal class BlitzyTreasureModuleComponent : ModuleComponentBase, IBlitzyTreasureSummaryPopupService
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public BlitzyTreasureModuleComponent(
            IReelsFlowRegistrator flowRegistrator, 
            IFlowProcessorsRegistrator processorsRegistrator,
            ICreateControllerCommand createControllerCommand) : 
            base(flowRegistrator, processorsRegistrator)
        {
            _createControllerCommand = createControllerCommand;
        }

        protected override void RegisterFlow()
        {
            RegisterNode<BlitzyTreasureApplyNode, EmptyNodeResult>(BlitzyTreasureApplyNode.TaskSource);
            RegisterNode<BlitzyTreasureRevealNode, EmptyNodeResult>(BlitzyTreasureRevealNode.TaskSource);
            RegisterNode<BlitzyTreasureResetNode, EmptyNodeResult>(BlitzyTreasureResetNode.TaskSource);
            RegisterNode<BlitzyTreasureCollectionRewardsNode, EmptyNodeResult>(BlitzyTreasureCollectionRewardsNode.TaskSource);
            // These two spin nodes are unregistered so that BlitzyTreasureCollectionRewardsNode is
            // the one handling collection rewards in this flow.
            UnregisterNode<Spin.Nodes.NoBigWinCollectionRewardsNode>();
            UnregisterNode<Spin.Nodes.BigWinCollectionRewardsNode>();
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<BlitzyTreasureProcessor>();
        }

        /// <summary>
        /// Controller creation is tied to StopToken, not to the caller's token. The caller's token
        /// is only checked afterwards, so a cancelled caller gets no controller added, even if
        /// creation completed.
        /// </summary>
        public async Task ShowSummaryPopupAsync(IReadOnlyList<RewardModel> rewards, IReadOnlyList<RewardModel> duplicateRewards, CancellationToken token)
        {
            var parameters = new BlitzyTreasureSummaryPopupComponent.Parameters
            {
                SummaryRewards = rewards,
                DuplicateRewards = duplicateRewards
            };
            
            var resultController = await _createControllerCommand.CreateControllerAsync<BlitzyTreasureSummaryPopupComponent, BlitzyTreasureSummaryPopupComponent.Parameters>(
                parameters,
                viewContext: ViewContext, 
                cancellationToken: StopToken);

            if (resultController.IsCompleted && !token.IsCancellationRequested)
            {
                // Attaching and removing the controller is bound to this component's DisposeToken.
                await _createControllerCommand.AddAndRemoveControllerAsync(this, resultController.Result, DisposeToken);
            }
        }
    }
}
