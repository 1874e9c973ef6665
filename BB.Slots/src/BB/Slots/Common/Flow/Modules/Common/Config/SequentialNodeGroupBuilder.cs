/*
 * Builds a SequentialNodeGroup from the groups built by its child builders, kept in child order,
 * with every child using the same registrator.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    using BB.Slots.Common.Flow.Graph;
    using System.Linq;

    internal class SequentialNodeGroupBuilder : NodeGroupBuilderBase
    {
        public SequentialNodeGroupBuilder(string label) : base(label)
        {
        }

        public override INodeGroup Build(IReelsFlowRegistrator registrator)
        {
            return new SequentialNodeGroup(Children.Select(c => c.Build(registrator)).ToArray());
        }
    }
}
