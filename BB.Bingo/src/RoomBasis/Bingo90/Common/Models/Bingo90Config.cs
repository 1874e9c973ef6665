/*
 * Bingo 90 tuning values, with a shared Default of fixed settings. The fields are public and
 * mutable, so any change to Default is seen by every holder of it, including the info provider's
 * initial Config.
 */
namespace BB.Bingo.RoomBasis.Bingo90.Common.Models
{
    internal class Bingo90Config
    {
        public static readonly Bingo90Config Default = new Bingo90Config
        {
            BingoDauberAnimationDelayMs = 200,
            BingoTopPlacesCount = 3,
            BingoOtherPlacesCount = 4,
            BigSpaceCardIndex = 2,
            CardsLeftPadding = 56,
            CardsRightOffset = 150
        };
        
        public int BingoDauberAnimationDelayMs;
        public int BingoTopPlacesCount;
        public int BingoOtherPlacesCount;
        public int BigSpaceCardIndex;
        public int CardsLeftPadding;
        public int CardsRightOffset;
    }
}
