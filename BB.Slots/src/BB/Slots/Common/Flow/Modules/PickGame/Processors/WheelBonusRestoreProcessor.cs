/*
 * Detects an interrupted bonus wheel. The first bonus wheel frame yields restore data when it is
 * unplayed and the response has no spin frame. Unlike the scatter and mini game restores, this
 * check looks at no scatter state or completion flag. Otherwise the empty processor data is
 * returned.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Processors
{
    public class WheelBonusRestoreProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var wheelBonusFrame = Utils.GetFirstOfTypeOrDefault<BonusWheelFrameModel>(data.Frames);

            var spinFrame = Utils.GetFirstOfTypeOrDefault<SpinFrameModel>(data.Frames);
            var noSpinFrame = spinFrame == null;


            if (wheelBonusFrame != null && !wheelBonusFrame.IsPlayed && noSpinFrame)
            {
                return new WheelBonusRestoreData(wheelBonusFrame);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
