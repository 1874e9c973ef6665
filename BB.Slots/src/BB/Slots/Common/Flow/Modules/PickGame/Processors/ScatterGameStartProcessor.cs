/*
 * Builds scatter game start data when the first scatter game frame has scatter state, is unplayed
 * and comes with a spin frame. This spin-frame condition is the opposite of the one the restore
 * processor uses.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Processors
{
    public class ScatterGameStartProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var scatterGameFrame = Utils.GetFirstOfTypeOrDefault<ScatterGameFrameModel>(data.Frames);

            var spinFrame = Utils.GetFirstOfTypeOrDefault<SpinFrameModel>(data.Frames);
            if (scatterGameFrame?.ScatterState != null && !scatterGameFrame.IsPlayed && spinFrame != null)
            {
                int coinsWinTotal = (int)Utils.GetWinIndicatorData(data).AnimateTo;
                // The Undefined type is resolved later by PickGameState, which falls back to the
                // scatter game type in the machine assets.
                return new ScatterGameStartData(coinsWinTotal, scatterGameFrame, ScatterGameType.Undefined);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
