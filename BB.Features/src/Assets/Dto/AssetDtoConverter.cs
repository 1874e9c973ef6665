/*
 * Turns an asset DTO into a client or regulator asset model, choosing the kind by its asset_type
 * string. Each failure returns null: a null DTO, an unknown type, or a missing id or revision.
 * Missing fields are logged as errors, but an unknown type is not logged.
 */
using BB.Features.Assets.Models;
using BB.Logging;
using XLog;

namespace BB.Features.Assets.Dto
{
    public class AssetDto
    {
        public string id;
        public string revision;
        public string asset_type;
    }

    public class AssetDtoConverter : IAssetDtoConverter
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AssetDtoConverter), LogCategory.ClientServerContracts);
        
        public AssetModel Convert(AssetDto dto)
        {
            if (dto != null)
            {
                return CreateModelFromAssetDto(dto);
            }
            
            return null;
        }

        private static AssetModel CreateModelFromAssetDto(AssetDto assetDto)
        {
            // The match is exact and case-sensitive, and a null asset_type falls to default.
            switch (assetDto.asset_type)
            {
                case "client":
                    return CreateClientAssetModel(assetDto);
                case "regulator":
                    return CreateRegulatorAssetModel(assetDto);
                default:
                    return null;
            }
        }

        private static AssetModel CreateClientAssetModel(AssetDto assetDto)
        {
            if (string.IsNullOrEmpty(assetDto.id))
            {
                Log.Error("AssetDto has empty Id.");
                return null;
            }
            return new ClientAssetModel(assetDto.id);
        }

        /// <summary>
        /// Regulator assets need both id and revision because their bundle id is built from the
        /// two. The log line for a missing revision includes the id.
        /// </summary>
        private static AssetModel CreateRegulatorAssetModel(AssetDto assetDto)
        {
            if (string.IsNullOrEmpty(assetDto.id))
            {
                Log.Error("AssetDto has empty Id.");
                return null;
            }
            
            if (string.IsNullOrEmpty(assetDto.revision))
            {
                Log.Error("AssetDto has empty revision, Id = " + assetDto.id);
                return null;
            }

            return new RegulatorAssetModel(assetDto.id, assetDto.revision);
        }
    }
}
