/*
 * Builder for a one-node group, labelled with the node type's name. Each Build returns a new
 * SingleNodeGroup over the same FlowNodeInfo and does not use the registrator.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    using BB.Slots.Common.Flow.Graph;
    using JetBrains.Annotations;

    internal class SingleNodeGroupBuilder : NodeGroupBuilderBase
    {
        private readonly FlowNodeInfo _info;

        public SingleNodeGroupBuilder([NotNull] FlowNodeInfo info) 
            : base(info.NodeType.Name ?? "")
        {
            _info = info;
        }

        public override INodeGroup Build(IReelsFlowRegistrator registrator)
        {
            return new SingleNodeGroup(_info);
        }
    }
}
