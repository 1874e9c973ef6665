/*
 * Frame carrying an int array of reels for the expanding wild step.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ExpandingWildFrameDto : FrameDto
    {
        public int[] reels;
    }
}
