/*
 * Turns market DTOs from the server into immutable market models. ConvertToMarketModel maps a
 * market's offers and its market-wide discounts. ConvertToMarketPurchaseModel passes the purchase
 * response to the shared save-up data converter, with ConvertToMarketPurchaseModelInternal as the
 * mapping step, and that step reuses ConvertToMarketModel for the market inside the response.
 * String type tags are mapped to enums or promotion subclasses, and an unrecognised tag throws,
 * which fails the whole conversion.
 */
using System;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Market.Communication.Dto;
using BB.Features.SaveUpGame.Market.Models;
using BB.Features.SaveUpGame.Market.Models.Discounts;
using BB.Features.SaveUpGame.Market.Models.Promotions;
using Ioc.Attributes;
using BB.MonosyneExt;
using BB.Utils;
using JetBrains.Annotations;
using DateTime = System.DateTime;
using MarketDiscountDataDto = BB.Features.SaveUpGame.Market.Communication.Dto.MarketDiscountDataDto;

namespace BB.Features.SaveUpGame.Market.Communication
{
    [Controlled]
    internal class SaveUpMarketConverter : ISaveUpMarketConverter
    {
        private readonly ISaveUpDataModelConverter _saveUpDataModelConverter;

        public SaveUpMarketConverter(ISaveUpDataModelConverter saveUpDataModelConverter)
        {
            _saveUpDataModelConverter = saveUpDataModelConverter;
        }
        
        public SaveUpMarketModel ConvertToMarketModel(SaveUpMarketDto dto)
        {
            return new SaveUpMarketModel(
                dto.marketId,
                dto.offers.SelectArray(ConvertToOfferModel),
                dto.discounts.SelectArray(ConvertToMarketDiscountModel));
        }

        public SaveUpDataModel<SaveUpMarketPurchaseModel> ConvertToMarketPurchaseModel(SaveUpMarketPurchaseResponseDto dto)
        {
            // The shared converter receives the raw response together with this class's mapping
            // delegate and produces the wrapped result.
            return _saveUpDataModelConverter.Convert(dto, ConvertToMarketPurchaseModelInternal); 
        }

        /// <summary>
        /// The market in a purchase response is converted the same way as a standalone market, so
        /// the same tag rules and exceptions apply.
        /// </summary>
        private SaveUpMarketPurchaseModel ConvertToMarketPurchaseModelInternal(SaveUpMarketPurchaseResponseDto dto)
        {
            return new SaveUpMarketPurchaseModel(
                ConvertToMarketModel(dto.market),
                dto.rewardViews.SelectArray(x=> x.ToModel()),
                dto.rewards.SelectArraySafe(x=> x.ToModel()));
        }

        private static SaveUpMarketOfferModel ConvertToOfferModel(MarketOfferDto dto)
        {
            // Tags are matched exactly and case-sensitively; any other value, null included,
            // throws ArgumentOutOfRangeException.
            var popupType = dto.purchasePopupType switch
            {
                "basic" => PurchasePopupType.Basic,
                "special" => PurchasePopupType.Special,
                _ => throw new ArgumentOutOfRangeException()
            };

            // Behaviors become promotion subclasses, and per-offer discounts go through the
            // enum-parse path below, not the switch used for market-wide discounts.
            return new SaveUpMarketOfferModel(dto.offerNumber,
                                              dto.tileSize,
                                              dto.rewardViews.SelectArray(x=> x.ToModel()), 
                                              dto.cost.SelectArray(x=> x.ToModel()),
                                              dto.behaviors.SelectArray(ConvertToOfferAttribute), 
                                              dto.discounts.SelectArray(ConvertToOfferDiscountModel),
                                              popupType);
        }

        private static SaveUpMarketDiscountModel ConvertToMarketDiscountModel(MarketDiscountDto dto)
        {
            // Market-wide tags must match exactly: "takeOrLeave" gives TakeOrLeave, while
            // "TakeOrLeave" throws ArgumentOutOfRangeException.
            var type = dto.type  switch
            {
                "takeOrLeave" => SaveUpMarketDiscountType.TakeOrLeave,
                "regular" => SaveUpMarketDiscountType.Regular,
                _ => throw new ArgumentOutOfRangeException()
            };
            
            return new SaveUpMarketDiscountModel(type, ConvertToDiscountDataModel(dto.data));
        }
        
        private static SaveUpMarketOfferDiscountModel ConvertToOfferDiscountModel(MarketOfferDiscountDto dto)
        {
            // Per-offer tags are parsed case-insensitively by enum name, so "takeOrLeave" and
            // "TAKEORLEAVE" both give TakeOrLeave. An unknown name throws ArgumentException and a
            // null tag throws ArgumentNullException.
            return new SaveUpMarketOfferDiscountModel(
                (SaveUpMarketDiscountType)Enum.Parse(typeof(SaveUpMarketDiscountType), dto.type, true),
                dto.cost.SelectArray(x=> x.ToModel()), 
                ConvertToDiscountDataModel(dto.data));
        }
        
        /// <summary>
        /// A missing timestamp stays null through the null-conditional call; the percentage is
        /// copied unchanged.
        /// </summary>
        private static SaveUpDiscountDataModel ConvertToDiscountDataModel(MarketDiscountDataDto dto)
        {
            return new SaveUpDiscountDataModel(
                dto.startDate?.ToDateTime(),
                dto.endDate?.ToDateTime(),
                dto.percentage);
        }

        [NotNull]
        private static SaveUpMarketPromotionBase ConvertToOfferAttribute(MarketOfferBehaviorDto dto)
        {
            // Each tag reads a different field of the shared data object: limited and replaced use
            // count, elite uses isLocked, and prePurchase uses offerNumber. Any other tag throws.
            switch (dto.type)
            {
                case "limited":
                    return new SaveUpMarketLimitedPromotion(dto.data.count);
                case "elite":
                    return new SaveUpMarketElitePromotion(dto.data.isLocked);
                case "prePurchase":
                    return new SaveUpMarketLockedByPrePurchasePromotion(dto.data.offerNumber);
                case "replaced":
                    return new SaveUpMarketReplacedPromotion(dto.data.count);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
