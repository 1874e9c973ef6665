/*
 * A flow node that follows IdleNode and detaches the chest view through the animation service's
 * Reset, which does nothing when the view has no parent. It finishes synchronously and returns a
 * completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Reels;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Nodes
{
    internal class BlitzyTreasureResetNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IBlitzyTreasureChestAnimationService _chestAnimationService;

        public BlitzyTreasureResetNode(IBlitzyTreasureChestAnimationService chestAnimationService)
        {
            _chestAnimationService = chestAnimationService;
        }

        private Task<EmptyNodeResult> ExecuteAsync(CancellationToken token)
        {
            _chestAnimationService.Reset();

            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }

        public static readonly FlowTaskSource<BlitzyTreasureResetNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<BlitzyTreasureResetNode, EmptyNodeResult>.WithTask<IdleNode, IdleResult>((s, a, p, t) => s.ExecuteAsync(t));
    }
}
