/*
 * Detects an interrupted scatter game to resume. The first scatter game frame yields restore data
 * only if the response has no spin frame, the frame has scatter state and is unplayed, and its
 * scatter state is not completed. Every other case yields the empty processor data.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Processors
{
    public class ScatterGameRestoreProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var scatterGameFrame = Utils.GetFirstOfTypeOrDefault<ScatterGameFrameModel>(data.Frames);

            var spinFrame = Utils.GetFirstOfTypeOrDefault<SpinFrameModel>(data.Frames);
            var noSpinFrame = spinFrame == null;

            if (scatterGameFrame?.ScatterState != null && noSpinFrame && !scatterGameFrame.IsPlayed && !scatterGameFrame.ScatterState.IsCompleted)
            {
                return new ScatterGameRestoreData(scatterGameFrame);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
