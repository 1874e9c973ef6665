/*
 * Maps a from-symbol id to a to-symbol id on one reel.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class SwappingSymbolModel
    {
        public int ReelId;
        public int FromSymbolId;
        public int ToSymbolId;
    }
}
