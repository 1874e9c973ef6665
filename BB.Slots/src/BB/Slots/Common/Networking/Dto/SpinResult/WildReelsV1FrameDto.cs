/*
 * Spin frame extended with the int ids of wild cell groups.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class WildReelsV1FrameDto : SpinFrameDto
    {
        public int[] wildCellGroups;
    }
}
