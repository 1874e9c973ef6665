/*
 * Tile model whose content is a featured-system rendering model. The constructor sets Type to
 * FeaturedSystemTile, so code that branches on the tile type can recognise this subtype.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Store.Tiles.Basis;

namespace BB.Features.Store.Models
{
    public class FeaturedSystemTileModel : TileModel
    {
        public FeaturedSystemTileModel(
            RenderingModel renderingModel,
            string id)
        {
            RenderingModel = renderingModel;
            Id = id;
            Type = TileType.FeaturedSystemTile;
        }

        public readonly RenderingModel RenderingModel;
    }
}
