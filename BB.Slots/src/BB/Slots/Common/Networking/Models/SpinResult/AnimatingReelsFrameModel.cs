/*
 * Frame naming a reel animation type and the cell groups it covers.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class AnimatingReelsFrameModel : FrameModel
    {
        public string AnimationType;
        public int[] CellGroups;
    }
}
