/*
 * Maps a symbol id to another symbol id at a level.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class CoveredSymbolDto
    {
        public int fromSymbolId;
        public int toSymbolId;
        public int level;
    }
}
