/*
 * Tile types Daily, Monthly and Promo with explicit values 0, 1 and 2.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Models
{
    public enum QuestsScreenTileType
    {
        Daily = 0,
        Monthly = 1,
        Promo = 2
    }
}
