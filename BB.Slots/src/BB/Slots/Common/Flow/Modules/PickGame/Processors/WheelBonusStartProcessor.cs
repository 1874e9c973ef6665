/*
 * Builds wheel bonus start data when the first bonus wheel frame is unplayed and the response also
 * has a spin frame, the mirror of the restore check.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Processors
{
    public class WheelBonusStartProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var wheelBonusFrame = Utils.GetFirstOfTypeOrDefault<BonusWheelFrameModel>(data.Frames);

            var spinFrame = Utils.GetFirstOfTypeOrDefault<SpinFrameModel>(data.Frames);

            if (wheelBonusFrame != null && !wheelBonusFrame.IsPlayed && spinFrame != null)
            {
                // AnimateTo is truncated to int and handed over as the starting coin amount for
                // the wheel.
                int coinsWinTotal = (int)Utils.GetWinIndicatorData(data).AnimateTo;
                return new WheelBonusStartData(coinsWinTotal, wheelBonusFrame);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
