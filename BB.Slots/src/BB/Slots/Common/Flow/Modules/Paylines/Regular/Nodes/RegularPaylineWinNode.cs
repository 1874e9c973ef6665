/*
 * Shows regular payline wins through the shared PaylineWinNode logic. Its own task source hides
 * the base one and runs it after GetNewDataNode only when regular payline data is present and
 * bonus payline data is not.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Data;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Data;

namespace BB.Slots.Common.Flow.Modules.Paylines.Regular.Nodes
{
    internal class RegularPaylineWinNode : PaylineWinNode<RegularPaylineData>
    {
        public new static readonly FlowTaskSource<RegularPaylineWinNode,EmptyNodeResult> TaskSource = FlowTaskSource<RegularPaylineWinNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, p, t), PaylinesPresentPredicate);

        private static bool PaylinesPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresentStrict<RegularPaylineData>() && !newData.Data.IsPresentStrict<BonusPaylineData>();
        }
    }
}
