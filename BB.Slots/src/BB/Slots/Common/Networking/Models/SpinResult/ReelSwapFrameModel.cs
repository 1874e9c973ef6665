/*
 * A frame listing reel swaps, each one a ReelSwapModel.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ReelSwapFrameModel : FrameModel
    {
        public ReelSwapModel[] Reels;
    }
}
