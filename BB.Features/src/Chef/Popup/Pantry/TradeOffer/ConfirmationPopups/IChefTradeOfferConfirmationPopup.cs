using BB.Assets;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer.ConfirmationPopups
{
    /// <summary>
    /// Asks to confirm a trade offer step; its result is the answer.
    /// </summary>
    internal interface IChefTradeOfferConfirmationPopup : IContentViewWithResult<bool>, IShowablePopup, IHidablePopup
    {
    }
}
