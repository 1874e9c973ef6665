/*
 * Describes a symbol swap on one reel, from one symbol id to another.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class SwappingSymbolDto
    {
        public int reelId;
        public int fromSymbolId;
        public int toSymbolId;
    }
}
