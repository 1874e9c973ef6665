/*
 * Maps server tier DTOs into a user tier model. The extra dish reward end time is adjusted against
 * the given server timestamp. Tips are translated by their type string, and tips of unknown type
 * are dropped. The gifting limits pick their two tooltips by position in the list. The optional
 * current model carries its tooltip-shown flag over only when it has the same tier id, so moving
 * to a new tier clears the flag.
 */
using System;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.MonosyneExt;

namespace BB.Features.Chef.Infrastructure
{
    internal static class ChefUserTierModelFactory
    {
        private const string MidTierType = "midtier";
        private const string LevelUpType = "levelup";
        private const int GiftIngredientTooltipIndex = 0;
        private const int RequestIngredientTooltipIndex = 1;

        public static ChefUserTierModel Create(
            TierDto tier,
            ChefTiersHourlyChestDto hourlyChest,
            ChefTiersExtraDishRewardDto extraDishReward,
            GiftingLimitationsDto giftingLimitations,
            int currentPoints,
            DateTime timestamp,
            ChefUserTierModel currentUserTierModel = null)
        {
            // tier, extraDishReward, giftingLimitations and tier.tips are dereferenced directly,
            // so each must be non-null.
            return new ChefUserTierModel(
                tier.id,
                hourlyChest.ToModel(timestamp),
                CreateExtraDishReward(extraDishReward, timestamp),
                CreateGiftingLimitations(
                    giftingLimitations,
                    currentUserTierModel != null && currentUserTierModel.Id == tier.id && currentUserTierModel.GiftingLimitations.TooltipShowed),
                CreateTips(tier.tips),
                currentPoints
            );
        }

        private static ChefTipTierProgressModel[] CreateTips(ChefTipDto[] tipDtos)
        {
            // Type matching is exact and case-sensitive. For example, tips typed midtier, levelup
            // and bonus give two models, MidTierGift then TierLevelUp, while bonus maps to Unknown
            // and is filtered out.
            return tipDtos
                .Select(CreateMainPageTipModel)
                .Where(m => m.Type != ChefMainPageTipType.Unknown)
                .ToArray();
        }

        private static ChefTipTierProgressModel CreateMainPageTipModel(ChefTipDto dto)
        {
            return new ChefTipTierProgressModel(GetChefMainPageTipType(dto.type), dto.showDurationMs, dto.startFrom, dto.percent, dto.pointsToTarget);
        }

        private static ChefMainPageTipType GetChefMainPageTipType(string type)
        {
            switch (type)
            {
                case MidTierType:
                    return ChefMainPageTipType.MidTierGift;
                case LevelUpType:
                    return ChefMainPageTipType.TierLevelUp;
                default:
                    return ChefMainPageTipType.Unknown;
            }
        }

        private static ChefTiersExtraDishRewardModel CreateExtraDishReward(
            ChefTiersExtraDishRewardDto dto,
            DateTime timestamp)
        {
            return new ChefTiersExtraDishRewardModel(
                dto.percent,
                dto.endTime.ToServerAdjustedDateTime(timestamp));
        }

        private static GiftingLimitationsModel CreateGiftingLimitations(GiftingLimitationsDto dto, bool tooltipShowed)
        {
            // When tooltipData is null, ?. yields null, and ElementAtOrDefault yields the default
            // when the list is too short. So a one-item list gives a gift tooltip and no request
            // tooltip.
            var giftIngredientTooltip = dto.tooltipData?.ElementAtOrDefault(GiftIngredientTooltipIndex);
            var requestIngredientTooltip = dto.tooltipData?.ElementAtOrDefault(RequestIngredientTooltipIndex);

            return new GiftingLimitationsModel(
                dto.ingredientSendAmount,
                dto.ingredientRequestAmount,
                dto.autoShowTooltip,
                giftIngredientTooltip,
                requestIngredientTooltip,
                tooltipShowed);
        }
    }
}
