/*
 * Start processor that, for a spin result with an unplayed scatter game and a spin frame, builds
 * start data carrying the win indicator's target amount and the scatter game type.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using static BB.Slots.Common.Flow.Utils;

namespace BB.Slots.Machines.Game788.Processors
{
    internal class PenguinPartyScatterGameStartProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var scatterGameFrame = data.Frames.GetFirstOfTypeOrDefault<ScatterGameFrameModel>();
            var spinFrame = data.Frames.GetFirstOfTypeOrDefault<SpinFrameModel>();
            // This check needs a spin frame, while restore needs none, so the start and restore
            // processors never both produce data for the same result.
            if (scatterGameFrame is {ScatterState: { } scatterState} && !scatterGameFrame.IsPlayed && spinFrame is not null)
            {
                var indicatorData = data.GetWinIndicatorData();
                var amount = (int)indicatorData.AnimateTo;

                // As in restore, a bonus game index above zero selects the penguin type, and any
                // other index gives Undefined.
                return scatterState.BonusGameIndex > 0
                    ? new ScatterGameStartData(amount, scatterGameFrame, ScatterGameType.PenguinParty)
                    : new ScatterGameStartData(amount, scatterGameFrame, ScatterGameType.Undefined);
            }

            return EmptyFlowProcessorData.Instance;
        }        
    }
}
