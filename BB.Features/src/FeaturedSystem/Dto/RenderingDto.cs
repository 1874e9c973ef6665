/*
 * Rendering description with an id, an asset name, its asset DTO and the list of components.
 */
using BB.Features.Assets.Dto;

namespace BB.Features.FeaturedSystem.Dto
{
    public class RenderingDto
    {
        public ulong id;
        public string asset;
        public AssetDto asset_dto;
        public ComponentDto[] components;
    }
}
