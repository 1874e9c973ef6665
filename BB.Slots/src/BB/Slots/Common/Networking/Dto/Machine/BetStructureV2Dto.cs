/*
 * Links a bet value to a bet interval id, with an order.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class BetStructureV2Dto
    {
        public int betIntervalId;
        public int bet;
        public int order;
    }
}
