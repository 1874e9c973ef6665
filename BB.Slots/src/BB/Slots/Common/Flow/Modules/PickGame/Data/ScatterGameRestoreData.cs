/*
 * Holds the scatter game frame and scatter type for restoring a scatter pick game. The type is
 * ScatterGameType.Undefined when the caller omits it.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Data
{
    public class ScatterGameRestoreData : IFlowProcessorData
    {
        public readonly ScatterGameFrameModel Frame;
        public readonly ScatterGameType ScatterType;

        public ScatterGameRestoreData(ScatterGameFrameModel frame, ScatterGameType scatterType = ScatterGameType.Undefined)
        {
            Frame = frame;
            ScatterType = scatterType;
        }
    }
}
