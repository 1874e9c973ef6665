/*
 * Plain data for one reel symbol; SymbolModel uses InstanceName to find its views and RowSpan for
 * its enumeration entry.
 */
namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class ReelSymbolModel
    {
        public string InstanceName;

        public int SymbolId;
        public int SoundId;
        public int ParentSymbolId;
        public int RowSpan;
        public int YIndex;
    }
}
