/*
 * Carries a bonus wheel frame from a spin result so a wheel bonus pick game can be restored.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Data
{
    public class WheelBonusRestoreData : IFlowProcessorData
    {
        public readonly BonusWheelFrameModel Frame;

        public WheelBonusRestoreData(BonusWheelFrameModel frame)
        {
            Frame = frame;
        }
    }
}
