/*
 * Carries the wheels frame taken from a spin result so that the wheels can be restored rather than
 * started fresh.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Data
{
    public class BigWinWheelsRestoreData : IFlowProcessorData
    {
        public readonly BigWinWheelsFrameModel Frame;

        public BigWinWheelsRestoreData(BigWinWheelsFrameModel frame)
        {
            Frame = frame;
        }
    }
}
