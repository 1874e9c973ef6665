/*
 * Links one bet value and its sort order to a BetIntervalModel through BetIntervalId.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class BetStructureV2Model
    {
        public int BetIntervalId;
        public int Bet;
        public int Order;
    }
}
