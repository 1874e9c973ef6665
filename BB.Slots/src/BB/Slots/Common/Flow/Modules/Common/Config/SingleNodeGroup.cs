/*
 * Wraps one flow node as a group. Registered under a parent, it adds its node as that parent's
 * child. As a parent, it makes each child node depend on this node's result not being canceled.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    using BB.Slots.Common.Flow.Graph;

    internal class SingleNodeGroup : INodeGroup
    {
        private readonly FlowNodeInfo _node;

        public SingleNodeGroup(FlowNodeInfo node)
        {
            _node = node;
        }

        public void Register(INodeGroup parent)
        {
            parent.RegisterChild(_node);
        }

        public void RegisterChild(FlowNodeInfo child)
        {
            // A child type that already has a dependency keeps its first one; later registrations
            // of the same type are ignored.
            if (!_node.ChildDependencies.ContainsKey(child.NodeType))
            {
                _node.AddChildDependency(child.NodeType, (IFlowNodeResult result) => !result.IsCanceled);
            }
        }
    }
}
