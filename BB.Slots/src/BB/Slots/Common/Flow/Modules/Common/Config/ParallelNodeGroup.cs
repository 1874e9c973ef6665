/*
 * A node group whose members all hang off the same parent, plus its builder. Register passes the
 * one parent to every member, and RegisterChild forwards a child to every member, so whatever
 * follows the group is attached to each branch. The builder builds its child builders in the order
 * they were added.
 */
using System.Linq;
using BB.Slots.Common.Flow.Graph;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    internal class ParallelNodeGroup : INodeGroup
    {
        private readonly INodeGroup[] _groups;

        public ParallelNodeGroup(params INodeGroup[] groups)
        {
            _groups = groups;
        }

        public void Register(INodeGroup parent)
        {
            foreach (INodeGroup node in _groups)
            {
                node.Register(parent);
            }
        }

        public void RegisterChild(FlowNodeInfo child)
        {
            foreach (INodeGroup node in _groups)
            {
                node.RegisterChild(child);
            }
        }
    }

    internal class ParallelNodeGroupBuilder : NodeGroupBuilderBase
    {
        public ParallelNodeGroupBuilder(string label) : base(label)
        {
        }

        public override INodeGroup Build(IReelsFlowRegistrator registrator) =>
            new ParallelNodeGroup(Children.Select(c => c.Build(registrator)).ToArray());
    }
}
