/*
 * Flow node that restores locked symbols from the locked-symbols frame kept on the player state.
 * It copies the saved positions, clears the stored frame and then awaits the executor's restore
 * with the copy. The task source is built without a predicate, so the null and empty checks live
 * inside ExecuteAsync and the node simply returns when nothing is saved.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.LockedSymbols;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Nodes;

using Data;

#nullable enable

internal class LockedSymbolsRecoveryNode : IFlowNode<EmptyNodeResult>
{
    private readonly ISlotDataModelsHolder _dataModelsHolder;
    private readonly ILockedSymbolsExecutor _lockedSymbolsExecutor;
    
    public LockedSymbolsRecoveryNode(ISlotDataModelsHolder dataModelsHolder,
        ILockedSymbolsExecutor lockedSymbolsExecutor)
    {
        _dataModelsHolder = dataModelsHolder;
        _lockedSymbolsExecutor = lockedSymbolsExecutor;
    }

    private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
    {
        var lockedSymbolsFrameModel = _dataModelsHolder.SlotDataModel.PlayerState.LockedSymbols;
        if (lockedSymbolsFrameModel != null && !lockedSymbolsFrameModel.LockedPositions.IsNullOrEmpty())
        {
            var lockedPositions = new LockedPositionModel[lockedSymbolsFrameModel.LockedPositions.Length];
            // Copies the positions into a new array so the restore works on its own array once the
            // player state's frame is dropped on the next line.
            Array.Copy(lockedSymbolsFrameModel.LockedPositions, lockedPositions, lockedSymbolsFrameModel.LockedPositions.Length);
            
            // Clearing the frame before the await means a later pass through this node finds
            // nothing saved. For example, three saved positions are restored once, and after that
            // the state holds null.
            _dataModelsHolder.SlotDataModel.PlayerState.LockedSymbols = null;
            await _lockedSymbolsExecutor.RestoreAsync(
                new LockedSymbolsData(lockedPositions),
                apparatus, 
                token
            );
        }
        
        return EmptyNodeResult.FromTokenState(token);
    }

    public static readonly FlowTaskSource<LockedSymbolsRecoveryNode, EmptyNodeResult> TaskSource = 
        FlowTaskSource<LockedSymbolsRecoveryNode, EmptyNodeResult>
            .WithTask((s, a, t) => s.ExecuteAsync(a, t));
}
