/*
 * Turns the first ReelSwapFrameModel of a spin result into SwappingReelsData. When no such frame
 * exists, it returns the shared empty data instead.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.SwappingReels.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.SwappingReels.Processors
{
    public class SwappingReelsProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var frame = data.Frames.GetFirstOfTypeOrDefault<ReelSwapFrameModel>();
            if (frame is not null)
            {
                // The reel order is kept: entry c comes from frame reel c. A frame with zero reels
                // still yields SwappingReelsData, just with an empty list.
                var swapInfo = new ReelSwapInfo[frame.Reels.Length];
                for (var c = 0; c < frame.Reels.Length; c++)
                {
                    var reel = frame.Reels[c];
                    swapInfo[c] = new ReelSwapInfo(reel.CellGroupId, reel.ReelId);
                }


                return new SwappingReelsData(swapInfo, frame.ApparatusId);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
