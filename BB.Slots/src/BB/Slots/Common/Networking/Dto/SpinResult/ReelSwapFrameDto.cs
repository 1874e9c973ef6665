/*
 * Frame listing reel swaps, each assigning a reel id to a cell group.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ReelSwapDto
    {
        public int cellGroupId;
        public int reelId;
    }
    
    public class ReelSwapFrameDto : FrameDto
    {
        public ReelSwapDto[] reels;
    }
}
