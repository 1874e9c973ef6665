using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    /// <summary>
    /// Tells the player that the market's offers were updated.
    /// </summary>
    internal interface IMarketUpdatedPopupView : IContentViewWithResult<Unit>, ICancallable, IShowablePopup, IHidablePopup
    {
    }
}
