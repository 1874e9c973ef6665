/*
 * Flow node that hands a pick-option round to IPickOptionLauncher. Its task source places the node
 * after GetNewDataNode and runs it only when the new data contains PickOptionData. ExecuteAsync
 * takes the first such entry, awaits the launch and returns a result built from the cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PickOption.Data;
using BB.Slots.Common.Flow.Modules.PickOption.Services;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.PickOption.Nodes
{
    internal class PickOptionNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IPickOptionLauncher _pickOptionLauncher;

        public PickOptionNode(IPickOptionLauncher pickOptionLauncher)
        {
            _pickOptionLauncher = pickOptionLauncher;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult dataResult, CancellationToken token)
        {
            var data = dataResult.Data.GetFirstOfType<PickOptionData>();

            await _pickOptionLauncher.LaunchAsync(data);
            
            // The result is built from the token as it stands after the launch returns, so a
            // cancellation during the round shows up here.
            return EmptyNodeResult.FromTokenState(token);
        }

        private static bool PickOptionDataPresentPredicate(NewDataResult newData) =>
            newData.Data.IsPresent<PickOptionData>();

        public static readonly FlowTaskSource<PickOptionNode, EmptyNodeResult> TaskSource = FlowTaskSource<PickOptionNode, EmptyNodeResult>
            .WithTask<GetNewDataNode, NewDataResult>((s, _, p, t) => s.ExecuteAsync(p, t), PickOptionDataPresentPredicate);

    }
}
