/*
 * A frame listing the wild cell group ids.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class WildReelsFrameModel : FrameModel
    {
        public int[] WildCellGroups;
    }
}
