/*
 * Turns a video ad reward DTO into a RewardModel using only its first SKU unit. The reward type
 * comes from the SKU id minus a fixed offset, while amount and event come from a JSON object in
 * the unit's data. Any failure logs a warning and returns false with a null model, so nothing is
 * thrown.
 */
using System;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Logging;
using BB.Utils;
using Newtonsoft.Json.Linq;
using Telrania.AdManagement.VideoAdsService.Data.Model;
using XLog;

namespace BB.Features.VideoAds.Models
{
    internal static class VideoAdPlacementRewardConverter
    {
        /// <summary>
        /// Subtracted from SKU ids to get a RewardType value. A SKU id of 1400003, for example,
        /// gives "3".
        /// </summary>
        private const int BingoInfraRewardsSkuIdOffset = 1400000;

        private static readonly Logger Log = VideoAdsFeature.GetLogger(nameof(VideoAdPlacementRewardConverter));

        public static bool TryConvert(RewardDto rewardDto, out RewardModel rewardModel)
        {
            // A null or empty unit list fails here, before First could throw on it.
            if (rewardDto.skuUnits.IsNullOrEmpty())
            {
                Log.WarnFormat(LogCategory.ClientServerContracts, "Received reward without sku units.");
                rewardModel = null;
                return false;
            }

            // Any SKU units after the first one are ignored.
            return TryConvertReward(rewardDto.skuUnits.First(), out rewardModel);
        }

        private static bool TryConvertReward(SkuUnitDto skuUnitDto, out RewardModel rewardModel)
        {
            if (TryGetRewardType(skuUnitDto.skuId, out var rewardType) &&
                TryGetCustomData(skuUnitDto.data, out var amount, out var eventId))
            {
                // Built only when both the reward type and the custom data parsed.
                rewardModel = new RewardModel
                {
                    Event = eventId,
                    Amount = amount,
                    Type = rewardType,
                };
                rewardModel.ItemId = -1;
                rewardModel.Options = new RewardOptionsModel();
                // The multiplier is copied only when the DTO carries one. Otherwise the options
                // keep their default multiplier.
                float? skuMultiplier = skuUnitDto.multiplier;
                if (skuMultiplier.HasValue)
                {
                    rewardModel.Options.Multiplier = skuMultiplier.Value;
                }

                return true;
            }

            rewardModel = null;
            return false;
        }

        private static bool TryGetRewardType(int skuId, out RewardType rewardType)
        {
            // Enum.TryParse accepts numeric strings for any value within the underlying type's
            // range, whether or not that value is a defined member. A name string would also
            // match.
            if (Enum.TryParse((skuId - BingoInfraRewardsSkuIdOffset).ToString(), out rewardType))
            {
                return true;
            }

            Log.WarnFormat(LogCategory.ClientServerContracts, $"Received invalid reward type: {skuId}.");
            rewardType = RewardType.Undefined;
            return false;
        }

        private static bool TryGetCustomData(object data, out long amount, out RewardEvent eventId)
        {
            // Data that is not a JObject, including null, goes straight to the failure path.
            if (data is JObject dataObj)
            {
                bool success = dataObj.TryGetValue("amount", out JToken amountObject);
                // Both keys must be present. The non-short-circuit &= runs both lookups either
                // way.
                success &= dataObj.TryGetValue("eventId", out JToken eventIdObject);
                if (success)
                {
                    // The amount token's text must parse as a long, for example "250". The eventId
                    // text may be an enum name or a number.
                    success &= long.TryParse(amountObject.ToString(), out amount);
                    success &= Enum.TryParse(eventIdObject.ToString(), out eventId);
                    if (success)
                    {
                        return true;
                    }
                }
            }

            // On any failure, the outputs are reset to 0 and RewardEvent.Undefined so that both
            // out parameters are assigned.
            Log.WarnFormat(LogCategory.ClientServerContracts, $"Received invalid reward custom data: {data}.");
            amount = 0;
            eventId = RewardEvent.Undefined;
            return false;
        }
    }
}
