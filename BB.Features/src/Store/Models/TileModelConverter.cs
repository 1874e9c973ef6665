/*
 * Turns store tile DTOs from the server into tile models, choosing the model by an exact match on
 * the DTO's type string: "featureStructure", "freebie" or "videoAds". Any other type is logged as
 * a client-server contract error and yields false with a null model, so the caller can skip that
 * tile. Featured tiles are rebuilt as a rendering DTO and passed to the feature factory. Freebie
 * tiles convert their reward and next collect time. Video ads tiles copy the asset and tutorial
 * flag.
 */
using System;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Common;
using BB.Features.Store.Extensions.Freebies.Communication.Models;
using BB.Features.Store.Extensions.VideoAds.Communication.Models;
using BB.Logging;
using BB.MonosyneExt;
using XLog;
using Logger = XLog.Logger;

namespace BB.Features.Store.Models
{
  internal class TileModelConverter : ITileModelConverter
  {
    private static readonly Logger Log = StoreFeature.GetLogger(nameof(TileModelConverter));

    private readonly IFeatureFactory _featureFactory;
    private readonly IRewardConverter _rewardConverter;

    public TileModelConverter(IFeatureFactory featureFactory,
      IRewardConverter rewardConverter)
    {
      _featureFactory = featureFactory;
      _rewardConverter = rewardConverter;
    }

    public bool TryConvert(TileDto tileDto, out TileModel tileModel)
    {
      switch (tileDto.type)
      {
        case "featureStructure":
          tileModel = ConvertToFeaturedSystemTileModel(tileDto);
          return true;

        case "freebie":
          tileModel = ConvertToStoreFreebieTileModel(tileDto);
          return true;

        case "videoAds":
          tileModel = ConvertToStoreVideoAdsTileModel(tileDto);
          return true;

        default:
          Log.Error(LogCategory.ClientServerContracts,
            $"Received store tile with unsupported type '{tileDto.type}'. Tile id: {tileDto.id}.");

          tileModel = null;
          return false;
      }
    }

    private TileModel ConvertToFeaturedSystemTileModel(TileDto tileDto)
    {
      TileContentDto tileContentDto = tileDto.content;

      // Only assets whose path contains "product_promos" go through the helper that strips a SWF
      // postfix; other assets are passed unchanged.
      var renderingDto = new RenderingDto
      {
        id = tileContentDto.id,
        asset = tileContentDto.asset.Contains("product_promos")
          ? FeaturedSystemHelper.StripSwfPostfixIfAny(tileContentDto.asset)
          : tileContentDto.asset,
        asset_dto = tileContentDto.asset_dto,
        components = tileContentDto.components
      };

      RenderingModel featuredRenderingModel = _featureFactory.CreateRenderingModel(renderingDto);
      return new FeaturedSystemTileModel(featuredRenderingModel, tileDto.id);
    }

    private TileModel ConvertToStoreFreebieTileModel(TileDto tileDto)
    {
      TileContentDto tileContentDto = tileDto.content;
      RewardModel rewardModel = _rewardConverter.Convert(tileContentDto.reward);

      // The server-sent collect time is converted against the current server time before it is
      // stored in the model.
      DateTime nextCollectTime = tileContentDto.nextCollectTime.ToServerAdjustedDateTime(ServerTime.Now);
      return new FreebieTileModel(tileDto.id, tileContentDto.asset, rewardModel, tileContentDto.context,
        nextCollectTime);
    }

    private static TileModel ConvertToStoreVideoAdsTileModel(TileDto tileDto)
    {
      TileContentDto tileContentDto = tileDto.content;
      return new VideoAdsTileModel(tileDto.id, tileContentDto.asset, tileContentDto.showAdvertTutorial);
    }
  }
}
