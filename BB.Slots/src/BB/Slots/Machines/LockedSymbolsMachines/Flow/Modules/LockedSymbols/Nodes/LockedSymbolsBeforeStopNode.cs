/*
 * Flow node that, before the reels finish stopping, gives the executor the locked positions and
 * each reel's stop index so the stopped reels can be updated around the locked cells. Unlike the
 * payline node it awaits nothing: UpdateStoppedReels is called synchronously and an already
 * completed task is returned. Its predicate also requires SpinResultData, because ExecuteAsync
 * reads ReelStopIndexes from it.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.LockedSymbols;
using BB.Utils;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Nodes;

using Data;

#nullable enable

internal class LockedSymbolsBeforeStopNode : IFlowNode<EmptyNodeResult>
{
    private readonly ILockedSymbolsExecutor _lockedSymbolsExecutor;

    public LockedSymbolsBeforeStopNode(ILockedSymbolsExecutor lockedSymbolsExecutor)
    {
        _lockedSymbolsExecutor = lockedSymbolsExecutor;
    }

    private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
    {
        var lockedSymbolsData = newData.Data.GetFirstOfType<LockedSymbolsData>();
        var spinResult = newData.Data.GetFirstOfType<SpinResultData>();
        _lockedSymbolsExecutor.UpdateStoppedReels(
            new LockedSymbolsData(lockedSymbolsData.LockedPositions),
            spinResult.ReelStopIndexes, 
            apparatus
        );
        
        return Task.FromResult(EmptyNodeResult.FromTokenState(token));
    }
    
    private static bool LockedSymbolsPresentPredicate(NewDataResult newData)
    {
        var lockedSymbolsData = newData.Data.GetFirstOfTypeOrDefault<LockedSymbolsData>();
        var spinResult = newData.Data.GetFirstOfTypeOrDefault<SpinResultData>();
        // All three must hold: the data is present, at least one locked position exists, and a
        // spin result is present. A spin with locked positions but no spin result fails this
        // check.
        return lockedSymbolsData != null && !lockedSymbolsData.LockedPositions.IsNullOrEmpty() && spinResult != null;
    }

    public static readonly FlowTaskSource<LockedSymbolsBeforeStopNode, EmptyNodeResult> TaskSource =
        FlowTaskSource<LockedSymbolsBeforeStopNode, EmptyNodeResult>
            .WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t), LockedSymbolsPresentPredicate);
}
