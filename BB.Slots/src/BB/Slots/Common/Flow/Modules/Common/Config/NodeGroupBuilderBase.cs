/*
 * Base for builders that collect child builders in the order added and turn them into one node
 * group at build time. The order in which children are added becomes their order in the built
 * group.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Graph;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    internal abstract class NodeGroupBuilderBase
    {
        protected readonly List<NodeGroupBuilderBase> Children;
        private readonly string _label;

        protected NodeGroupBuilderBase(string label)
        {
            _label = label;
            Children = new List<NodeGroupBuilderBase>();
        }

        public void AddChild(NodeGroupBuilderBase builder) => Children.Add(builder);

        public abstract INodeGroup Build(IReelsFlowRegistrator registrator);
    }
}
