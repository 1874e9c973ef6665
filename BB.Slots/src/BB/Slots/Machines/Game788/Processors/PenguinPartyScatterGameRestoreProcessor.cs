/*
 * Restore processor that turns a spin result holding an unfinished scatter game into restore data
 * tagged with the game type. Any other result gets the shared empty data.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using static BB.Slots.Common.Flow.Utils;

namespace BB.Slots.Machines.Game788.Processors
{
    internal class PenguinPartyScatterGameRestoreProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var sScatterGameFrame = data.Frames.GetFirstOfTypeOrDefault<ScatterGameFrameModel>();
            // A result with no spin frame counts as a normal spin here, and restore happens only
            // in that case.
            var isNormalSpin = data.Frames.GetFirstOfTypeOrDefault<SpinFrameModel>() is null;
            if (sScatterGameFrame?.ScatterState is {} scatterState && isNormalSpin && !sScatterGameFrame.IsPlayed && !scatterState.IsCompleted)
            {
                // A bonus game index above zero, for example 2, marks the penguin game; an index
                // of zero or below falls back to Undefined.
                return scatterState.BonusGameIndex > 0
                    ? new ScatterGameRestoreData(sScatterGameFrame, ScatterGameType.PenguinParty)
                    : new ScatterGameRestoreData(sScatterGameFrame, ScatterGameType.Undefined);
            }

            return EmptyFlowProcessorData.Instance;
        }        
    }
}
