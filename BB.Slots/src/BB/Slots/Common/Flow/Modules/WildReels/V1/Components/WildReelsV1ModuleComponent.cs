/*
 * Plugs the V1 wild-reels feature into the reels flow. It registers WildReelsV1ApplyNode, which
 * turns chosen reels wild, and WildReelsV1RemoveNode, which clears symbols marked Wild. It also
 * appends WildReelsV1Processor to produce the data the apply node needs.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Processors;

namespace BB.Slots.Common.Flow.Modules.WildReels.V1.Components
{
    internal class WildReelsV1ModuleComponent : ModuleComponentBase
    {
        public WildReelsV1ModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator) : base(flowRegistrator, processorsRegistrator)
        {
        }

        protected override void RegisterFlow()
        {
            RegisterNode<WildReelsV1ApplyNode, EmptyNodeResult>(WildReelsV1ApplyNode.TaskSource);
            RegisterNode<WildReelsV1RemoveNode, EmptyNodeResult>(WildReelsV1RemoveNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<WildReelsV1Processor>();
        }
    }
}
