/*
 * Frame listing the reel numbers that carry expanding wilds.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ExpandingWildFrameModel : FrameModel
    {
        public int[] WildReels;
    }
}
