/*
 * A spin result frame that adds a single run flag.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class BlitzyTreasureFrameDto : FrameDto
    {
        public bool run;
    }
}
