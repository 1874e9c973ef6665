/*
 * Flow node that plays the locked-symbols animation before payline presentation. It reads
 * LockedSymbolsData from the new-data result and passes its positions to the shared executor, then
 * awaits the animation. The static TaskSource binds ExecuteAsync to the GetNewDataNode result. It
 * pairs ExecuteAsync with a predicate that checks the same data, so this work is tied to spins
 * that actually carry locked positions.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.LockedSymbols;
using BB.Utils;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Nodes;

using Data;

#nullable enable

internal class LockedSymbolsBeforePaylineNode : IFlowNode<EmptyNodeResult>
{
    private readonly ILockedSymbolsExecutor _lockedSymbolsExecutor;

    public LockedSymbolsBeforePaylineNode(ILockedSymbolsExecutor lockedSymbolsExecutor)
    {
        _lockedSymbolsExecutor = lockedSymbolsExecutor;
    }

    private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
    {
        var lockedSymbolsData = newData.Data.GetFirstOfType<LockedSymbolsData>();
        // Wraps the same positions array in a fresh data object instead of passing the found
        // instance on; the array itself is not copied.
        await _lockedSymbolsExecutor.AnimateAsync(
            new LockedSymbolsData(lockedSymbolsData.LockedPositions), 
            apparatus, 
            token
        );
        
        return EmptyNodeResult.FromTokenState(token);
    }
    
    private static bool LockedSymbolsPresentPredicate(NewDataResult newData)
    {
        var lockedSymbolsData = newData.Data.GetFirstOfTypeOrDefault<LockedSymbolsData>();
        return lockedSymbolsData != null && !lockedSymbolsData.LockedPositions.IsNullOrEmpty();
    }

    public static readonly FlowTaskSource<LockedSymbolsBeforePaylineNode, EmptyNodeResult> TaskSource =
        FlowTaskSource<LockedSymbolsBeforePaylineNode, EmptyNodeResult>
            .WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t), LockedSymbolsPresentPredicate);
}
