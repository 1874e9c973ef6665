/*
 * Detects an interrupted mini game to resume. The first mini game frame yields restore data only
 * when the response has no spin frame, the frame has scatter state and is unplayed, and that
 * scatter state is not completed; anything else yields the empty processor data.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Processors
{
    public class MiniGameRestoreProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var miniGameFrame = Utils.GetFirstOfTypeOrDefault<MiniGameFrameModel>(data.Frames);

            var spinFrame = Utils.GetFirstOfTypeOrDefault<SpinFrameModel>(data.Frames);
            var noSpinFrame = spinFrame == null;


            if (miniGameFrame?.ScatterState != null && noSpinFrame  && !miniGameFrame.IsPlayed && !miniGameFrame.ScatterState.IsCompleted)
            {
                return new MiniGameRestoreData(miniGameFrame);
            }

            return EmptyFlowProcessorData.Instance;
        }


    }
}
