/*
 * One reel swap: the cell group, its stop index and shift, and the reel id.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ReelSwapModel
    {
        public int CellGroupId;
        public int StopIndex;
        public int ReelId;
        public int CellGroupShift;
    }
}
