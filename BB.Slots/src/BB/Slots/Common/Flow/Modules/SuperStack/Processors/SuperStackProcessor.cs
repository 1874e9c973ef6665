/*
 * Builds SuperStackData from the first SuperStackFrameModel, mapping each SymbolId to its
 * ReferenceSymbolId. With no frame or no reference symbols, it returns the shared empty data.
 * ToDictionary throws if two entries share a SymbolId.
 */
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.SuperStack.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.SuperStack.Processors
{
    public class SuperStackProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            SuperStackFrameModel frame = data.Frames.GetFirstOfTypeOrDefault<SuperStackFrameModel>();
            if (frame is { ReferenceSymbols: not null } && !frame.ReferenceSymbols.IsNullOrEmpty())
            {
                return new SuperStackData(frame.ReferenceSymbols.ToDictionary(s => s.SymbolId, s => s.ReferenceSymbolId));
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
