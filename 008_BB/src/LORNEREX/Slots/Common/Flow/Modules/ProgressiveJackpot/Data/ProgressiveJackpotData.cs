using LORNEREX.Slots.Common.Flow.Modules.Common.Processors;
using LORNEREX.Slots.Common.Networking.Models.Machine;

namespace LORNEREX.Slots.Common.Flow.Modules.ProgressiveJackpot.Data
{
    /// <summary>
    /// Holds the jackpot win details from one spin's result.
    /// </summary>
    public class ProgressiveJackpotData : IFlowProcessorData
    {
        public readonly ProgressiveJackpotWinModel WinInfo;

        public ProgressiveJackpotData(ProgressiveJackpotWinModel winInfo)
        {
            WinInfo = winInfo;
        }
    }
}
