/*
 * Carries the win amount and the mini game frame for starting a mini pick game. Both are fixed at
 * construction.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickGame.Data
{
    public class MiniGameStartData : IFlowProcessorData
    {
        public readonly int WinAmount;
        public readonly MiniGameFrameModel Frame;

        public MiniGameStartData(int winAmount, MiniGameFrameModel frame)
        {
            WinAmount = winAmount;
            Frame = frame;
        }
    }
}
