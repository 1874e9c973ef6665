/*
 * Holds the progressive jackpot win model taken from a spin result, so later flow nodes can read
 * it.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Data
{
    public class ProgressiveJackpotData : IFlowProcessorData
    {
        public readonly ProgressiveJackpotWinModel WinInfo;

        public ProgressiveJackpotData(ProgressiveJackpotWinModel winInfo)
        {
            WinInfo = winInfo;
        }
    }
}
