/*
 * Unlike V1, derives from FrameDto directly, so it carries no stops or rewards.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class WildReelsV2FrameDto : FrameDto
    {
        public int[] wildCellGroups;
    }
}
