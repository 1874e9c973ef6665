/*
 * State of one big-win wheel: weight, stage, entry and pick counters, completion flag, random
 * field keys and a jagged array of fields.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BigWinWheelModel
    {
        public int Weight;
        public int CurrentStageId;
        public int EntriesCount;
        public int PicksCount;
        public int StageOrderId;
        public bool IsCompleted;
        public int[] RandomFieldKeys;
        public BigWinWheelFieldModel[][] Fields;
    }
}
