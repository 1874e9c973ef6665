/*
 * Tile display variants numbered by position, Normal 0 through PrizeRed 3, with Normal as the
 * default.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public enum TileViewMod
    {
        Normal,
        PrizeSmall,
        PrizeGreen,
        PrizeRed,
    }
}
