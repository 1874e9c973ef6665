
/*
 * One scatter stage: entry and pick counts, order and weight, a completion flag, random field
 * keys, an order array and a jagged grid of fields.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ScatterStageModel
    {
        public int StageId;
        public int EntriesCount;
        public int PicksCount;
        public int OrderId;
        public int Weight;
        public bool IsCompleted;
        public int[] RandomFieldKeys;
        public int[] Order;
        public ScatterFieldModel[][] Fields;
    }
}
