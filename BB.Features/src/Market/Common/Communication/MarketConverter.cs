/*
 * Maps market DTOs from the server into market models. Response conversions check the status
 * first: success builds the full market, while a failed purchase keeps the market only if the
 * server sent one. Type strings for popups, promotions and behaviors are switched to enums, and an
 * unknown string throws ArgumentOutOfRangeException, which fails the whole conversion. Offer
 * behaviors get extra handling: an offer that another offer's prePurchase behavior points to
 * receives a prePurchase behavior of its own, and each offer's behaviors are then sorted by type.
 */
using System;
using System.Linq;
using BB.Features.Common.Extension;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Market.Common.Communication.Dto;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Models.Behaviors;
using BB.Features.Market.Common.Models.Promotions;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Market.Common.Communication {
    internal class MarketConverter : IMarketConverter {
        private readonly IRewardConverter _rewardConverter;
        private readonly IFeatureFactory _featureFactory;

        public MarketConverter(IRewardConverter rewardConverter, IFeatureFactory featureFactory) {
            _rewardConverter = rewardConverter;
            _featureFactory = featureFactory;
        }

        /// <summary>
        /// When the status is not Success, dto.market is not read at all.
        /// </summary>
        public MarketResponseModel<MarketModel> ConvertToMarketResponseModel(MarketResponseDto dto) {
            if (dto.status != MarketResponseStatus.Success) {
                return MarketResponseModel<MarketModel>.CreateFail();
            }

            return MarketResponseModel<MarketModel>.CreateSuccess(ConvertToMarketModel(dto.market));
        }

        public MarketResponseModel<MarketSuccessPurchaseModel, MarketFailedPurchaseModel, MarketPurchaseStatus>
            ConvertToMarketPurchaseModel(MarketPurchaseResponseDto dto) {
            // Both branches carry the original status; the failure branch still converts the
            // response so the caller gets the optional market and any features.
            var status = dto.status;
            return status != MarketPurchaseStatus.Success
                ? MarketResponseModel<
                    MarketSuccessPurchaseModel,
                    MarketFailedPurchaseModel,
                    MarketPurchaseStatus>.CreateFail(ConvertToMarketFailedPurchaseModel(dto), status)
                : MarketResponseModel<
                    MarketSuccessPurchaseModel, 
                    MarketFailedPurchaseModel, 
                    MarketPurchaseStatus>.CreateSuccess(ConvertToMarketSuccessPurchaseModel(dto), status);
        }

        public MarketModel ConvertToMarketModel(MarketDto dto) {
            return new MarketModel(
                dto.marketId,
                dto.offers.SelectArray(o => ConvertToOfferModel(o, dto)),
                dto.promotions.SelectArray(ConvertToPromotionModel),
                _featureFactory.CreateManySafe(dto.eliteFeatures),
                dto.showReplacedOfferTutorial);
        }

        private MarketSuccessPurchaseModel ConvertToMarketSuccessPurchaseModel(MarketPurchaseResponseDto dto) {
            // rewardViews are converted into reward models, while rewards contribute only the Id
            // of each entry.
            return new MarketSuccessPurchaseModel(
                ConvertToMarketModel(dto.market),
                dto.rewardViews.SelectArray(x => _rewardConverter.Convert(x)),
                dto.rewards.SelectArray(x => x.Id));
        }

        private MarketFailedPurchaseModel ConvertToMarketFailedPurchaseModel(MarketPurchaseResponseDto dto) {
            // The market is optional on failure and becomes null when the server omits it;
            // features go through CreateManySafe.
            return new MarketFailedPurchaseModel(
                dto.market != null ? ConvertToMarketModel(dto.market) : null,
                _featureFactory.CreateManySafe(dto.features));
        }

        private MarketOfferModel ConvertToOfferModel(MarketOfferDto dto, MarketDto marketDto) {
            // Only "basic" and "special" are accepted; any other value, including null, reaches
            // the discard arm and throws.
            var purchasePopupType = dto.purchasePopupType switch {
                "basic" => MarketPurchasePopupType.Basic,
                "special" => MarketPurchasePopupType.Special,
                _ => throw new ArgumentOutOfRangeException()
            };
            
            return new MarketOfferModel(
                dto.offerNumber,
                dto.tileSize,
                dto.rewardViews.SelectArray((RewardDto x) => _rewardConverter.Convert(x)),
                dto.priceViews.SelectArray((RewardDto x) => _rewardConverter.Convert(x)),
                ConvertOfferBehaviors(dto, marketDto),
                dto.promotions.SelectArray(ConvertToPromotionModel),
                purchasePopupType,
                dto.hash);
        }

        private MarketPromotionModel ConvertToPromotionModel(MarketPromotionDto dto) {
            var type = dto.type switch {
                "takeOrLeavePriceDiscount" => MarketPromotionType.TakeOrLeavePriceDiscount,
                "timeLimitedPriceDiscount" => MarketPromotionType.TimeLimitedPriceDiscount,
                _ => throw new ArgumentOutOfRangeException()
            };
            
            return new MarketPromotionModel(dto.data?.promoUuid, type, ConvertToPromotionDataModel(dto.data));
        }

        private PromotionDataModel ConvertToPromotionDataModel(MarketPromotionDataDto dto) {
            // A missing endDate stays null instead of being converted; percentage, isShown and the
            // converted priceViews are copied across.
            return new PromotionDataModel(dto.endDate?.ToDateTime(), dto.percentage, dto.isShown,
                dto.priceViews.SelectArray(x => _rewardConverter.Convert(x)));
        }

        private MarketBehaviorBase[] ConvertOfferBehaviors(MarketOfferDto offerDto, MarketDto marketDto) {
            var behaviorDtos = AppendPrePurchaseBehaviorForRootPrePurchaseOffers(offerDto, marketDto);
            // Sorting by Type makes the order independent of the server's order and of where a
            // synthesized prePurchase behavior was appended.
            return behaviorDtos.Select(ConvertOfferBehavior)
                .OrderBy(b => b.Type)
                .ToArray(behaviorDtos.Length);
        }

        private static MarketOfferBehaviorDto[] AppendPrePurchaseBehaviorForRootPrePurchaseOffers(
            MarketOfferDto offerDto, MarketDto marketDto) {
            // True when any offer in the market, this one included, has a prePurchase behavior
            // whose data.offerNumber equals this offer's number. Example: if offer 3 carries a
            // prePurchase behavior with offerNumber 5, then offer 5 gets a prePurchase behavior
            // added.
            var appendPrePurchaseBehavior = marketDto.offers.Any(o =>
                o.behaviors.Any(b => b.type == "prePurchase" && b.data.offerNumber == offerDto.offerNumber)
            );
            var behaviorDtos = offerDto.behaviors;

            if (appendPrePurchaseBehavior) {
                // The added behavior has default data, so it converts with isLocked false and
                // offerNumber 0.
                var prePurchaseBehavior = new MarketOfferBehaviorDto {
                    type = "prePurchase",
                    data = new MarketOfferBehaviorDataDto(),
                };

                // An offer with no behavior list gets a one-element array holding only the added
                // behavior.
                if (behaviorDtos == null) {
                    behaviorDtos = new[] {prePurchaseBehavior};
                }
                else if (behaviorDtos.All(b => b.type != "prePurchase")) {
                    behaviorDtos = behaviorDtos.Append(prePurchaseBehavior).ToArray(behaviorDtos.Length + 1);
                }
            }

            return behaviorDtos;
        }

        /// <summary>
        /// Each case reads only the data fields its behavior needs; unknown types throw.
        /// </summary>
        private MarketBehaviorBase ConvertOfferBehavior(MarketOfferBehaviorDto dto) {
            switch (dto.type) {
                case "limited":
                    return new MarketLimitedBehavior(dto.data.currentCount, dto.data.totalCount);
                case "elite":
                    // Elite stores the inverse of isLocked, so it is true when the offer is
                    // unlocked.
                    return new MarketEliteBehavior(!dto.data.isLocked);
                case "prePurchase":
                    // The third argument is always false on this path.
                    return new MarketPrePurchaseBehavior(dto.data.isLocked, dto.data.offerNumber, false);
                case "replaced":
                    // hiddenOffers go through SelectArraySafe, while the other array conversions
                    // here use SelectArray.
                    return new MarketReplacedBehavior(dto.data.hiddenOffers.SelectArraySafe(ConvertToHiddenOfferModel));
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private MarketHiddenOfferModel ConvertToHiddenOfferModel(MarketHiddenOfferDto dto) {
            // A hidden offer keeps only its converted reward views.
            return new MarketHiddenOfferModel(dto.rewardViews.SelectArray(x => _rewardConverter.Convert(x)));
        }
    }
}
