/*
 * Turns the server's WooDto into a WheelOfOffersModel, building the progress and wheel-result
 * parts only for the sections present in the DTO. A DTO with neither meter nor wheel yields an
 * inactive, empty model. Otherwise the model is active even if its wheel turns out invalid.
 */
using System;
using System.Linq;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using BB.Features.WheelOfOffers.Models;
using BB.Utils;

namespace BB.Features.WheelOfOffers.Utils
{
    public static class WheelOfOffersDataConverter
    {
        public static WheelOfOffersModel ToWooModel(this WooDto dto)
        {
            if (dto == null || (dto.meter == null && dto.wheel == null))
                return new WheelOfOffersModel();

            var model = new WheelOfOffersModel
            {
                IsActive = true,
                AcceptEndpoint = dto.accept_endpoint,
                DeclineEndpoint = dto.decline_endpoint,
                SkipEndpoint = dto.skip_endpoint
            };

            // WheelProgress and WheelResult stay null when their section is absent, so readers
            // must null-check them.
            if (dto.meter != null)
                model.WheelProgress = CreateWheelProgressModel(dto.meter);

            if (dto.wheel != null)
                model.WheelResult = CreateWheelResultModel(dto.wheel);

            return model;
        }

        private static WheelProgressModel CreateWheelProgressModel(MeterDto dto)
        {
            var model = new WheelProgressModel
            {
                MinValue = dto.old_value,
                MaxValue = dto.new_value,
                CollectionItems = dto.additions?.Select(ConvertToWooProgressItem).ToArray() ?? new WheelProgressRewardModel[0],
            };

            // HasProgress is true only when there is at least one addition; a missing additions
            // list becomes an empty array rather than null.
            model.HasProgress = model.CollectionItems.Any();

            return model;
        }

        private static WheelProgressRewardModel ConvertToWooProgressItem(Communication.Rewards.Dto.RewardDto dto)
        {
            var result = new RewardModel
            {
                ItemId = dto.item_id ?? -1,
                Amount = dto.amount,
                Type = dto.type_id,
                Event = dto.event_id,
                Options = new RewardOptionsModel()
            };

            // Options is always created here, with weight 0 when absent, so FillsMeter can read it
            // and returns false for such items. A missing item id becomes -1.
            result.Options.Weight = dto.options?.weight ?? 0;

            return new WheelProgressRewardModel
            {
                Reward = result
            };
        }

        private static WheelResultModel CreateWheelResultModel(WheelDto dto)
        {
            // If any of these fields is missing, the whole wheel is marked invalid instead of
            // being partly filled.
            if (dto.options == null || dto.selected == null || dto.selected.reward == null || dto.selected.cost == null)
                return new WheelResultModel { IsValid = false };

            // The type goes through its string form into Enum.Parse, which throws if that string
            // names no WheelOfOffersType member and is not numeric.
            return new WheelResultModel
            {
                IsValid = true,
                WheelId = dto.wheel_id,
                TierId = dto.tier_id,
                WheelType = (WheelOfOffersType) Enum.Parse(typeof(WheelOfOffersType), dto.type.ToString()),
                WheelSectors = dto.options.Select(ConvertToShortRewardModel).ToArray(),
                Cost = dto.selected.cost.Select(ConvertToShortRewardModel).ToArray(),
                SelectedSector = ConvertToShortRewardModel(dto.selected.reward)
            };
        }

        /// <summary>
        /// Unlike progress items, these rewards get no Options object.
        /// </summary>
        private static RewardModel ConvertToShortRewardModel(Communication.Rewards.Dto.RewardDto dto)
        {
            return new RewardModel
            {
                ItemId = dto.item_id ?? -1,
                Amount = dto.amount,
                Type = dto.type_id,
                Event = dto.event_id,
            };
        }
    }
}
