/*
 * Impression name constants for the trade offer popup, its tooltip and the exit-pantry
 * confirmation popup, kept in one place.
 */
namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal static class ChefTradeOfferImpressions
    {
        public const string TradeOfferPopupViewed = "trade_offer_popup_viewed";
        public const string TradeOfferTooltipViewed = "trade_offer_impression_viewed";
        public const string TradeOfferExitPantryConfirmationPopupViewed = "trade_offer_exit_confirmation_popup_viewed";
    }
}
