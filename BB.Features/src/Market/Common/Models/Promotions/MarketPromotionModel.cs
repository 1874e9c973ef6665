/*
 * Promotion attached to a market or offer. A take-or-leave discount is active no matter its
 * expiry. Any other promotion is active while ExpiresIn is after Time.Now, and a null ExpiresIn
 * makes it inactive.
 */
using System;

namespace BB.Features.Market.Common.Models.Promotions
{
    internal class MarketPromotionModel
    {
        public readonly string Uuid;
        public readonly MarketPromotionType Type;
        public readonly PromotionDataModel Data;

        public MarketPromotionModel(
            string uuid,
            MarketPromotionType type,
            PromotionDataModel data
        )
        {
            Uuid = uuid;
            Type = type;
            Data = data;
        }

        public bool IsActive
        {
            get { return Type == MarketPromotionType.TakeOrLeavePriceDiscount || Data.ExpiresIn > Time.Now; }
        }

        /// <summary>
        /// Only a take-or-leave discount whose data is not yet marked shown needs confirmation;
        /// setting Data.IsShown clears this.
        /// </summary>
        public bool IsNeedConfirmation
        {
            get { return Type == MarketPromotionType.TakeOrLeavePriceDiscount && !Data.IsShown; }
        }
    }
}
