/*
 * Scatter state extended with counters, pick game type ids and reward values.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class HybridStateModel : ScatterStateModel
    {
        public int[] Counters;
        public int[] PickGameTypeId;
        public int[] Rewards;
    }
}
