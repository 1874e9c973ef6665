/*
 * A spin frame that adds wild cell group ids to SpinFrameModel's stops and paylines.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class WildReelsSpinFrameModel : SpinFrameModel
    {
        public int[] WildCellGroups;
    }
}
