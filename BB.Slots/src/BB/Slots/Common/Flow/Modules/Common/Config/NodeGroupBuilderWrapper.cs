/*
 * A fluent front end over the group builders. Each Create call appends a child builder to the
 * wrapped one and returns a new wrapper around that child. WithNode appends a single node and
 * returns the same wrapper for chaining, and Build turns everything under the wrapped builder into
 * node groups.
 */
using BB.Slots.Common.Flow.Graph;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    internal class NodeGroupBuilderWrapper
    {
        private readonly IReelsFlowRegistrator _registrator;
        private readonly NodeGroupBuilderBase _rootBuilder;

        private NodeGroupBuilderWrapper(IReelsFlowRegistrator registrator, NodeGroupBuilderBase root)
        {
            _registrator = registrator;
            _rootBuilder = root;
        }

        public NodeGroupBuilderWrapper CreateSequentialGroup(string label = "")
        {
            var builder = new SequentialNodeGroupBuilder(label);
            _rootBuilder.AddChild(builder);
            return new NodeGroupBuilderWrapper(_registrator, builder);
        }

        public NodeGroupBuilderWrapper CreateParallelGroup(string label = "")
        {
            var builder = new ParallelNodeGroupBuilder(label);
            _rootBuilder.AddChild(builder);
            return new NodeGroupBuilderWrapper(_registrator, builder);
        }

        public NodeGroupBuilderWrapper WithNode<TNode>() where TNode : IFlowNode
        {
            // The node is fetched from the registrator when it is added here, not later at Build.
            _rootBuilder.AddChild(new SingleNodeGroupBuilder(_registrator.GetNode(typeof(TNode))));
            return this;
        }

        public INodeGroup Build()
        {
            return _rootBuilder.Build(_registrator);
        }

        public static NodeGroupBuilderWrapper CreateRoot(IReelsFlowRegistrator registrator)
        {
            // The root builder is sequential, so top-level groups are chained.
            return new NodeGroupBuilderWrapper(registrator, new SequentialNodeGroupBuilder("Root"));
        }
    }
}
