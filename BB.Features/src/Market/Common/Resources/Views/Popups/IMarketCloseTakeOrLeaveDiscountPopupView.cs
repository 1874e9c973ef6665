using BB.Assets;
using BB.Controllers;
using BB.Features.Market.Common.Models.Promotions;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    /// <summary>
    /// Asks whether to leave the market and give up the take-or-leave discount.
    /// </summary>
    internal interface IMarketCloseTakeOrLeaveDiscountPopupView
        : IContentViewWithResult<MarketCloseGamePopupResult>, ICancallable, IShowablePopup, IHidablePopup
    {
    }
}
