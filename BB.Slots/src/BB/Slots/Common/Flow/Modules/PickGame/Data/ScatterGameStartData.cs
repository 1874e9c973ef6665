/*
 * Holds the win amount, scatter game frame and scatter type for starting a scatter pick game. When
 * no type is passed, it defaults to ScatterGameType.Undefined. All three are readonly after
 * construction.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Data
{
    public class ScatterGameStartData : IFlowProcessorData
    {
        public readonly int WinAmount;
        public readonly ScatterGameFrameModel Frame;
        public readonly ScatterGameType ScatterType;

        public ScatterGameStartData(int winAmount, ScatterGameFrameModel frame, ScatterGameType scatterType = ScatterGameType.Undefined)
        {
            WinAmount = winAmount;
            Frame = frame;
            ScatterType = scatterType;
        }
    }
}
