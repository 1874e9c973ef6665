/*
 * Sticky tile kinds; FeaturedSystem is 0, the default value.
 */
namespace BB.Features.Store.Tiles.StickyTiles
{
    internal enum StickyTileType
    {
        FeaturedSystem,
        PowerUpBalance,
        BoostBalance,
    }
}
