/*
 * Turns a spin result into flow data: a ProgressiveJackpotData when the server sent a progressive
 * jackpots action, otherwise the shared empty instance.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Processors
{
    public class ProgressiveJackpotProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            IFlowProcessorData flowData;
            if (data.Actions.HasProgressiveJackpotsAction)
            {
                flowData = new ProgressiveJackpotData(data.Actions.ProgressiveJackpotsAction.ProgressiveJackpots);
            }
            else
            {
                // Returning the shared empty object instead of null keeps the result list free of
                // null entries for this processor.
                flowData = EmptyFlowProcessorData.Instance;
            }

            return flowData;
        }
    }
}
