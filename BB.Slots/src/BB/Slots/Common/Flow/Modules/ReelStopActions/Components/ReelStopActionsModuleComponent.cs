/*
 * Module that plugs the reel stop step into the reels flow, adds the spin anticipation processor
 * to the processor chain, and answers reel stop animation requests. Each request is forwarded to
 * every injected stop animation behavior, and their batches are merged.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Nodes;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Processors;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Services;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.AnimationBehaviors;
using System.Collections.Generic;
using System.Linq;

namespace BB.Slots.Common.Flow.Modules.ReelStopActions.Components
{
    internal class ReelStopActionsModuleComponent : ModuleComponentBase, IReelStopAnimationCollector
    {
        private readonly IReelStopAnimationBehavior[] _stopAnimBehaviors;

        public ReelStopActionsModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator,
            IReelStopAnimationBehavior[] stopAnimBehaviors)
            : base(flowRegistrator, processorsRegistrator)
        {
            _stopAnimBehaviors = stopAnimBehaviors;
        }

        protected override void RegisterFlow()
        {
            // Registers the reel stop animation node with its task source, which defines when the
            // node runs in the graph.
            RegisterNode<ReelStopAnimationNode, EmptyNodeResult>(ReelStopAnimationNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // Appended, so this processor runs after the processors already in the chain.
            processorsRegistrator.AppendProcessor<SpinAnticipationProcessor>();
        }

        /// <summary>
        /// Virtual so derived modules can change how batches are gathered.
        /// </summary>
        public virtual IEnumerable<ReelsAnimationBatch> CollectAnimationsByReelId(IApparatus apparatus, int index, List<ReelSymbol> strip,
            IReadOnlyList<IFlowProcessorData> spinData)
        {
            // Batches come out in behavior array order, each behavior's batches kept together.
            // SelectMany is lazy, so no behavior runs until the caller enumerates the result. An
            // empty array yields no batches.
            return _stopAnimBehaviors.SelectMany(b => b.CreateAnimationBatches(apparatus, index, strip, spinData));
        }
    }
}
