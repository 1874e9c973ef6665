/*
 * Carries the win amount and bonus wheel frame for starting a wheel bonus pick game. Both are set
 * once.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Data
{
    public class WheelBonusStartData : IFlowProcessorData
    {
        public readonly int WinAmount;
        public readonly BonusWheelFrameModel Frame;

        public WheelBonusStartData(int winAmount, BonusWheelFrameModel frame)
        {
            WinAmount = winAmount;
            Frame = frame;
        }
    }
}
