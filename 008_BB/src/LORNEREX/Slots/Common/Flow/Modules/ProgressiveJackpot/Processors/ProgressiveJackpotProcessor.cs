using LORNEREX.Slots.Common.Flow.Modules.Common.Data;
using LORNEREX.Slots.Common.Flow.Modules.Common.Processors;
using LORNEREX.Slots.Common.Flow.Modules.ProgressiveJackpot.Data;
using LORNEREX.Slots.Common.Networking.Models.SpinResult;

namespace LORNEREX.Slots.Common.Flow.Modules.ProgressiveJackpot.Processors
{
    /// <summary>
    /// Turns a spin result into jackpot flow data, or into the shared empty data when there is no
    /// jackpot action.
    /// </summary>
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
                flowData = EmptyFlowProcessorData.Instance;
            }

            return flowData;
        }
    }
}
