/*
 * Converts an asset DTO into an AssetModel.
 */
using BB.Features.Assets.Models;

namespace BB.Features.Assets.Dto
{
    public interface IAssetDtoConverter
    {
        AssetModel Convert(AssetDto dto);
    }
}
