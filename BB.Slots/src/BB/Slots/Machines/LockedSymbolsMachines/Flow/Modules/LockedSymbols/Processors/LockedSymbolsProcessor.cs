/*
 * Turns a spin result into LockedSymbolsData when it carries a locked-symbols frame with at least
 * one position. A missing frame, or a null or empty position list, yields the shared empty
 * processor data instead.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Processors;

using Data;

#nullable enable

public class LockedSymbolsProcessor : IFlowProcessor
{
    public IFlowProcessorData ProcessData(SpinResultModel data)
    {
        var lockedSymbolsFrame = data.Frames.GetFirstOfTypeOrDefaultStrict<LockedSymbolsFrameModel>();
        return lockedSymbolsFrame != null && !lockedSymbolsFrame.LockedPositions.IsNullOrEmpty()
            ? new LockedSymbolsData(lockedSymbolsFrame.LockedPositions)
            : Common.Flow.Modules.Common.Data.EmptyFlowProcessorData.Instance;
    }
}
