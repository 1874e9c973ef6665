/*
 * Builds mini game start data from the first unplayed mini game frame, paired with the value the
 * win indicator animates to.
 */
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Processors
{
    public class MiniGameStartProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var miniGames = data.Frames.OfType<MiniGameFrameModel>().ToArray();
            var firstNotPlayed = miniGames.FirstOrDefault(f => !f.IsPlayed);

            var spinFrame = Utils.GetFirstOfTypeOrDefault<SpinFrameModel>(data.Frames);

            // Start needs a spin frame, or, without one, at least two mini game frames; e.g.
            // frames [played, unplayed] and no spin frame pick the second frame.
            if (firstNotPlayed?.ScatterState != null && (spinFrame != null || miniGames.Length > 1))
            {
                // The cast to int drops any fraction of AnimateTo.
                int coinsWinTotal = (int)Utils.GetWinIndicatorData(data).AnimateTo;
                return new MiniGameStartData(coinsWinTotal, firstNotPlayed);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
