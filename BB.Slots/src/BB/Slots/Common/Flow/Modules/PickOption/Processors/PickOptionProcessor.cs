/*
 * Turns a spin result into pick-option flow data. When the first PickOptionFrameModel among the
 * frames has a non-empty option map, it becomes PickOptionData. A missing frame, or null or empty
 * options, yields the shared empty processor data instead.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickOption.Data;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.PickOption.Processors
{
    internal class PickOptionProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var frame = data.Frames.GetFirstOfTypeOrDefaultStrict<PickOptionFrameModel>();

            if (frame != null && !frame.Options.IsNullOrEmpty())
            {
                return new PickOptionData(frame.Options);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
