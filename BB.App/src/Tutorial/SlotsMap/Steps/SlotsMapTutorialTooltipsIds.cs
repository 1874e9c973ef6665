/*
 * Integer ids for the slots map tutorial tooltips, numbered 0 to 5. They overlap the bingo map ids
 * (Welcome is 0 in both classes), so ids are only unique within each class.
 */
namespace BB.App.Tutorial.SlotsMap.Steps
{
    public static class SlotsMapTutorialTooltipsIds
    {
        public const int Welcome = 0;
        public const int EssentialLocations = 1;
        public const int ScrollMoreSlots = 2;
        public const int FeaturedSlotsRoom = 3;
        public const int BingoMap = 4;
        public const int Complete = 5;
    }
}
