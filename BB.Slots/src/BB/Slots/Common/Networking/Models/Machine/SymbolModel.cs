/*
 * Places a symbol on the reels by internal id, reel, symbol id and order.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class SymbolModel
    {
        public int InternalId;
        public int ReelId;
        public int SymbolId;
        public int OrderId;
    }
}
