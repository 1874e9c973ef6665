/*
 * Daily tab payload: the seconds until reset, an optional promo tile and the array of quest tiles.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Communication.Dtos
{
    internal class DailyTabDto
    {
        public long secondsToReset;
        public DailyTileDto promoTile;
        public DailyTileDto[] tiles;
    }
}
