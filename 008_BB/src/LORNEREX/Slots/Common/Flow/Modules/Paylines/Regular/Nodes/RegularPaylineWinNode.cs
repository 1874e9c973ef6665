using LORNEREX.Slots.Common.Flow.Graph;
using LORNEREX.Slots.Common.Flow.Modules.Common.Nodes;
using LORNEREX.Slots.Common.Flow.Modules.Paylines.Bonus.Data;
using LORNEREX.Slots.Common.Flow.Modules.Paylines.Common.Nodes;
using LORNEREX.Slots.Common.Flow.Modules.Paylines.Regular.Data;

namespace LORNEREX.Slots.Common.Flow.Modules.Paylines.Regular.Nodes
{
    /// <summary>
    /// Shows regular payline wins; the execution logic comes from the base node.
    /// </summary>
    internal class RegularPaylineWinNode : PaylineWinNode<RegularPaylineData>
    {
        /// <summary>
        /// Runs only when regular payline data is present and bonus payline data is absent.
        /// </summary>
        public new static readonly FlowTaskSource<RegularPaylineWinNode,EmptyNodeResult> TaskSource = FlowTaskSource<RegularPaylineWinNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, p, t), PaylinesPresentPredicate);

        private static bool PaylinesPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresentStrict<RegularPaylineData>() && !newData.Data.IsPresentStrict<BonusPaylineData>();
        }
    }
}
