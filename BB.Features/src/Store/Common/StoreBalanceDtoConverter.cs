/*
 * Turns a store balance response into boost and power-up models for the store tabs. Boosts use the
 * response timestamp as the reference for their expiry, and a city name is looked up through the
 * cities repository. Power-ups come from server-side groups when present, otherwise from a flat
 * list sorted into fixed rarity groups, otherwise nothing. Beyond the injected repository no state
 * is kept, so each call builds fresh arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.City;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Store.Common
{
    public class StoreBalanceDtoConverter : IStoreBalanceDtoConverter
    {
        readonly ICitiesRepository _citiesRepository;

        public StoreBalanceDtoConverter(ICitiesRepository citiesRepository)
        {
            _citiesRepository = citiesRepository;
        }

        public StoreBoostModel[] ConvertBoosts(StoreBalanceDto dto)
        {
            // Timestamp is the value pushed in by the enclosing response's setter, and each
            // boost's expiration is adjusted against it.
            return dto.boosts.SelectArraySafe(r => ConvertBoost(r, dto.Timestamp));
        }

        public StorePowerUpsGroupedItemsModel[] ConvertPowerUps(StoreBalanceDto dto)
        {
            // Picks one source only: server groups win even when a flat list is also sent, so two
            // groups plus ten flat items yield just the two groups.
            if (!dto.grouped_power_ups.IsNullOrEmpty())
            {
                return dto.grouped_power_ups.SelectArraySafe(ConvertGroupedPowerUp);
            }

            if (!dto.power_ups.IsNullOrEmpty())
            {
                return CreateGroupedModels(dto.power_ups);
            }

            return Array<StorePowerUpsGroupedItemsModel>.Empty;
        }

        StoreBoostModel ConvertBoost(StoreBoostDto dto, DateTime serverTime)
        {
            var expirationTime = dto.expiration.ToServerAdjustedDateTime(serverTime);
            // A city id of 0 marks a boost with no city and gives an empty name, and any other id
            // is looked up in the repository.
            var cityName = dto.city_id == default(int) ? string.Empty : _citiesRepository.Get(dto.city_id).Name;
            var tooltipData = BuildTooltipData(dto);
            
            // Keeps both the adjusted time and the raw expiration value, and casts type_id
            // straight to BoostType.
            return new StoreBoostModel(
                dto.city_id,
                expirationTime,
                dto.expiration,
                (Boosts.Models.BoostType) dto.type_id,
                dto.name,
                cityName,
                tooltipData);
        }

        static BoostTooltipDataModel BuildTooltipData(StoreBoostDto dto)
        {
            var tooltipData = dto.tooltipData;
            // Without structured tooltip data, the plain tooltip_description is used with no extra
            // items and the icon shown.
            if (tooltipData == null)
            {
                return new BoostTooltipDataModel(Array.Empty<BoostTooltipItemModel>(), dto.tooltip_description, true);
            }
            
            var tooltipExtraItems = tooltipData.extraItems.SelectArray(r => new BoostTooltipItemModel(
                GetTooltipWidgetType(r.widgetType),
                r.widgetName,
                new BoostTooltipItemDataModel(r.widgetData.description)));
            
            return new BoostTooltipDataModel(
                tooltipExtraItems,
                tooltipData.tooltipDescription,
                tooltipData.showIcon);
        }

        static Boosts.Models.BoostType GetTooltipWidgetType(string widgetType)
        {
            // Only card_discount is recognised, and any other string, including null, maps to
            // Undefined.
            switch (widgetType)
            {
                case "card_discount":
                    return Boosts.Models.BoostType.CardDiscount;
                default:
                    return Boosts.Models.BoostType.Undefined;
            }
        }

        StorePowerUpsGroupedItemsModel ConvertGroupedPowerUp(StorePowerUpsGroupedItemsDto groupedDto)
        {
            // Every item in the group carries the group's display_group as its group name.
            return new StorePowerUpsGroupedItemsModel(groupedDto.display_group,
                groupedDto.items.SelectArraySafe(d => ConvertPowerUp(d, groupedDto.display_group)));
        }

        StorePowerUpsModel ConvertPowerUp(StorePowerUpDto dto, string group)
        {
            return new StorePowerUpsModel(
                (PowerUps.Models.PowerUpType) dto.id,
                dto.amount,
                dto.name,
                dto.tooltip_description,
                group);
        }

        StorePowerUpsGroupedItemsModel[] CreateGroupedModels(StorePowerUpDto[] dtoPowerUps)
        {
            // Always yields five groups in this order, each named by its lowercased rarity, so
            // Epic becomes "epic". A rarity with no matching items still produces an empty group.
            return RarityNamesOrder.SelectArray(type => new StorePowerUpsGroupedItemsModel(
                type.ToString().ToLower(),
                GetPowerUpsForType(type, dtoPowerUps)));
        }

        StorePowerUpsModel[] GetPowerUpsForType(PowerUps.Models.PowerUpRarity type, StorePowerUpDto[] dtoPowerUps)
        {
            // Collects the type ids whose rarity matches, so a flat item whose id is under no
            // rarity is left out of every group.
            var powerUpsTypes = PowerUps.PowerUpsHelper.PowerUpsRarity
                .Where(pair => pair.Value == type)
                .SelectArray(pair => (int) pair.Key);

            return dtoPowerUps.Where(puDto => puDto.id.In(powerUpsTypes)).SelectArray(d => ConvertPowerUp(d, type.ToString().ToLower()));
        }

        static readonly IList<PowerUps.Models.PowerUpRarity> RarityNamesOrder = new List<PowerUps.Models.PowerUpRarity>
        {
            PowerUps.Models.PowerUpRarity.Seasonal,
            PowerUps.Models.PowerUpRarity.Epic,
            PowerUps.Models.PowerUpRarity.Rare,
            PowerUps.Models.PowerUpRarity.Uncommon,
            PowerUps.Models.PowerUpRarity.Common
        };
    }
}
