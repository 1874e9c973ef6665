/*
 * Carries a mini game frame from a spin result so a mini pick game can be restored.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Data
{
    public class MiniGameRestoreData : IFlowProcessorData
    {
        public readonly MiniGameFrameModel Frame;

        public MiniGameRestoreData(MiniGameFrameModel frame)
        {
            Frame = frame;
        }
    }
}
