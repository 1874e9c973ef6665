namespace BB.Features.Market.Common.Models.Promotions
{
    /// <summary>
    /// Result of the close-market prompt. LeaveAndDecline gives up the offered discount.
    /// </summary>
    internal enum MarketCloseGamePopupResult
    {
        Stay,
        LeaveAndDecline,
        // The craft mini game reads the leave answer as LeaveGame.
        LeaveGame = LeaveAndDecline
    }
    
    /// <summary>
    /// Values are fixed because they are stored or exchanged as numbers. Renumbering would change
    /// the meaning of saved data.
    /// </summary>
    public enum MarketPromotionType
    {
        //DO NOT CHANGE THE VALUES
        [MarketPromotionTitleText("DISNEY_SE_DEAL_POPUP_TITLE")]
        TimeLimitedPriceDiscount = 0,
        /// <summary>
        /// Both types share one title key.
        /// </summary>
        [MarketPromotionTitleText("DISNEY_SE_DEAL_POPUP_TITLE")]
        TakeOrLeavePriceDiscount = 1,
        /// <summary>
        /// The names other versions of the market use for the same two kinds: a plain (time-limited)
        /// price discount, and the take-or-leave one that the server sends as an all-in-one bundle.
        /// </summary>
        Discount = TimeLimitedPriceDiscount,
        PriceDiscount = TimeLimitedPriceDiscount,
        Bundle = TimeLimitedPriceDiscount,
        AIOBundle = TakeOrLeavePriceDiscount
    }
}
