/*
 * Store tile kinds; FeaturedSystemTile has value 0, so it is the default.
 */
namespace BB.Features.Store.Tiles.Basis
{
    public enum TileType
    {
        FeaturedSystemTile,
        FreebieTile,
        VideoAdsTile
    }
}
