/*
 * Integer ids for the bingo map tutorial tooltips. Seventeen of them run without gaps from Welcome
 * = 0 to ImBlitzyTooltip = 16, and two more sit at 201 and 202.
 */
namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public static class MapTutorialTooltipsIds
    {
        public const int Welcome = 0;
        public const int EssentialLocations = 1;
        public const int BingoCities = 2;
        /// <summary>
        /// StarsFeature and MilestonesFeature fall outside the 0 to 16 run. The next free value in
        /// that run is 17, not 203. Every value in this class is currently distinct, so a new
        /// constant should not reuse any of them.
        /// </summary>
        public const int StarsFeature = 201;
        public const int MilestonesFeature = 202;
        public const int SeasonalRooms = 3;
        public const int ThatsBingoMap = 4;
        public const int CollectDailyBonus = 5;
        public const int ClickMoreBingo = 6;
        public const int FoundSlotsHere = 7;
        public const int ViewBonusBingo = 8;
        public const int CheckSeasonalBingo = 9;
        public const int SlotsMapHere = 10;
        public const int NewXpIcon = 11;
        public const int BonusRoomsLocationChanged = 12;
        public const int FeaturedDockBonusClick = 13;
        public const int ReadyToStartCollectingStars = 14;
        public const int EnterCatalinaClick = 15;
        public const int ImBlitzyTooltip = 16;
    }
}
