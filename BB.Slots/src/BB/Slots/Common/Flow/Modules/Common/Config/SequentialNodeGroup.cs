/*
 * Chains its members. The first registers under the given parent and each later one under the
 * member before it: groups A, B and C with parent P give P to A, A to B and B to C. A child
 * registered on the group is forwarded to every member.
 */
using BB.Slots.Common.Flow.Graph;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    internal class SequentialNodeGroup : INodeGroup
    {
        private readonly INodeGroup[] _groups;

        public SequentialNodeGroup(params INodeGroup[] groups)
        {
            _groups = groups;
        }

        public void Register(INodeGroup parent)
        {
            INodeGroup lastParent = parent;
            foreach (INodeGroup node in _groups)
            {
                node.Register(lastParent);
                lastParent = node;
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
}
