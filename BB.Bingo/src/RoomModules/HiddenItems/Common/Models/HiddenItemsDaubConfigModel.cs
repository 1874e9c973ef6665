/*
 * Pairs a daub number with an item count.
 */
namespace BB.Bingo.RoomModules.HiddenItems.Common.Models
{
    public class HiddenItemsDaubConfigModel
    {
        public int daubNumber;
        public int itemsCount;
    }
}
