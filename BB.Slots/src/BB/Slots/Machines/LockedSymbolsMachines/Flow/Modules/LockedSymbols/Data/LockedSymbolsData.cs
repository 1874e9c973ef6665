/*
 * Carries the locked reel positions of a spin through the flow as processor data; the constructor
 * keeps the given array reference rather than copying it.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Data;

public class LockedSymbolsData : IFlowProcessorData
{
    public readonly LockedPositionModel[] LockedPositions;
    
    public LockedSymbolsData(LockedPositionModel[] lockedPositions)
    {
        LockedPositions = lockedPositions;
    }
}
